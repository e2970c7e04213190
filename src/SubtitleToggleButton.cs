/*
 * Keeps the checkmark in step with the stored subtitle setting; each click flips that setting and
 * refreshes the checkmark.
 */
using UnityEngine;

public class SubtitleToggleButton : MonoBehaviour {
	public UISprite checkMark;

	// Use this for initialization
	void Awake () {
		UpdateCheck();
	}
	
	void UpdateCheck() {
		checkMark.enabled = SubtitleController.SubtitlesEnabled();
	}

	void OnClick() {
		SubtitleController.SetSubtitlesEnabled(!SubtitleController.SubtitlesEnabled());

		UpdateCheck();
	}
}
