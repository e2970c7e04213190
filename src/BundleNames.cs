/*
 * Holds the store's bundle identifiers as static strings and groups them into collections for
 * different uses. It also maps each identifier to a localization key for its store description.
 * Exists checks membership only against AllBundles, and matches by substring.
 */
using System;
using System.Collections.Generic;

public class BundleNames
{
    /// <summary>
    /// Static fields are initialized in textual order, which is why these names come before the
    /// collections that read them; a collection moved above a name it uses would store null
    /// instead. Reassigning a name later does not update the collections.
    /// </summary>
    public static string FantasticFruit = "Fantastic_Fruit_Pack";
    public static string FancyFlower = "Fancy_Flower_Pack";
    public static string ChocolateWonder = "Chocolate_Wonder_Pack";
    public static string PastryChefEverything = "PastryChef_Everything_Pack";
    public static string Ralvovik = "Ralvovik_Pack";
    public static string Princess = "Princess_Pack";
    public static string Halloween = "Halloween_Pack";
    public static string ChefEquipment = "Chef_Equipment_Pack";
    public static string VDay = "VDay_Pack";
    public static string Christmas = "Christmas_Pack";
    public static string TotallyDiva = "Totally_Diva_Pack";
    public static string WinterWonderland = "Winter_Wonderland_Pack";

    public static string FreePlay = "Free_Play_Pack";

    public static string DreamtopiaDiscovery = "Dreamtopia_Discovery";
    public static string MagicalTools = "Magical_Tools";
    public static string CustomFashion = "Custom_Fashion";
    public static string NewFriends = "New_Friends";
    public static string AllPetVetBundle = "All_Pet_Vet_Bundle";
    public static string MegaBundle = "Mega_Bundle";

    /// <summary>
    /// Exists searches only these four names.
    /// </summary>
    public static string[] AllBundles = {
        FantasticFruit,
        FancyFlower,
        ChocolateWonder,
        TotallyDiva
    };

    public static string[] PetVetBundles = {
        DreamtopiaDiscovery,
        MagicalTools,
        CustomFashion,
        NewFriends,
        AllPetVetBundle
    };

    public static string[] ExistingIAPs = {
        FantasticFruit,
        FancyFlower,
        ChocolateWonder,
        PastryChefEverything,
        Ralvovik,
        Princess,
        Halloween,
        ChefEquipment,
        VDay,
        Christmas,
        TotallyDiva
    };

    public static string[] DisabledIAPs = {
    };

    /// <summary>
    /// The values are localization keys, not display text. A key repeated in this initializer makes
    /// the type fail to initialize on first use. FantasticFruit has no entry here.
    /// </summary>
    public static Dictionary<string, string> ItemDescriptions = new Dictionary<string, string>(){
        { PastryChefEverything, "LOC_KEY_StoreFunnel_EverythingPack" },
        { Ralvovik, "LOC_KEY_StoreFunnel_RalvovikPack" },
        { Princess, "LOC_KEY_StoreFunnel_PrincessPack" },
        { Halloween, "LOC_KEY_StoreFunnel_HalloweenPack" },
        { ChefEquipment, "LOC_KEY_StoreFunnel_EquipmentPack" },
        { FancyFlower, "LOC_KEY_StoreFunnel_FlowerPack" },
        { ChocolateWonder, "LOC_KEY_StoreFunnel_ChocolatePack" },
        { TotallyDiva, "LOC_KEY_StoreFunnel_DivaPack" },
        { VDay, "LOC_KEY_StoreFunnel_ValentinesPack" },
        { FreePlay, "LOC_KEY_StoreFunnel_FreePlayPack" },
        { WinterWonderland, "LOC_KEY_StoreFunnel_WinterWonderlandPack" },

        { NewFriends, "LOC_KEY_StoreFunnel_NewFriendsBundle" },
        { DreamtopiaDiscovery, "LOC_KEY_StoreFunnel_DreamtopiaDiscoveryBundle" },
        { MagicalTools, "LOC_KEY_StoreFunnel_MagicalToolsBundle" },
        { CustomFashion, "LOC_KEY_StoreFunnel_CustomFashionBundle" },
        { AllPetVetBundle, "LOC_KEY_StoreFunnel_AllPetVetBundle" },
        { MegaBundle, "LOC_KEY_StoreFunnel_MegaBundle" }
    };

    public static List<string> MegaBundleContent = new List<string>(){
        PastryChefEverything,
        Ralvovik,
        Princess,
        ChefEquipment,
        FancyFlower,
        ChocolateWonder,
        TotallyDiva,
        FreePlay,
        NewFriends,
        DreamtopiaDiscovery,
        MagicalTools,
        CustomFashion,
        AllPetVetBundle
    };

    /// <summary>
    /// Returns true when the argument is a substring of any AllBundles entry. Exists("Fruit") is
    /// true through "Fantastic_Fruit_Pack", while Exists("Princess_Pack") is false because that
    /// name is not in AllBundles. The comparison is ordinal and case-sensitive.
    /// </summary>
    public static bool Exists(string bundle)
    {
        for (int i = 0; i < AllBundles.Length; i++)
        {
            if (AllBundles[i].Contains(bundle))
                return true;
        }

        return false;
    }
}
