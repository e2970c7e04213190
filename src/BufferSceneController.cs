using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Moves between scenes through the small "loading" scene, so the old scene and its unused assets
/// are gone before the next scene loads. It keeps the path of scenes it came through, so
/// LoadPreviousScene goes back along it. Lives across scene loads; Instance() creates it on first
/// use.
/// </summary>
public class BufferSceneController : MonoBehaviour
{
	const string BufferScene = "loading";

	static BufferSceneController instance;

	List<string> history = new List<string>();
	bool isLoading = false;

	public static BufferSceneController Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType<BufferSceneController>();
			if (instance == null)
				instance = new GameObject("BufferSceneController").AddComponent<BufferSceneController>();
		}
		return instance;
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Ignored while a load is under way. Going to a scene already on the path cuts the path back to
	/// it; otherwise the current scene is remembered (a reload of the current scene adds nothing).
	/// </summary>
	public void LoadSceneWithBuffer(string sceneName)
	{
		if (isLoading) return;

		string current = SceneManager.GetActiveScene().name;
		int index = history.IndexOf(sceneName);
		if (index >= 0)
			history.RemoveRange(index, history.Count - index);
		else if (current != sceneName)
			history.Add(current);

		StartCoroutine(LoadThroughBuffer(sceneName));
	}

	/// <summary>
	/// Does nothing in the first scene, where there is nowhere to go back to.
	/// </summary>
	public void LoadPreviousScene()
	{
		if (isLoading || history.Count == 0) return;
		LoadSceneWithBuffer(history[history.Count - 1]);
	}

	IEnumerator LoadThroughBuffer(string sceneName)
	{
		isLoading = true;
		// A scene load takes effect on the next frame.
		SceneManager.LoadScene(BufferScene);
		yield return null;

		yield return Resources.UnloadUnusedAssets();

		SceneManager.LoadScene(sceneName);
		yield return null;
		isLoading = false;
	}
}
