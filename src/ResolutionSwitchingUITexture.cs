using UnityEngine;

// Class that extends functionalities from NGUI's UITexture and loads images from Resources. 
// This UITexture also checks the current device screen resolution to determine if the texture path is correct.
public class ResolutionSwitchingUITexture : MonoBehaviour {
	public bool isBackground;
	public string filePath = string.Empty;

	public void Start()
	{
		// Only widths from 1900 to 3000, or exactly 1024, load a texture. Any other width keeps
		// the texture already assigned.
		UITexture tex = GetComponent<UITexture>();
		if (tex == null)
		{
			return;
		}

        // Set resolution to HD textures for resolutions 1900-3000
		if ((Screen.width >= 1900) && (Screen.width <= 3000))
		{
			// Resources.Load returns null for a missing path, which leaves the widget with no
			// texture.
			tex.mainTexture = (Texture2D)Resources.Load(filePath);
			if (isBackground)
			{
				// Backgrounds get a fixed 1024x768 widget size, whatever the texture's pixel size.
				tex.width = 1024;
				tex.height = 768;
			}
		}
        // Set resolution to SD textures for resolution = 1024
        else if (Screen.width == 1024)
		{
			tex.mainTexture = (Texture2D)Resources.Load(filePath);
			if (isBackground)
			{
				tex.width = 1024;
				tex.height = 768;
			}
		}
	}
}
