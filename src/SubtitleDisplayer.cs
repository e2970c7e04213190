/*
 * Slides the subtitle panel between a hidden y of 400 and a shown y of 312. Once the slide-in
 * tween finishes, ScrollText resets the label position and fades it in over half the tween time.
 */
using UnityEngine;

public class SubtitleDisplayer : MonoBehaviour {
	public UIScrollView scrollView;
	public UILabel subtitleLabel;

	TweenPosition tweenPos;
	float tweenDur = 0.25f;

	Vector3 startPos = new Vector3(-21f, 400f, 0f);
	Vector3 endPos = new Vector3(-21f, 312f, 0f);

	float scrollSpeed = 1f;

	/// <summary>
	/// Shows the subtitle.
	/// </summary>
	/// <param name="text">Text.</param>
	public void ShowSubtitle(string text)
	{

		subtitleLabel.text = text;
		subtitleLabel.alpha = 0f;

		tweenPos = TweenPosition.Begin(gameObject, tweenDur, endPos);
		// Begin reuses the tween, so old finish callbacks are cleared before ScrollText is added.
		tweenPos.onFinished.Clear();
		tweenPos.onFinished.Add(new EventDelegate(this, "ScrollText"));
	}

	void ScrollText()
	{
		subtitleLabel.transform.localPosition = new Vector3(0f, 0f, 0f);

		StartCoroutine(WaitThenScroll());
	}

	System.Collections.IEnumerator WaitThenScroll()
	{
		TweenAlpha.Begin(subtitleLabel.gameObject, tweenDur/2f, 1f);
		yield return new WaitForSeconds(tweenDur);
	}

	public void HidePanel()
	{
		tweenPos = TweenPosition.Begin(gameObject, tweenDur, startPos);
		// Clearing here stops a pending ScrollText fade-in from firing after the panel hides.
		tweenPos.onFinished.Clear();
	}
}
