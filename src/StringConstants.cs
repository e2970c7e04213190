using UnityEngine;

// A list of structured strings that we can use as constants, instead of hard coded values appearing throughout the code.
// Working with string constants allows us to avoid risk of typos, and ensures that where the same name is used, ONLY one source is updated if a name newds to change.

// These are used to define which popup object will spawn or despawn in Town
public class StringConstants
{
	/// <summary>
	/// The values are looked up as popup object names and must match them exactly. Several differ
	/// from the field names.
	/// </summary>
	public struct MenuNames
	{
		public static string ScreenShotInterface = "ScreenshotInterface";
		public static string RecipePopup = "CupCakePopUp2";
		public static string PastryChefWin = "PastryChef_PopUpWin";
		public static string PastryChefCareerPage = "PastryChef_CareerPagev2";
		public static string PastryTaskList = "PastryTaskList_Large";
		public static string FreeplayTaskList = "PastryChef_TaskList2";
		public static string CareerProgress = "CareerProgressPopUp";
		public static string Store = "StoreRootPrefab";
        public static string StoreFunnelPopup = "StoreFunnelPopup";
		public static string GalleryPopup = "PastryChefPhotoGallery";
	}

	/// <summary>
	/// Unlike MenuNames these are const, so they can be used in switch cases, and their values are
	/// compiled into every caller.
	/// </summary>
	public struct CategoryNames
	{
		public const string Fondants = "cake_fondants";	// Used to map to the correct menu in dataContainer. (Town > PastryChef > Freeplay)
		public const string Frosting = "cake_frostings";   // Used to map to the correct menu in dataContainer.
		public const string Flavors = "cake_flavors";	// Used to map to the correct menu in dataContainer.
		public const string Pans = "cake_pans";		// Used to map to the correct menu in dataContainer.
		/// <summary>
		/// The CC keys are separate from the cake_ keys and select the minigame menus.
		/// </summary>
		public const string FrostingCC = "frostings";		// Used to map to the correct menu in dataContainer. (minigames)
		public const string FlavorsCC = "flavors";		// Used to map to the correct menu in dataContainer. (minigames)
		public const string Dips = "dips";		// Used to map to the correct menu in dataContainer. (cakesicles)
		public const string Liners = "liners";	// Used to map to the correct menu in dataContainer. (petmania)
	}
}
