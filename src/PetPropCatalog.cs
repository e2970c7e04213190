/*
 * Singleton that collects every prop. Decorations come from a local ItemDatabase, with prices and
 * unlock types overridden by a remote copy in an asset bundle. Shampoo, bandage, pill and ice
 * entries come from JSON text resources. Static helpers filter by category with unlocked items
 * first, and pick two distinct random decorations.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetPropCatalog
{
    static PetPropCatalog instance = null;
    private static bool isInitialized = false;

    public static PetPropCatalog Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PetPropCatalog();
                instance.Init();
            }
            return instance;
        }
    }

    public List<PetProp> propData;

    /// <summary>
    /// The static isInitialized flag makes every call after the first return early. The getter
    /// assigns instance before calling Init, so Instance inside CreateDecorationDataFromSO refers
    /// to this same object.
    /// </summary>
    public void Init()
    {
        if (isInitialized == false)
        {
            isInitialized = true;
        }
        else
        {
            return;
        }
        propData = new List<PetProp>();


        CreateDecorationDataFromSO();

        string path = "Data/PetVet/Decorations/Accessories";
        LitJson.JsonData data = LoadData(path);

        path = "Data/PetVet/Shampoo";
        data = LoadData(path);
        CreatePropData(data, "Shampoos");

        path = "Data/PetVet/Bandage";
        data = LoadData(path);
        CreatePropData(data, "Bandages");

        path = "Data/PetVet/Pill";
        data = LoadData(path);
        CreatePropData(data, "Pills");

        path = "Data/PetVet/Ice";
        data = LoadData(path);
        CreatePropData(data, "Ices");
    }


    /// <summary>
    /// Any failure, such as a missing resource that leaves file null, is logged and returns null.
    /// </summary>
    LitJson.JsonData LoadData(string path)
    {
        try
        {
            TextAsset file = Resources.Load<TextAsset>(path);
            LitJson.JsonData data = LitJson.JsonMapper.ToObject(file.text);
            return data;
        }
        catch
        {
            Debug.Log("PetPropCatalog: No data to read from: " + path);
            return null;
        }
    }

    /// <summary>
    /// Forces the section to be read as an array, then adds each entry that parses. Entries that
    /// fail are logged and skipped. isDecoration comes from the parameter, which every call here
    /// leaves false.
    /// </summary>
    void CreatePropData(LitJson.JsonData data, string section, bool decoration = false)
    {
        LitJson.JsonData section_data = data[section];
        section_data.SetJsonType(LitJson.JsonType.Array);
        int count = section_data.Count;
        for (int i = 0; i < count; i++)
        {
            try
            {
                var p = PetProp.CreateFromJson(section_data[i]);
                if (p != null)
                {
                    p.isDecoration = decoration;
                    propData.Add(p);
                }
            }
            catch (LitJson.JsonException je)
            {
                Debug.LogError("PetPropCatalog: Could not create PropData from given JsonData");
                Debug.LogError(je.ToString());
            }
        }
    }

    /// <summary>
    /// Local database items are overwritten in place with the coin cost and unlock type of the
    /// remote entry that has the same fileName. If there is no remote database, local values stand.
    /// Every item built here is marked as a decoration.
    /// </summary>
    void CreateDecorationDataFromSO(string category = null, bool decoration = false)
    {
        decoration = true;
        var decorationCollection = Resources.Load<ItemDatabase>("Data/PetVet/New Data/DecorationDatabase").items;
        var remoteDB = (ItemDatabase)Singleton<AssetManager>.Instance.GetAssetFromBundle("common/RewardData/DecorationDatabase");

        if (remoteDB)
        {
            foreach (var localItem in decorationCollection)
            {
                var item = remoteDB.items.Find(x => x.fileName == localItem.fileName);
                if (item != null)
                {
                    localItem.coinCost = item.coinCost;
                    localItem.unlockType = item.unlockType;
                }
            }
        }

        foreach (var item in decorationCollection)
        {
            var p = new PetProp();
            p.Category = item.category;
            p.FileName = item.fileName;
            p.IAP = item.bundle;
            p.ID = item.ID;
            p.unlocktype = item.unlockType;
            p.coinCost = item.coinCost;
            p.isDecoration = decoration;
            Instance.propData.Add(p);
        }
    }

    /**** 
     *  Static Helper Functions 
     ***/

    public static List<PetProp> GetAllOfCategory(string category)
    {
        // Category matching is exact and case-sensitive.
        var p = Instance.propData.FindAll(x => x.Category.Equals(category));
        if (p == null)
        {
            Debug.LogError("No props of category " + category + " found!");
        }
        else
        {
            p = SortByUnlocked(p);
        }
        return p;
    }

    /// <summary>
    /// A prop counts as unlocked when its IAP is owned, when the user has the all-pets purchase, or
    /// when the reward system reports its lock ID unlocked. Unlocked props keep their original
    /// order. Locked props are ordered by the text of their unlock type, and List.Sort may reorder
    /// props with equal types.
    /// </summary>
    public static List<PetProp> SortByUnlocked(List<PetProp> orig)
    {
        List<PetProp> unlocked = new List<PetProp>();
        List<PetProp> locked = new List<PetProp>();
        List<PetProp> final = new List<PetProp>();

        foreach (PetProp p in orig)
        {
            if (User.Instance.HasIAP(p.IAP) || User.Instance.HasAllPetVet() ||  Singleton<Reward>.Instance.CheckItemUnlocked(p.GetLockID()))
            {
                unlocked.Add(p);
            }
            else
            {
                locked.Add(p);
            }
        }

        locked.Sort(delegate(PetProp x, PetProp y) { return string.Compare(x.unlocktype.ToString(), y.unlocktype.ToString()); });

        final.AddRange(unlocked);
        final.AddRange(locked);

        return final;
    }

    /// <summary>
    /// Removing the first pick makes the second distinct, and this needs at least two decorations.
    /// With five, the first index comes from 0–4 and the second from 0–3 over the remaining four.
    /// </summary>
    public static List<PetProp> GetRandomDecoration()
    {
        var temp = Instance.propData.FindAll(x => x.isDecoration);

        var rand = UnityEngine.Random.Range(0, temp.Count);

        var pp1 = temp[rand]; //get random from list
        temp.RemoveAt(rand); //then remove so we don't get the same one
        var rand2 = UnityEngine.Random.Range(0, temp.Count);
        var pp2 = temp[rand2];


        List<PetProp> pp = new List<PetProp>();
        pp.Add(pp1);
        pp.Add(pp2);

        if (pp == null)
        {
            Debug.Log("PropData null");
        }
        return pp;

    }
}
