/*
 * Central, inspector-editable settings for asset bundle locations, loaded once as a
 * ScriptableObject from Resources. Absolute paths are built by prefixing relative fields with the
 * persistent data or streaming assets path. CDNLocation switches between the real server URL and a
 * mock folder inside streaming assets. Per-group manifest names are the group name plus
 * ABManifest.json, with a Downloaded prefix for downloaded-bundle manifests. The Set methods
 * register a name in a list and the Get methods resolve it against that list, so a group must be
 * registered before its local path ends in a file name.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetBundlesConfig : ScriptableObject
{
    private static AssetBundlesConfig _instance;

    /// <summary>
    /// Chooses the source for CDNLocation: true uses _CDNServerURL, false the mock folder under
    /// streaming assets.
    /// </summary>
    [SerializeField]
    private bool _connectToCDN = false;
    [SerializeField]
    private string _CDNServerURL = "https://cdn.example/test/coloralive";
    [SerializeField]
    private string _mockCDNLocation = "/AssetBundles";
    [SerializeField]
    private string _localDirectory = "/AssetBundles/LoadedBundles";
    [SerializeField] private string _remoteDirectoryAndroid = "/LoadedBundles/Android";
    [SerializeField] private string _remoteDirectoryiOS = "/LoadedBundles/iOS";
    [SerializeField] private string _remoteDirectoryWindows = "/LoadedBundles/Windows";
	/// <summary>
	/// Manifest names searched by GetRemoteMainManifestPath; this class never adds to the list, so
	/// entries come from the serialized asset.
	/// </summary>
	[SerializeField]
	private List<string> _manifestFilenameList = new List<string>();
	[SerializeField]
	private List<string> _localMainManifestPathList = new List<string>();
	[SerializeField]
	private List<string> _localDownloadedBundlesManifestPathList = new List<string>();
    [SerializeField]
    private string _manifestFilename = "ABManifest.json";
    [SerializeField]
    private string _remoteMainManifestPath = "/ABManifest.json";
    [SerializeField]
    private string _localMainManifestPath = "/AssetBundles/ABManifest.json";
    [SerializeField]
    private string _localLoadedBundleManifestPath = "/AssetBundles/LoadedABManifest.json";
    [SerializeField]
    private string _localFailedBundleManifestPath = "/AssetBundles/FailedABManifest.json";
	[SerializeField]
	private string _localDownloadedBundlesManifestPath = "/AssetBundles/DownloadedABManifest.json";
    [SerializeField]
    private string _mainManifestJSONDataKey = "AssetBundles";
    [SerializeField]
    private string _loadedBundleManifestJSONDataKey = "LoadedBundles";
    [SerializeField]
    private string _failedBundleManifestJSONDataKey = "FailedBundles";
    [SerializeField]
    private string _bundleUncompressedFlag = "U";

    public static AssetBundlesConfig Instance
    {
        get
        {
            if(_instance == null)
            {
                // Lazy load; stays null, and is retried on the next access, while the asset is
                // missing.
                _instance = Resources.Load("Configuration/AssetBundlesConfig") as AssetBundlesConfig;
            }

            return _instance;
        }
    }

    #region CDN AND DIRECTORIES SETTINGS GETTERS AND SETTERS
    public string CDNLocation
    {
        get
        {
            if(_connectToCDN == true)
            {
                return _CDNServerURL;
            }

            // Without a CDN, the default mock location /AssetBundles gives
            // <streamingAssetsPath>/AssetBundles.
            return Application.streamingAssetsPath + _mockCDNLocation;
        }
    }

    public string RemoteBundlesDirectory
    {
        get
        {
			// Returns the Android directory field whatever the running platform; the iOS and
			// Windows fields are not read by this getter.
			return _remoteDirectoryAndroid;
        }
    }

    public string BundleFileExtension
    {
        get
        {
            return ".unity3d";
        }
    }

    public string BundleUncompressedFlag
    {
        get
        {
            return string.Empty;
        }
        set
        {

        }
    }

    public string LocalBundlesDirectory
    {
        get
        {
            // Persistent data path plus _localDirectory; with the default this gives
            // <persistentDataPath>/AssetBundles/LoadedBundles, the folder BundleLoader reads
            // bundle files from.
            return Application.persistentDataPath + _localDirectory;
        }
    }

    public string LoadedBundlesManifestPath
    {
        get
        {
            return Application.persistentDataPath + _localLoadedBundleManifestPath;
        }
    }

    public string FailedBundlesManifestPath
    {
        get
        {
            return Application.persistentDataPath + _localFailedBundleManifestPath;
        }
    }

    public string DownloadedBundlesManifestPath
    {
        get{
            return Application.persistentDataPath+_localDownloadedBundlesManifestPath;
        }
    }

    public bool ConnectToCDN
    {
        get { return _connectToCDN; }
        set { _connectToCDN = value; }
    }

    public string CDNServerURL
    {
        get { return _CDNServerURL; }
        set { _CDNServerURL = value; }
    }

    public string MockCDNLocation
    {
        get { return _mockCDNLocation; }
        set { _mockCDNLocation = value; }
    }
    
    public string LocalDirectory
    {
        get { return _localDirectory; }
        set { _localDirectory = value; }
    }

    public string RemoteDirectoryAndroid
    {
        get { return _remoteDirectoryAndroid; }
        set { _remoteDirectoryAndroid = value; }
    }

    public string RemoteDirectoryiOS
    {
        get { return _remoteDirectoryiOS; }
        set { _remoteDirectoryiOS = value; }
    }
    #endregion

    public string GetRemoteMainManifestPath(string group)
	{
		
		string manifestName = group + "ABManifest.json";
				
		Debug.Log ("Manifest name : "+manifestName);
		
		// Find returns null when the name is not listed, and string.Format renders null as empty,
		// so an unknown group yields the Android directory followed by a bare slash.
		string manifest = _manifestFilenameList.Find (x => x==manifestName);
		
		return string.Format ("{0}/{1}", _remoteDirectoryAndroid, manifest);
	}
    
	public void SetLocalMainManifestPath(string group)
	{
		string name = group + "ABManifest.json";
		
		Debug.Log ("Manifest name : "+name);
		
		// The name is added only once, so repeated calls for the same group leave a single entry.
		if (_localMainManifestPathList.Find (x => x == name) == null)
		{
			_localMainManifestPathList.Add (name);
		}
	}

	public string GetLocalMainManifestPath(string group)
	{

		string manifestName = group + "ABManifest.json";
		
		Debug.Log ("Manifest name : "+manifestName);

		// Example: group Farm gives FarmABManifest.json, and once registered the path is
		// <persistentDataPath>/AssetBundles/LoadedBundles/FarmABManifest.json with the default
		// directory; for an unregistered group null is concatenated as empty and the path ends in
		// a slash.
		return Application.persistentDataPath + LocalDirectory + "/"
			+ _localMainManifestPathList.Find (x => x == manifestName); 
	}

	public void SetlocalDownloadedBundlesManifestPath(string group)
	{

		// Downloaded manifests get a Downloaded prefix, so group Farm gives
		// DownloadedFarmABManifest.json, keeping them apart from main manifests in the same
		// directory.
		string name = "Downloaded"+group + "ABManifest.json";
		
		Debug.Log ("Manifest name : "+name);
		if (_localDownloadedBundlesManifestPathList.Find (x => x == name) == null)
		{
			_localDownloadedBundlesManifestPathList.Add (name);
		}
	}

	public string GetlocalDownloadedBundlesManifestPath(string group)
	{

		string manifestName = "Downloaded"+group + "ABManifest.json";
		
		Debug.Log ("Manifest name : "+manifestName);
		// Resolves only names registered by SetlocalDownloadedBundlesManifestPath; otherwise the
		// path ends at the directory slash.
		return Application.persistentDataPath + LocalDirectory + "/"
			+ _localDownloadedBundlesManifestPathList.Find (x => x == manifestName);
	}

    /// <summary>
    /// Relative path; unlike the Path properties built above, it carries no persistent data prefix.
    /// </summary>
    public string LocalMainManifestPath
    {
        get { return _localMainManifestPath; }
        set { _localMainManifestPath = value; }
    }

    public string LocalLoadedBundleManifestPath
    {
        get { return _localLoadedBundleManifestPath; }
        set { _localLoadedBundleManifestPath = value; }
    }

    public string LocalFailedBundleManifestPath
    {
        get { return _localFailedBundleManifestPath; }
        set { _localFailedBundleManifestPath = value; }
    }

    public string MainManifestJSONDataKey
    {
        get { return _mainManifestJSONDataKey; }
        set { _mainManifestJSONDataKey = value; }
    }

    public string LoadedBundleManifestJSONDataKey
    {
        get { return _loadedBundleManifestJSONDataKey; }
        set { _loadedBundleManifestJSONDataKey = value; }
    }

    public string FailedBundleManifestJSONDataKey
    {
        get { return _failedBundleManifestJSONDataKey; }
        set { _failedBundleManifestJSONDataKey = value; }
    }

    public string ManifestFilename
    {
        get { return _manifestFilename; }
    }

	public string LocalDownloadedBundlesManifestPath{
		get { return _localDownloadedBundlesManifestPath; }
	}
}
