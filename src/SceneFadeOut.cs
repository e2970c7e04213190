using UnityEngine;
using System.Collections;

public class SceneFadeOut : MonoBehaviour
{

	public UITexture logo;
	public float startDelay = 0.5f;
	public float fillTime = 1f;

	/// <summary>
	/// Start this instance.
	/// Called first to initialize the logo, then we start filling it.
	/// </summary>
	void Start ()
	{
		logo.fillAmount = 0f;
		StartCoroutine (FillLogo ());
	}
	
	/// <summary>
	/// Fills the logo over time, after the initial start delay.
	/// </summary>
	/// <returns>The logo.</returns>
	IEnumerator FillLogo ()
	{
		// Wait a couple frames for the scene to properly load
		// If we don't, there can be a stutter
		if (startDelay > 0f) {
			yield return new WaitForSeconds (startDelay);
		}

		// Each frame, we keep growing the logo's fill from nothing
		// until fillTime has passed.

		float elapsedTime = 0f;
		
		// The loop stops once elapsedTime reaches fillTime without a final assignment, so the last
		// frame's fill can stay just below 1. A fillTime of zero or less skips the loop and leaves
		// the fill at 0.
		while (elapsedTime < fillTime) {
			logo.fillAmount = Mathf.Lerp (0f, 1f, elapsedTime / fillTime);
			elapsedTime += Time.deltaTime;

			yield return 0;
		}
	}
}
