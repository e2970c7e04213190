/*
 * Holds app-wide settings as a ScriptableObject loaded once from Resources, and refreshes them at
 * runtime from a JSON config. UpdateConfig runs as a coroutine and gets that JSON either from the
 * remote URL or from a cached copy in persistent data. It then hands the JSON to
 * UpdateConfigurations, which overwrites the book availability flags, the splash image URL and the
 * stored CDN URL. Book availability is edited as two parallel lists and rebuilt into a dictionary
 * after each deserialization.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;

public class AppConfig : ScriptableObject, ISerializationCallbackReceiver
{
	// The Instance of AppConfig
    private static AppConfig _instance;

	[Header("Debugging")]
    [SerializeField] private bool _showLogs;
	private bool _changedCDNServerURL; // PlayerPrefs used to determine BOOL

	[Header("General Settings")]
	public bool updateConfigFromRemote = true;
	public string remoteConfigURL = "https://cdn.example/test/coloralive/AppConfig.json";
	public string remoteSplashScreenURL = "https://cdn.example/test/coloralive/SplashImage/SplashImage2.jpg";
	private string localConfigLocation = string.Empty;

	[Header("Available Books")]
	[SerializeField] private List<string> bookAvailabilityKeys = new List<string>();
	[SerializeField] private List<bool> bookAvailabilityValues = new List<bool>();
	[SerializeField] private Dictionary<string, bool> bookAvailability = new Dictionary<string, bool>();

	void ISerializationCallbackReceiver.OnBeforeSerialize()
	{
	}

	void ISerializationCallbackReceiver.OnAfterDeserialize()
	{
		// Unity does not serialize dictionaries, so the map is rebuilt from the parallel key and
		// value lists; a key with no matching value maps to false, and a repeated key keeps its
		// last value.
		bookAvailability = new Dictionary<string, bool>();
		for(int i = 0; i < bookAvailabilityKeys.Count; i ++)
		{
			bookAvailability[bookAvailabilityKeys[i]] = i < bookAvailabilityValues.Count && bookAvailabilityValues[i];
		}
	}

    public static AppConfig Instance
    {
        get
        {
            if (_instance == null)
            {
                // Loaded lazily on first access; if no asset exists at this Resources path, the
                // cast yields null and later accesses retry the load.
                _instance = Resources.Load("Configuration/AppConfig") as AppConfig;
            }

            return _instance;
        }
    }

    #region GENERAL SETTING GETTER AND SETTER
    public bool ShowLogs
    {
        get { return _showLogs; }
        set { _showLogs = value; }
    }

    public bool ChangedCDNServerURL
	{
		get { return _changedCDNServerURL; }
		set { _changedCDNServerURL = value; }
	}
    #endregion

	public IEnumerator UpdateConfig()
	{
		localConfigLocation = string.Format("{0}/{1}", Application.persistentDataPath, "AppConfig.json");
		if(updateConfigFromRemote == false)
		{
			if(File.Exists(localConfigLocation))
			{
				JsonData jData = JsonMapper.ToObject(File.ReadAllText(localConfigLocation));
				UpdateConfigurations(jData);
			}
			yield break ;
		}

		WWW www = new WWW(remoteConfigURL);
		yield return www;
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(www.error);
			yield break ;
		}
		
		string newData = www.text;
		UpdateConfigurations(JsonMapper.ToObject(newData));
		// The cache is written only after the data has been applied, so JSON that fails to parse
		// throws before it can replace the cached copy.
		File.WriteAllText(localConfigLocation, newData);
	}

	private void UpdateConfigurations(JsonData data)
	{
		// UpdateBookAvailabilities
		bool[] availabilityValues = new bool[bookAvailability.Count];
		string[] bookKeys = new string[bookAvailability.Count];
		int index = 0;
		// Only keys already in the dictionary are updated, and each must be present in the JSON;
		// keys and values are collected into arrays first because changing a dictionary while
		// enumerating its keys throws.
		foreach (string key in bookAvailability.Keys)
		{
			bookKeys[index] = key;
			availabilityValues[index] = (int)data["AppConfig"]["BookAvailability"][key] == 1? true : false;
			index ++;
		}
		for(int x = 0; x < bookKeys.Length; x ++)
		{
			bookAvailability[bookKeys[x]] = availabilityValues[x];
		}

		string serverURL = (string)data["AppConfig"]["CDNServerURL"];
		
		string dynamicCDNServerURL = string.Empty;
		if(PlayerPrefs.HasKey("DynamicCDNServerURL"))
		{
			dynamicCDNServerURL = PlayerPrefs.GetString("DynamicCDNServerURL");
		}

		// The flag is raised when no URL was stored or the stored one differs: stored X and remote
		// Y gives true, then Y is stored; nothing here sets it back to false.
		if(string.IsNullOrEmpty(dynamicCDNServerURL))
		{
			_changedCDNServerURL = true;
		}
		else if(string.CompareOrdinal(dynamicCDNServerURL, serverURL) != 0)
		{
			_changedCDNServerURL = true;
		}
		
		PlayerPrefs.SetString("DynamicCDNServerURL", serverURL);
		remoteSplashScreenURL = (string)data["AppConfig"]["SplashScreenURL"];
	}
}
