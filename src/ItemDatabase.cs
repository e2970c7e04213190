/*
 * A ScriptableObject holding a list of item entries that can be written to, or read back from, a
 * fixed JSON file under the project's Assets folder. Either action is triggered from the Inspector
 * by ticking one of two flags.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ItemDatabase : ScriptableObject 
{
    public List<ItemData> items = new List<ItemData>();

    public bool saveToJSON = false;
    public bool loadFromJSON = false;

    public void Awake()
    {
        
    }

    private void OnValidate()
    {
        // OnValidate runs when a value changes in the Inspector. The flag is cleared before
        // saving, so the action runs once per tick and the written JSON records false for it.
        if (saveToJSON)
        {
            saveToJSON = false;
            SaveToJson(this);
        }

        if (loadFromJSON)
        {
            loadFromJSON = false;
            LoadFromJSON(this);
        }
    }

    public void SaveToJson(System.Object obj)
    {
        string jsonString = JsonUtility.ToJson(obj, true);

        try
        {
            System.IO.File.WriteAllText("Assets/Resources/Data/PetVet/New Data/New data.json", jsonString);
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    public void LoadFromJSON(System.Object obj)
    {
        string jsonString = System.IO.File.ReadAllText("Assets/Resources/Data/PetVet/New Data/New data.json");

        JsonUtility.FromJsonOverwrite(jsonString, obj);
    }

	[Serializable]
	public class ItemData
	{
        public string category;
		public string fileName;
        public string bundle;
        public int ID;
        public int coinCost;
        public ItemUnlockType unlockType = ItemUnlockType.free;

	}

    public enum ItemUnlockType
    {
        free,
        coins,
        Ad
    }
}
