/*
 * Lazily built singleton that lists every pet data asset from the asset loader, with non-premium
 * pets first and premium pets after, each group in loader order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetDataCatalog
{
    static PetDataCatalog instance;
    public List<PetData> petData;
    public List<string> petNames;

    public static PetDataCatalog Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PetDataCatalog();
                instance.Init();
            }
            return instance;
        }
    }

    /// <summary>
    /// Each call rebuilds the list from scratch, replacing any earlier one.
    /// </summary>
    public void Init()
    {
        petData = new List<PetData>();
        List<PetData> temp = new List<PetData>();

        temp.AddRange(PetVetAssetLoaderUtility.GetPetData());
        petData.AddRange( temp.FindAll(x => !x.isPremium));
        petData.AddRange( temp.FindAll(x => x.isPremium == true));

        if (petData == null)
        {
            Debug.Log(" Petdata null");
        }

    }
}
