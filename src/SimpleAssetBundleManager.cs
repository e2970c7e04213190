using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Remembers the asset bundles loaded so far by their full file path, since Unity will not load
/// the same bundle twice while it is loaded. A bundle unloaded since reads as not registered.
/// </summary>
public static class SimpleAssetBundleManager
{
	static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

	public static AssetBundle getAssetBundle(string fullPath)
	{
		AssetBundle bundle;
		if (!bundles.TryGetValue(fullPath, out bundle))
			return null;
		if (bundle == null)
		{
			bundles.Remove(fullPath);
			return null;
		}
		return bundle;
	}

	public static void RegisterBundle(AssetBundle bundle, string fullPath)
	{
		bundles[fullPath] = bundle;
	}
}
