/*
 * Fills all sprites together from 0 toward 1 over the duration passed to Begin, updating once per
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TweenFillSprites : MonoBehaviour
{
	public UISprite[] sprites;

	private float duration;
	
	public void Begin (float dur)
	{
		duration = dur;
		
		StartCoroutine(FillSprites());
	}
	
	private IEnumerator FillSprites ()
	{
		float t = 0f;
		float fill = 0f;
		
		while (t < duration)
		{
			// With duration 2 and t 0.5, the fill is 0.25; a duration of zero or less skips the
			// loop.
			fill = Mathf.Lerp(0f, 1f, t/duration);

			for (int i = 0; i < sprites.Length; i++)
				sprites[i].fillAmount = fill;
			
			t+=Time.deltaTime;
			
			yield return new WaitForEndOfFrame();
		}
	}
}
