using UnityEngine;

// Used to determine the time duration of the active scene.
public class SceneTimer : MonoBehaviour
{
	public static SceneTimer instance;

	public string timerName;
	public float timeSceneStarted;

	public ItemDatabase items;

	void Awake()
	{
		// The most recent Awake wins, so with several timers the instance points to the last one.
		instance = this;
		//get current time
		timeSceneStarted = Time.time;
	}

	public void ResetTimer()
	{
		timeSceneStarted = Time.time;
	}

	public float GetTimer()
	{
        // return the difference between the current time and the base time.
		return (Time.time - timeSceneStarted);
	}

	void OnDestroy(){
	}
}
