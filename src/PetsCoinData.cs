/*
 * A ScriptableObject listing pets with their coin costs, serialized to and from a fixed JSON file;
 * LoadFromJSON overwrites the given object's fields in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PetsCoinData : ScriptableObject
{
    public List<ItemData> items=new List<ItemData>();
    public void Awake()
    {
       
    }

    public void SaveToJson(System.Object obj)
    {
        string jsonString = JsonUtility.ToJson(obj, true);

        // Write failures are only logged here, while read failures in LoadFromJSON propagate to
        // the caller.
        try
        {

            System.IO.File.WriteAllText("Assets/Resources/Data/PetVet/New Data/PetCoinsData.json", jsonString);
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    public void LoadFromJSON(System.Object obj)
    {
        string jsonString = System.IO.File.ReadAllText("Assets/Resources/Data/PetVet/New Data/PetCoinsData.json");
        JsonUtility.FromJsonOverwrite(jsonString, obj);
    }

    [Serializable]
    public class ItemData
    {
        public PetData pet;
        public int coinCost;
       
    }
  
}
