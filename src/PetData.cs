/*
 * Asset holding one pet's identity, price and unlock fields, and textures for its moods and X-ray.
 * isPurchased counts the pet as owned when it has no IAP id, when the user owns that IAP, or when
 * the user owns the all-pets purchase.
 */
using UnityEngine;
using System;

[Serializable]
public class PetData : ScriptableObject
{
    public enum eMood
    {
        HAPPY = 0,
        SAD = 1 ,
        WET = 2,
        ANIMATED = 3
    }

    /// <summary>
    /// Key for this pet's unlock state; a petName of "Rex" with ID 3 gives "Pet_Rex_3".
    /// </summary>
    public string GetLockID()
    {
        return "Pet_" + this.petName + "_" + this.ID;
    }

    public string petName; 
    [Space(25)]
    public string Species;
    public string Breed;
    public int ID;
    public string IAP;
    public int coinCost;
    [Space(25)]
    public bool isPremium; //This is IAP pet or rank
    public bool isLocked;
    public bool isFantasy;
    [Space(25)]
    public Texture Happy;
    [Space(25)]
    public Texture Sad;
   [Space(25)]
    public Texture Wet;
    [Space(25)]
    public Texture XRay;

    public bool isPurchased
    {
        get
        {
            if (string.IsNullOrEmpty(this.IAP) || User.Instance.HasIAP(this.IAP) || User.Instance.HasAllPetVet())
            {
                return true;
            }
            return false;
        }
    }
}
