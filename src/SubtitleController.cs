using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// A persistent singleton that creates a new subtitle display on every scene load except "loading".
/// It also keeps the subtitle on/off setting in PlayerPrefs.
/// </summary>
public class SubtitleController : Singleton<SubtitleController>
{
	static bool isShowing = false;
	public SubtitleDisplayer subtitleDisplayer;

	void Awake()
	{
		SetUniqueAndIndestructible();
	}

	/// Called after all Awake calls are complete
	void Start()
	{
		Init();
	}

	void OnEnable() {
		// Init subtitles when a new scene loads
		SceneManager.sceneLoaded += HandleOnSceneLoaded;
	}
	
	void OnDisable() {
		SceneManager.sceneLoaded -= HandleOnSceneLoaded;
	}

	private void HandleOnSceneLoaded(Scene scene, LoadSceneMode mode) {
		if (scene.name != "loading")
		{
			Init();
		}
	}

	/// <summary>
	/// Init the instance.
	/// </summary>
	void Init()
	{
		// This loads the display from Resources. Without a "PopupMenuPanel" tagged object, the
		// display stays at the scene root.
		GameObject displayPrefab = (GameObject)Resources.Load("Prefabs/V2Baker/SubtitleDisplay");
		// Create new subtitle display
		GameObject go = Instantiate(displayPrefab);
		GameObject root = GameObject.FindGameObjectWithTag("PopupMenuPanel");
		
		// Set parentage
		if (root != null) {
			go.transform.parent = root.transform;
			go.transform.localPosition = displayPrefab.transform.localPosition;
			go.transform.localScale = displayPrefab.transform.localScale;
		}

		// Get component
		subtitleDisplayer = go.GetComponent<SubtitleDisplayer>();

		// The default is written only once. After that, the player's saved choice is kept.
		if (!PlayerPrefs.HasKey("Subtitles"))
			SetDefault();
	}

	/// <summary>
	/// Sets the subtitles enabled.
	/// </summary>
	/// <param name="val">If set to <c>true</c> value.</param>
	public static void SetSubtitlesEnabled(bool val)
	{
		if (val)
		{
			PlayerPrefs.SetInt("Subtitles", 1);
		}
		else
		{
			// Hides the panel before turning subtitles off, because HidePanel skips its work once
			// SubtitlesEnabled returns false.
			if (SubtitleController.isShowing)
			{
				Instance.subtitleDisplayer.HidePanel();
			}
			PlayerPrefs.SetInt("Subtitles", 0);
		}
	}

	/// <summary>
	/// Sets the default.
	/// Subtitles are enabled unless the selected language is the default one.
	/// </summary>
	public static void SetDefault()
	{
		Debug.Log("Setting subtitles to default value!");
		if (LocalizationController.Instance().SelectedLanguage.Equals(LocalizationController.Instance().DefaultLanguage()))
		{
			SetSubtitlesEnabled(false);
		}
		else
		{
			SetSubtitlesEnabled(true);
		}
	}

	/// <summary>
	/// Whether subtitles are enabled.
	/// </summary>
	/// <returns><c>true</c>, if subtitles are enabled, <c>false</c> otherwise.</returns>
	public static bool SubtitlesEnabled() {
		// Reads a missing key as disabled.
		return PlayerPrefs.GetInt("Subtitles", 0) > 0;
	}

	/// <summary>
	/// Displays the subtitle.
	/// </summary>
	/// <param name="audioClip">Audio clip.</param>
	public void DisplaySubtitle(AudioClip audioClip) {
		if (subtitleDisplayer != null && SubtitlesEnabled())
		{
			SubtitleController.isShowing = true;
			string subtitleText = ScriptLocalization.Get(audioClip.name);
			// Shows a placeholder when the key is missing, so a missing translation is visible on
			// screen.
			if (subtitleText == null) { subtitleText = "Key " + audioClip.name + " not found!";}
			subtitleDisplayer.ShowSubtitle(subtitleText);
		}
	}

	public void HidePanel() {
		if (subtitleDisplayer != null && SubtitlesEnabled())
		{
			SubtitleController.isShowing = false;
			subtitleDisplayer.HidePanel();
		}
	}

	IEnumerator WaitThenHide(float len) {
		
		yield return new WaitForSeconds(len);
		subtitleDisplayer.HidePanel();
	}

	public static bool IsShowing()
	{
		return SubtitleController.isShowing;
	}
}
