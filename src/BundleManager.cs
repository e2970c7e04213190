using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;

public class BundleManager : MonoBehaviour
{
	[SerializeField]
	bool testTimeOutConnection = false;
	/// <summary>
	/// Static, and assigned only in InitBundleGroup; DoesBundleExists, UpdateManifestFromRemote,
	/// UpdateManifestFile and DownloadCoroutine dereference it, so they depend on InitBundleGroup
	/// having run.
	/// </summary>
	static AssetBundlesConfig config;
	
	/// <summary>
	/// Set by InitBundleGroup; DownloadCoroutine saves the downloaded manifest under this group
	/// after every attempt.
	/// </summary>
	string currentBundleGroup;

	public static BundleManager Instance
	{
		get; protected set;
	}

	[Serializable]
	public class AssetBundleVersionInfo
	{
		/// <summary>
		/// Bundle path relative to the local bundles directory, without the file extension; it may
		/// contain '/' for subfolders.
		/// </summary>
		public string Name;
		/// <summary>
		/// Compared only for inequality, so any change, up or down, marks the bundle for
		/// re-download in UpdateManifestFile.
		/// </summary>
		public int Version;
	}

	[Serializable]
	private class BundlesManifest
	{
		public List<AssetBundleVersionInfo> AssetBundles = new List<AssetBundleVersionInfo>();
	}

	[SerializeField]
	BundlesManifest bundlesManifest = new BundlesManifest();

	List<AssetBundleVersionInfo> AssetBundleData
	{
		get
		{
			return bundlesManifest.AssetBundles;
		}

		set
		{
			bundlesManifest.AssetBundles = value;
		}
	}

	public static bool BundlesManifesExists
	{
		get
		{
			// True only when a main manifest with at least one bundle is loaded; it reads the
			// state of Instance, not of this component.
			return Instance.bundlesManifest != null && Instance.bundlesManifest.AssetBundles != null && Instance.bundlesManifest.AssetBundles.Count > 0;
		}
	}

	[Serializable]
	public class DownloadedAssetBundle : AssetBundleVersionInfo
	{
		/// <summary>
		/// False until DownloadCoroutine succeeds for this bundle, and set back to false when the
		/// remote version changes.
		/// </summary>
		public bool Downloaded;
	}

	[Serializable]
	private class DownloadedBundlesManifest
	{
		public List<DownloadedAssetBundle> DownloadedBundles = new List<DownloadedAssetBundle>();
	}

	[SerializeField]
	DownloadedBundlesManifest downloadedBundlesManifest = new DownloadedBundlesManifest();

	[SerializeField]
	bool downloadAllAtStart = true;  // If false, bundles will be downloaded on demand
	public bool DownloadAllAtStart
	{
		get
		{
			return Instance.downloadAllAtStart;
		}
	}

	[Header("Connection")]

	[SerializeField]
	float timeOut = 5f;
	[SerializeField]
	string testConnection = "https://s3.amazonaws.com";

	public static int TotalBundlesToDownloadCount
	{
		get; protected set;
	}

	public static int CurrentBundlesDownloaded
	{
		get; protected set;
	}

	void Awake()
	{
		// The first BundleManager to wake keeps the role; later ones leave Instance unchanged, and
		// members that go through Instance act on the first one's manifests.
		Instance = Instance ?? this;

		Caching.expirationDelay = 86400; // 1 day, in seconds
	}

	public void InitBundleGroup(string group)
	{
		Instance.currentBundleGroup = group;

		// Both manifests are replaced with empty ones before loading, so nothing from a previous
		// group survives and a missing file is created from an empty manifest.
		Instance.bundlesManifest = new BundlesManifest();
		Instance.downloadedBundlesManifest = new DownloadedBundlesManifest();

		config = config ?? AssetBundlesConfig.Instance; // For some reason, singletons setup in awake or start don't work when called from other awake calls

		// Custom server URL:
		if (PlayerPrefs.HasKey ("DynamicCDNServerURL"))
		{
			// A URL stored in player preferences overrides the configured CDN server URL on every
			// call.
			config.CDNServerURL = PlayerPrefs.GetString ("DynamicCDNServerURL");
		}

		if (AppConfig.Instance.ChangedCDNServerURL)
		{
			// When changing CDN server URL, delete local bundles and local manifests, so they can be downloaded again
			if (Directory.Exists (config.LocalBundlesDirectory))
			{
				Directory.Delete (config.LocalBundlesDirectory, true);
			}
			if (File.Exists (config.GetlocalDownloadedBundlesManifestPath(group)))
			{
				File.Delete (config.GetlocalDownloadedBundlesManifestPath (group));
			}
			AppConfig.Instance.ChangedCDNServerURL = false; // the manifests live in that directory too: one clearing a change
		}
		// Assets path and manifest
		var bundlesLocalDir = new DirectoryInfo(config.LocalBundlesDirectory);

		if (!bundlesLocalDir.Exists)
		{
			bundlesLocalDir.Create ();
		}

		LoadManifest<BundlesManifest>(ref Instance.bundlesManifest,  config.GetLocalMainManifestPath(group));
		LoadManifest<DownloadedBundlesManifest>(ref Instance.downloadedBundlesManifest, config.GetlocalDownloadedBundlesManifestPath(group));
	}

	public bool DoesBundleExists(string bundleName)
	{
		string bundlePath = config.LocalBundlesDirectory + "/" + bundleName + config.BundleFileExtension;

		return File.Exists (bundlePath);
	}

	/// <summary>
	/// If the file is missing or empty, the current in-memory manifest (empty after
	/// InitBundleGroup) is written first and that JSON is parsed. targetManifest is assigned only
	/// after parsing, so any read or parse exception is logged and leaves the previous value in
	/// place.
	/// </summary>
	void LoadManifest<T>(ref T targetManifest, string localFilePath)
	{
		try
		{
			Debug.Log("LoadManifest Manifest " + localFilePath);
			if (!File.Exists(localFilePath))
			{
				SaveManifest(ref targetManifest, localFilePath);
			}

			var content = File.ReadAllText(localFilePath);

			if (string.IsNullOrEmpty(content))
			{
				content = SaveManifest(ref targetManifest, localFilePath);
			}

			Debug.LogFormat("Local {0} manifests content: {1}", typeof(T).ToString(), content);
			targetManifest = JsonUtility.FromJson<T>(content);
		}
		catch (Exception ex)
		{
			Debug.LogErrorFormat("Error loading Manifest. {0}: {1}", ex.GetType().Name, ex.Message);
		}
	}

	/// <summary>
	/// Writes indented JSON and returns the written text, so LoadManifest can parse it without
	/// rereading the file; on any exception it logs and returns null.
	/// </summary>
	string SaveManifest<T>(ref T targetManifest, string targetLocalFilePath)
	{
		try
		{
			Debug.Log("SaveManifest Manifest " + targetLocalFilePath);
			var jsonString = JsonUtility.ToJson(targetManifest, true);
			File.WriteAllText(targetLocalFilePath, jsonString);

			return jsonString;
		}
		catch (Exception ex)
		{
			Debug.LogErrorFormat("Error saving Manifest. {0}: {1}", ex.GetType().Name, ex.Message);
			return null;
		}
	}

	/// <summary>
	/// Fetches the group's remote main manifest from CDNLocation plus the remote path. On a request
	/// error it logs and ends without calling callback; on success it passes the text to
	/// UpdateManifestFile and then calls callback.
	/// </summary>
	public IEnumerator UpdateManifestFromRemote(string group, Action callback = null)
	{
		if (!config.ConnectToCDN)
		{
			Debug.Log("BundleDownloader is on test mode. All bundles will be read from streaming assets...");
		}
			
		Debug.Log("config.CDNLocation " + config.CDNLocation);
		Debug.Log("config.RemoteMainManifestPath " + config.GetRemoteMainManifestPath(group));
		// Wait for Internet connection (should be checked before)
		WWW www = new WWW(config.CDNLocation + config.GetRemoteMainManifestPath(group));
		
		Debug.LogFormat("All bundles will be read from {0} ", www.url);
		yield return www;
		
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogErrorFormat("Error downloading remote manifest from {0}: {1}", www.url, www.error);
			yield break;
		}
		
		UpdateManifestFile (group, www.text);
		
		if (callback != null)
		{
			callback();
		}
		
		yield return null;
	}

	/// <summary>
	/// Replaces and saves the main manifest, then merges it into the downloaded manifest by name.
	/// Example: remote {A v2, B v1} against downloaded {A v1 true, C v1 true} gives A v2 false,
	/// adds B v1 false, and leaves C unchanged. A bundle with an equal version keeps its flag, and
	/// entries absent from the remote list are never removed. The downloaded manifest is written
	/// only when an entry was added or changed.
	/// </summary>
	static void UpdateManifestFile(string group, string content)
	{
		Debug.LogFormat("Remote manifest content: {0}", content);
		Instance.bundlesManifest = JsonUtility.FromJson<BundlesManifest>(content);
		Instance.SaveManifest(ref Instance.bundlesManifest, config.GetLocalMainManifestPath(group));

		// Create downloads array taking in mind the existing one
		bool saveToDisk = false;

		for (int i = 0; i < Instance.bundlesManifest.AssetBundles.Count; i++)
		{
			AssetBundleVersionInfo assetBundle = Instance.bundlesManifest.AssetBundles[i];

			DownloadedAssetBundle downloadedBundle = Instance.downloadedBundlesManifest.DownloadedBundles.Find((d) => d.Name == assetBundle.Name);

			if (downloadedBundle == null)
			{
				downloadedBundle = new DownloadedAssetBundle()
				{
					Name = assetBundle.Name,
					Version = assetBundle.Version,
					Downloaded = false
				};

				Instance.downloadedBundlesManifest.DownloadedBundles.Add(downloadedBundle);

				saveToDisk = true;
			}
			else if (downloadedBundle.Version != assetBundle.Version)
			{
				// Bundle exists, but has a different version, therefore needs to re-download:
				downloadedBundle.Version = assetBundle.Version;
				downloadedBundle.Downloaded = false;

				saveToDisk = true;
			}
		}

		if (saveToDisk)
		{
			Instance.SaveManifest(ref Instance.downloadedBundlesManifest, config.GetlocalDownloadedBundlesManifestPath(group));
		}
	}

	static event ErrorHandler onDownloadError;
	/// <summary>
	/// Removing before adding means that subscribing the same handler twice leaves one copy, so it
	/// fires once per raise.
	/// </summary>
	public static event ErrorHandler OnDownloadError
	{
		add
		{
			onDownloadError -= value;
			onDownloadError += value;
		}
		remove
		{
			onDownloadError -= value;
		}
	}

	/// <summary>
	/// Returns names whose Downloaded flag is false or whose local file is missing, in manifest order.
	/// </summary>
	public string[] GetAllBundlesToDownload()
	{
		List<string> namesList = new List<string>();

		for (int i = 0; i < Instance.downloadedBundlesManifest.DownloadedBundles.Count; i++)
		{
			DownloadedAssetBundle bundle = Instance.downloadedBundlesManifest.DownloadedBundles[i];
			// The file check lists a bundle again when its flag says downloaded but its file is
			// gone from the local directory.
			if (!bundle.Downloaded || !DoesBundleExists(bundle.Name))
			{
				namesList.Add(bundle.Name);
			}
		}

		return namesList.ToArray();
	}

	// Download a single bundle
	public void DownloadBundle(string bundleName, OnBundleDownloaded onBundleDownloaded = null)
	{
		// Runs on Instance. The callback receives (1, 1) only on success, since DownloadCoroutine
		// calls it only then; the shared CurrentBundlesDownloaded counter is incremented but not
		// reset here.
		Instance.StartCoroutine(
			DownloadCoroutine(bundleName, () =>
		{
			if (onBundleDownloaded != null)
			{
				onBundleDownloaded(1, 1);
			}
		}));
	}

	// Download a set of defined bundles
	public IEnumerator DownloadBundleSet(string[] bundleNames, OnBundleDownloaded onBundleDownloaded = null, OnBundleNotDownloaded onBundleNotDownloaded = null)
	{
		// Resets the shared counters that DownloadCoroutine advances; CurrentBundlesDownloaded
		// also serves as the index into bundleNames.
		TotalBundlesToDownloadCount = bundleNames.Length;
		CurrentBundlesDownloaded = 0;
		
		// The index only advances when DownloadCoroutine succeeds, so a bundle that fails stops
		// the set and its name is reported through onBundleNotDownloaded.
		while (CurrentBundlesDownloaded < TotalBundlesToDownloadCount)
		{
			// Only local-area reachability (Wi-Fi or cable) counts; on carrier data or no network
			// it reports "NOWIFI" and stops. The check runs before every bundle, so losing the
			// network mid-set stops at the next bundle.
			if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{	
				Debug.Log ("Download counting"+ CurrentBundlesDownloaded );
				int indexBefore = CurrentBundlesDownloaded;
				yield return StartCoroutine(
					Instance.DownloadCoroutine(bundleNames[CurrentBundlesDownloaded], () =>
				                           {
					// This runs inside DownloadCoroutine before its increment, so the second
					// argument is the count before this bundle: with three names the successes
					// report (3, 0), (3, 1), (3, 2).
					if (onBundleDownloaded != null)
					{
						onBundleDownloaded(bundleNames.Length, CurrentBundlesDownloaded);
					}
					Debug.Log ("Download counting");
				}));

				if (CurrentBundlesDownloaded == indexBefore)
				{
					if (onBundleNotDownloaded != null)
					{
						onBundleNotDownloaded(bundleNames[indexBefore]);
					}

					yield break;
				}
			}
			else
			{
				if (onBundleNotDownloaded != null)
				{
					onBundleNotDownloaded("NOWIFI");
				}
				
				yield break;
			}
		}
		
		yield break;
	}
	
	/// <summary>
	/// Creates any subfolders, downloads the bundle over WWW and writes the bytes locally. It then
	/// records the result in the downloaded manifest and saves it under currentBundleGroup, whether
	/// or not the download succeeded. Only on success does it call onBundleDownloaded and then
	/// increment CurrentBundlesDownloaded, which DownloadBundleSet relies on to detect failure.
	/// </summary>
	IEnumerator DownloadCoroutine(string bundleName, Action onBundleDownloaded = null)
	{
		// We can have bundles within subfolders, so we need to create those
		if (bundleName.Contains("/"))
		{
			var folders = bundleName.Split('/');
			var path = config.LocalBundlesDirectory + "/";
			// Every segment except the last is a folder: "ui/menus/main" creates "ui" and then
			// "ui/menus" beneath the local directory, and "main" becomes the file name.
			for (int i = 0; i < folders.Length - 1; i++)
			{
				path += "/" + folders[i];
				var bundlesLocalDirSub = new DirectoryInfo(path);

				if (!bundlesLocalDirSub.Exists)
				{
					bundlesLocalDirSub.Create ();
				}
			}
		}

		string remoteBundlePath = config.CDNLocation + 
			                          config.RemoteBundlesDirectory + 
			                          "/" + bundleName + config.BundleFileExtension;
		bool success = true;
		string error = string.Empty;

		Debug.LogFormat("Downloading bundle {0}", remoteBundlePath);

		// Load from Local File
		if (!config.ConnectToCDN) {
			remoteBundlePath = "file://" + remoteBundlePath;
		}
		WWW www = new WWW(remoteBundlePath);

		yield return www;

		Debug.LogFormat("www returned bundle {0}", remoteBundlePath);
		if (www != null) {
			error = www.error;
			// A null or empty error means success; only then are the bytes written to disk.
			success = string.IsNullOrEmpty(www.error);
		}													
		if (!success) {
			Debug.LogErrorFormat ("Error downloading {0} bundle: {1}", remoteBundlePath, error);
		} else {
			Debug.LogFormat ("Downloaded bundle {0}", remoteBundlePath);

			// Save to Local File
			var filePath = config.LocalBundlesDirectory + "/" + bundleName + config.BundleFileExtension;
			File.WriteAllBytes (filePath, www.bytes);
		}

		DownloadedAssetBundle downloadedBundle = Instance.downloadedBundlesManifest.DownloadedBundles.Find((d) => d.Name == bundleName);

		if (downloadedBundle == null)
		{
			// A bundle missing from the manifest is added with version 1 and the outcome as its
			// flag; a later remote merge resets the flag if the remote lists another version.
			downloadedBundle = new DownloadedAssetBundle()
			{
				Name = bundleName,
				Version = 1, // Version is not necessary if there's a content in the bundle to evaluate
				Downloaded = success
			};

			Instance.downloadedBundlesManifest.DownloadedBundles.Add(downloadedBundle);
		}
		else
		{
			downloadedBundle.Downloaded = success;
		}

		Instance.SaveManifest(ref Instance.downloadedBundlesManifest, config.GetlocalDownloadedBundlesManifestPath(Instance.currentBundleGroup));

		if (success)
		{
			if (onBundleDownloaded != null)
			{
				onBundleDownloaded();
			}
			
			CurrentBundlesDownloaded++;
		}
	}

	[Serializable]
	public class TrackedAssetBundle
	{
		public AssetBundle AssetBundle;
		public string Name;
	}

	/// <summary>
	/// Holds the bundles opened by LoadBundle, keyed by name, so a repeat LoadBundle reuses the
	/// open bundle instead of reading the file again. An entry is added only after its main asset
	/// has loaded.
	/// </summary>
	List<TrackedAssetBundle> trackedAssetBundles = new List<TrackedAssetBundle>();

	/// <summary>
	/// The main asset has the same name as the bundle. Progress runs 0–50 while the file opens and
	/// 50–100 while the asset loads, and is reported only once request progress is above zero: file
	/// progress 0.4 gives 20, asset progress 0.4 gives 70. A missing file, a null bundle or a null
	/// main asset calls onError and ends.
	/// </summary>
	public IEnumerator LoadBundle(string bundleName, Action<UnityEngine.Object> onBundleLoaded, Action onBundleStartsLoading = null, Action<float> onProgress = null, Action onError = null)
	{
		TrackedAssetBundle tracked = trackedAssetBundles.Find((t) => t.Name == bundleName);

		// A cached bundle goes straight to loading its asset, with no start or progress callbacks.
		if (tracked != null)
		{
			AssetBundleRequest request = tracked.AssetBundle.LoadAssetAsync<UnityEngine.Object>(bundleName);

			yield return request;
			onBundleLoaded(request.asset);

			yield break;
		}

		if (onBundleStartsLoading != null)
		{
			onBundleStartsLoading();
		}
		
		// This local config comes from AssetBundlesConfig.Instance directly, so LoadBundle does
		// not depend on InitBundleGroup having set the static one.
		AssetBundlesConfig config = AssetBundlesConfig.Instance;

		string bundlePath = config.LocalBundlesDirectory + "/" + bundleName + config.BundleFileExtension;

		if (!File.Exists(bundlePath))
		{
			Debug.LogWarningFormat("LoadBundle aborted. {0} doesn't exist...", bundlePath);
			if (onError != null)
			{
				onError();
			}
			yield break;
		}

		var createRequest = AssetBundle.LoadFromFileAsync(bundlePath);

		float progress = 0f;

		while (!createRequest.isDone)
		{
			if (createRequest.progress > 0f)
			{
				progress = 50f * createRequest.progress; // Will give us an idea of the progress of the asset bundle load.

				if (onProgress != null)
				{
					onProgress(progress);
				}
			}

			yield return null;
		}

		if (createRequest.assetBundle == null)
		{
			Debug.LogErrorFormat("Asset bundle {0} is null", bundleName);

			if (onError != null)
			{
				onError();
			}

			yield break;
		}

		AssetBundle bundle = createRequest.assetBundle;

		AssetBundleRequest bundleRequest = bundle.LoadAssetAsync<UnityEngine.Object>(bundleName);

		while (!bundleRequest.isDone)
		{
			if (bundleRequest.progress > 0f)
			{
				progress = 50f + 50f * bundleRequest.progress; // Will give us an idea of the progress of the asset bundle load.

				if (onProgress != null)
				{
					onProgress(progress);
				}
			}

			yield return null;
		}

		UnityEngine.Object mainAssetObj = bundleRequest.asset;
		if (mainAssetObj == null)
		{
			Debug.LogErrorFormat("Main asset is null");

			if (onError != null)
			{
				onError();
			}

			yield break;
		}

		trackedAssetBundles.Add(new TrackedAssetBundle() { Name = bundleName, AssetBundle = bundle });
		onBundleLoaded(mainAssetObj);

	}

	public void UnloadBundle(string bundleName)
	{
		TrackedAssetBundle tracked = trackedAssetBundles.Find((t) => t.Name == bundleName);
		if (tracked != null && tracked.AssetBundle != null)
		{
			// Unload(true) also destroys objects already loaded from the bundle, including the
			// asset handed to onBundleLoaded; names that are not tracked are ignored.
			tracked.AssetBundle.Unload(true);
			trackedAssetBundles.Remove(tracked);
		}
	}

	public void UnloadAllBundles()
	{
		for (int i = 0, j = trackedAssetBundles.Count; i < j; i++)
		{
			// Each tracked bundle is unloaded with its loaded objects before the whole list is
			// cleared.
			trackedAssetBundles[i].AssetBundle.Unload(true);
		}

		trackedAssetBundles.Clear();
	}

	private class DownloadProcess
	{
		public WWW request;
		public bool done;
	}

	// Delegates
	public delegate void OnBundleDownloaded(int totalToDownload, int downloaded);
	/// <summary>
	/// Receives the name of the bundle that failed, or "NOWIFI" when the network check in
	/// DownloadBundleSet fails.
	/// </summary>
	public delegate void OnBundleNotDownloaded(string reason);
	public delegate void ErrorHandler();

}
