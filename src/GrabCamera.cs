using UnityEngine;
using System;

//Attach this script to the camera that moves to a certain position.
public class GrabCamera : MonoBehaviour
{
	public Texture2D grabTexture;

	private bool grab = false;

	private Vector2 grabSize;
	private Vector2 grabPos;


	private Action postGrabAction;
	private Rect rect;

	/// <summary>
	/// Pixels are copied on this camera's next OnPostRender, and onPostGrab runs after that.
	/// grabTexture holds no image before then.
	/// </summary>
	public void GrabScreenShot(Vector2 size, Action onPostGrab, Vector3 texPos)
	{
		transform.localPosition = texPos;
		GetComponent<Camera> ().enabled = true; //Enable so we can take the screen capture image.

		grabSize = size;

		grabTexture = new Texture2D ((int)size.x, (int)size.y);

		grabTexture.wrapMode = TextureWrapMode.Clamp;
		grabTexture.anisoLevel = 12;
		grabTexture.filterMode = FilterMode.Trilinear;
		// The capture is centered on screen. For example, 400x300 on a 1024x768 screen starts at
		// (312, 234).
		grabPos = new Vector2 (Screen.width / 2 - grabSize.x / 2f, Screen.height / 2 - grabSize.y / 2f);

		grab = true;
		postGrabAction = onPostGrab;
	}

	void OnPostRender ()
	{
		if (grab)
		{
			grab = false;
			GetComponent<Camera> ().enabled = false;
			rect = new Rect (grabPos.x, grabPos.y, grabSize.x, grabSize.y);
			// ReadPixels copies from the active render target, so it must run after this camera
			// has rendered.
			grabTexture.ReadPixels (rect, 0, 0);
			grabTexture.Apply ();
			postGrabAction ();
		}
	}
}
