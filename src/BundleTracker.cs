/*
 * Keeps a serialized list of loaded asset bundles by name, each expected to have a direct child
 * transform with the same name. UnloadAB unloads one with Unload(false), which leaves objects
 * already loaded from it alive, then destroys that child and drops the entry; with no matching
 * child, nothing is unloaded. UnloadAll unloads every bundle and clears the list without
 * destroying children.
 */
using UnityEngine;
using System.Collections.Generic;

public class BundleTracker : MonoBehaviour
{
	[System.Serializable]
	public class Bundle
	{
		[HideInInspector]
		public AssetBundle bundle;
		public string name;

		public Bundle(AssetBundle b, string n){
			bundle = b;
			name = n;
		}
	}

	[SerializeField]
	List<Bundle> _loadedAB = new List<Bundle>();
	public List<Bundle> LoadedAB
	{
		get
		{
			return _loadedAB;
		}
	}

	public void UnloadAB(string bundleName)
	{
		Bundle b = null;
		b = _loadedAB.Find(x => x.name == bundleName);

		if (b != null)
		{
			Transform t = this.transform.FindChild(b.name);
			if (t != null)
			{
				b.bundle.Unload(false);
				DestroyImmediate(t.gameObject);
				_loadedAB.Remove(b);
				Debug.Log(b.name + " bundle has been unloaded...");
			}
			else
			{
				Debug.LogError(b.name + " bundle not found. The bundle's name might have been altered. " +
				"Check BundleTracker object for correct name reference...");
			}
		}
		else
		{
			Debug.Log(bundleName + " bundle is not loaded. Aborting...");
		}
	}

	public void UnloadAll()
	{
		for (int i = 0; i < _loadedAB.Count; i++)
		{
			_loadedAB[i].bundle.Unload(false);
		}
		_loadedAB.Clear();
	}
}
