using UnityEngine;

// Used to display current FPS value on screen.
public class FPSDisplayScript : MonoBehaviour
{
	private float timeA;
	public int fps;
	public int lastFPS;

	public GUIStyle textStyle;

	// Use this for initialization
	void Start ()
	{
		timeA = Time.timeSinceLevelLoad;
        DontDestroyOnLoad(this);
	}

	void Update ()
	{
		// Frames are counted in windows of just over one second. The frame that closes a window is
		// added back into lastFPS.
		if (Time.timeSinceLevelLoad - timeA <= 1)
		{
			fps++;
		}
		else
		{
			lastFPS = fps+1;
			timeA = Time.timeSinceLevelLoad;
			fps = 0;
		}
	}

	void OnGUI ()
	{

		// The label uses fixed screen pixels, 30x30 at x=450, whatever the resolution.
		GUI.Label (new Rect (450, 5, 30, 30), "" + lastFPS, textStyle);
	}
}
