/*
 * Serializable description of a pet prop or decoration, with a key for its unlock state, a factory
 * that builds it from JSON, and a builder for its texture resource path.
 */
using UnityEngine;
using System;
using AssetBundles;

[Serializable]
public class PetProp
{
     public string Category;
     public string FileName;
     public string IAP;
     public int ID;
     public int RequiredRank;

    public bool isDecoration;
    public int coinCost;
    public ItemDatabase.ItemUnlockType unlocktype;

    public string GetLockID()
    {
        return "PetVetDeco_" + this.FileName + "_" + this.ID;
    }


    /// <summary>
    /// Reads category, fileName and iap; rank is read only when iap is empty, so ID stays 0. Items
    /// bought through IAP get rank 1000, which keeps them out of rank unlocking. A JSON error is
    /// logged and gives null.
    /// </summary>
    public static PetProp CreateFromJson(LitJson.JsonData data)
    {
        try
        {
            var p = new PetProp();
            p.Category = (string)data["category"];
            p.FileName = (string)data["fileName"];
            p.IAP = (string)data["iap"];

            if (string.IsNullOrEmpty(p.IAP))
            {
                p.RequiredRank = (int)data["rank"];
            }
            else
            {
                p.RequiredRank = 1000; //a number outside the range
            }

            return p;

        }
        catch (LitJson.JsonException je)
        {
            Debug.LogError("PETPROP: Could not parse JSon data");
            Debug.LogError(je.ToString());
            return null;
        }

    }

    /// <summary>
    /// A decoration with Category "Hats" and FileName "cap" gives
    /// "PetVet/Textures/Decorations/Hats/cap".
    /// </summary>
    public string GetTexturePath()
    {
        string path = "PetVet/Textures/";
        if (isDecoration)
        {
            path += "Decorations/";
        }

        path += Category + "/" + FileName;
        return path;
    }
}
