using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using static Constants;

/// <summary>
/// Persistent reward state: a ScriptableObject loaded from Resources, then overlaid with the JSON
/// file in the persistent data path.
/// </summary>
public class UserRewardData : ScriptableObject
{
    private static UserRewardData _instance;

    public static UserRewardData instance
    {
        get
        {
            // The file is loaded first and the first-run reset runs after it. A first run
            // therefore starts from zero even if a saved file exists.
            if (!_instance)
            {
                _instance = Resources.Load("Data/UserRewardData") as UserRewardData;
                _instance.LoadFromFile();
                _instance.ResetUserDataOnFirstRun();
            }

            return _instance;
        }
    }

    private string fileName = "userRewardData.json";

    [Serializable]
    public class UnlockItemData
    {
        public string itemName;
        public float duration;
        public string unlockStart;
    }

    public int currency; //each donut baked is 1 coin

    public int DaysInARowCounter; //added 1 each day the user plays, resets to 1 if user doesn't play for more than 1 day
    [SerializeField]
    public string LastDay; //updated each day received to avoid double rewards

    [SerializeField]
    public List<UnlockItemData> UnlockedItems; // a list of itemlocks currently active, with their remaining time and names.

    private void Awake()
    {
        if (UnlockedItems == null)
        {
            UnlockedItems = new List<UnlockItemData>();
        }
    }

    void OnEnable() {

        ResetUserDataOnFirstRun();
    }

	public void ResetUserDataOnFirstRun() {

		// The PlayerPrefs key marks that the first run has happened. Once it is set, this reset
		// never repeats.
		if ( PlayerPrefs.HasKey ( "FirstRunReward" ) ) {
			
		} else {
            Debug.LogError("FirstRunReward");
			PlayerPrefs.SetInt ( "FirstRunReward", 1 );
			UnlockedItems.Clear ();
			currency = 0;
			DaysInARowCounter = 1;
			LastDay=string.Empty;
		}

	}

    public void SaveToFile()
    {
        // Writes the whole object as JSON, replacing any earlier file.
        File.WriteAllText(
            Application.persistentDataPath + '/' + fileName,
            JsonUtility.ToJson(this)
        );
    }

    private void LoadFromFile()
    {
        try
        {
            // If the file is missing or unreadable, the current values stay as they are.
            string jsonString = File.ReadAllText(Application.persistentDataPath + '/' + fileName);

            JsonUtility.FromJsonOverwrite(jsonString, this);
        }
        catch (Exception e)
        {
        }
    }
}
