/*
 * On Awake, writes the screen width and height and the UIRoot's pixel size adjustment into the
 * assigned label, one per line.
 */
using UnityEngine;

public class ResolutionDisplayer : MonoBehaviour {

    public UILabel label;
    public UIRoot root;

	private void Awake()
	{
        string text = "Resolution Info:\n";
        text += string.Format("Screen Dimensions: {0} x {1}\n", Screen.width, Screen.height);
        text += string.Format("Pixel Adjust Value: {0}\n", root.pixelSizeAdjustment);

        label.text = text;
	}
}
