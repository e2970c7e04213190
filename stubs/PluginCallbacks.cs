// Stand-in for the native side of the outside SDKs (billing, ads): their answers come back asynchronously, so the
// plug-in stand-ins queue them here and this hidden object delivers them at the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginCallbacks : MonoBehaviour
{
	static PluginCallbacks runner;
	readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

	public static void NextFrame(Action answer)
	{
		if (runner == null)
		{
			var go = new GameObject("PluginCallbacks");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<PluginCallbacks>();
		}
		runner.queue.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
	}

	void Update()
	{
		var due = queue.FindAll(q => q.Key < Time.frameCount);
		queue.RemoveAll(q => q.Key < Time.frameCount);
		foreach (var q in due) q.Value();
	}
}
