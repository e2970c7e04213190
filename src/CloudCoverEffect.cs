using UnityEngine;
using System.Collections;

/// <summary>
/// Clouds over the career page: they fade in to cover it, the action runs while it is hidden, and
/// after a short hold they fade out and switch off. A cover asked for while one is showing keeps
/// the clouds up until the last one is done.
/// </summary>
public class CloudCoverEffect : MonoBehaviour
{
	public float coverTime = 1f;
	public float holdTime = 0.75f;

	int covers = 0;

	public void HidePerformAction(System.Action onCovered)
	{
		gameObject.SetActive(true);
		StartCoroutine(Cover(onCovered));
	}

	IEnumerator Cover(System.Action onCovered)
	{
		covers++;
		TweenAlpha.Begin(gameObject, coverTime, 1f);
		yield return new WaitForSeconds(coverTime);

		if (onCovered != null)
			onCovered();

		yield return new WaitForSeconds(holdTime);
		if (--covers > 0) yield break;

		TweenAlpha.Begin(gameObject, coverTime, 0f);
		yield return new WaitForSeconds(coverTime);
		if (covers == 0)
			gameObject.SetActive(false);
	}
}
