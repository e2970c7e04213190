/*
 * Adds a FadeTo extension that tweens a widget's alpha over time seconds, leaving its RGB
 * unchanged.
 */
using UnityEngine;
using System.Collections;

public static class UIFade
{
	public static void FadeTo
		(this UIWidget uiWidget, float startAlpha, float endAlpha,
		  	float time) {
		uiWidget.StartCoroutine(FadeToRoutin
			(uiWidget, startAlpha, endAlpha, time));
	}
	
	static IEnumerator FadeToRoutin
		(UIWidget uiWidget, float startAlpha, float endAlpha, float
		 	time) {
		Color startColor = uiWidget.color;
		
		Color endColor = uiWidget.color;
		endColor.a = endAlpha;
		startColor.a = startAlpha;
		
		float timer = 0f;
		while (timer <= time) {
			timer += Time.deltaTime;
			// Color.Lerp clamps its factor, so the last step lands on endAlpha; with a time of 0
			// the factor is infinite and clamps straight to the end.
			uiWidget.color = Color.Lerp(startColor, endColor, timer / time);
			yield return null;
		}
		
		yield return null;
	}
}
