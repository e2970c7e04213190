/*
 * Fades objToFade to full alpha on press and back to zero on release, or the reverse when
 * fadeInOnPress is false.
 */
using UnityEngine;

public class FadeOnPress : MonoBehaviour
{
	public GameObject objToFade;
	public bool fadeInOnPress = true;
	public float fadeDur = 0.5f;
	
	private void OnPress(bool val)
	{
		float toAlpha;
		
		if (val)
			toAlpha = fadeInOnPress ? 1f : 0f;
		else
			toAlpha = fadeInOnPress ? 0f : 1f;
		
		TweenAlpha.Begin(objToFade, fadeDur, toAlpha);
	}
}
