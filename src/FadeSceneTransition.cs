using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using static RuntimeTools;

// Can fade out any visual, not only scenes.
public class FadeSceneTransition : MonoBehaviour
{
	public float sceneTransitionSpeed = 2f;
	public bool inTransition;

	Image imgVisuals;
	string currentSceneName;

	float sceneTransitionTargetAlpha;

	// Decides when tha lerp from 255 to 0 is fine to be considered 1 or 0.
	// When lerping towars 1, usually the transition was hanging somewhere in between scenes,
	// looking like it was stuck half transparent, so I made it 97% to be considered 255 
	// 31% when lerping to 0
	float transitionAlphaCutOff;  

	/// <summary>
	/// Setting the alpha also primes the next fade in the opposite direction. Alpha 0 fades up and
	/// stops at 0.969; any other value fades down and stops at 0.31.
	/// </summary>
	float ImageVisualAlpha
	{
		set
		{
			Color color = imgVisuals.color;
			color.a = value;
			imgVisuals.color = color;

			// MoveToScene re-enables the image.
			imgVisuals.enabled = false; // To allow interactions while the image is transparent

			if (value == 0f)
			{
				sceneTransitionTargetAlpha = 1f;
				transitionAlphaCutOff = 0.969f;
			}
			else
			{
				sceneTransitionTargetAlpha = 0f;
				transitionAlphaCutOff = 0.31f;
			}
		}
	}

	void Awake()
	{
		imgVisuals = GetComponent<Image>();

		if (SceneManager.GetActiveScene().name == "ABDLDecomp")
		{
			ImageVisualAlpha = 0f;
		}
		else if (SceneManager.GetActiveScene().name == "ABLoader")
		{
			ImageVisualAlpha = 1f;
		}
	}

	public void MoveToScene(string sceneName)
	{
		if (inTransition)
		{
			RDebug.Log(GetType().Name, "Application is currently in transition to another scene. Please wait...");

			return;
		}

		imgVisuals.enabled = true;

		inTransition = true;
		currentSceneName = sceneName;
		StartCoroutine(DoTransition());
	}

	IEnumerator DoTransition()
	{
		Color tempColor = imgVisuals.color;
		// The direction is fixed at the start. The target only changes through ImageVisualAlpha,
		// so consecutive transitions go the same way.
		float fadeDir = (sceneTransitionTargetAlpha == 1f) ? 1 : -1;

		while (true)
		{
			tempColor.a += Time.deltaTime * sceneTransitionSpeed * fadeDir;
			imgVisuals.color = tempColor;

			if (fadeDir == -1) // Decreasing to 0
			{
				if (tempColor.a <= transitionAlphaCutOff)
				{
					// Snaps to the target once past the cutoff. At speed 2, fading down ends the
					// first frame alpha is at or below 0.31, then it is set to 0.
					tempColor.a = sceneTransitionTargetAlpha;
					break;
				}
			}
			else // Increasing to 1
			{
				if (tempColor.a >= transitionAlphaCutOff)
				{
					tempColor.a = sceneTransitionTargetAlpha;
					break;
				}
			}

			yield return null;
		}

		imgVisuals.color = tempColor;

		inTransition = false;

		if (!string.IsNullOrEmpty(currentSceneName))
		{
			// If scene name isn't empty, it means that a scene change has been called
			SceneManager.LoadScene(currentSceneName);
		}
		else
		{
			// Otherwise, it was a straight visuals fade in/out
			imgVisuals.enabled = false;
		}
	}
}
