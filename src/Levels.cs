using UnityEngine;
using System.Collections.Generic;
using Assets.ScriptsLean.Localization;
using Assets.Common.Scripts;

//Sets the scene names for each scene
public class SceneNames
{
    public static string TownScene = "TownScene";
	public static string BakingJobSelect = "main_baking";
	public static string BakingScene = "bakingScene_v3";
	public static string PetSelection = "petSelection";
	public static string PetExamRoom = "examRoomScene";
	public static string PetMania = "PetManiaScreen";
	public static string PastryMania = "PastryManiaScreen";
}

public class CustomerNames
{
	public static string[] MaleNames = {"Ken", "Ryan"};
	public static string[] FemaleNames = {"Chelsea", "Stacie", "Theresa", "Nikki", "Raquelle", "Skipper"};

	//Below are functions that return a random male and female name

	public static string GetRandomMaleName()
	{
		// The int Range excludes the max, so every index from 0 to Length-1 can come up. An empty
		// array throws here.
		int index = UnityEngine.Random.Range(0, MaleNames.Length);

		return MaleNames[index];
	}

	public static string GetRandomFemaleName()
	{
		int index = UnityEngine.Random.Range(0, FemaleNames.Length);

		return FemaleNames[index];
	}
}

/// <summary>
/// This maps tool object names to localization keys, and each tool has a _Fantasy variant with its
/// own key. A tool renamed without an update here finds no entry.
/// </summary>
public class PetVetToolNames
{
	// These are the names that should be gathered from google sheets translation
// used to display the tools name in the tools wheel.
public static Dictionary<string, string> toolsDictionary = new Dictionary<string, string>()
{
	{"XRay", "LOC_KEY_PV_Xray"},
	{"XRay_Fantasy", "LOC_KEY_PV_Xray_Fantasy"},
	
	{"Thermometer", "LOC_KEY_PV_Thermometer"},
	{"Thermometer_Fantasy", "LOC_KEY_PV_Thermometer_Fantasy"},
	
	{"Stethoscope", "LOC_KEY_PV_Stethoscope"},
	{"Stethoscope_Fantasy", "LOC_KEY_PV_Stethoscope_Fantsy"},
	
	{"Bubble", "LOC_KEY_PV_Shampoo"},
	{"Bubble_Fantasy", "LOC_KEY_PV_Shampoo_Fantasy"},
	
	{"ShowerHead", "LOC_KEY_PV_Shower"},
	{"ShowerHead_Fantasy", "LOC_KEY_PV_Shower_Fantasy"},
	
	{"Dryer", "LOC_KEY_PV_Dryer"},
	{"Dryer_Fantasy", "LOC_KEY_PV_Dryer_Fantasy"},
	
	{"Brush", "LOC_KEY_PV_Brush"},
	{"Brush_Fantasy", "LOC_KEY_PV_Brush_Fantasy"}

};
}

/// <summary>
/// Dictionary keys must be unique. A duplicate throws when the static field is initialized.
/// </summary>
public class PastryChefToolNames
{
// used to display the tools name in cupcake boss minigame when playing it from CDS.
public static Dictionary<string, string> toolsDictionary = new Dictionary<string, string>()
{
	{"ElectricMixer", "LOC_KEY_PC_ElectricMixer"},
	{"SuperOver", "LOC_KEY_PC_SuperOver"},
	{"Spatula", "LOC_KEY_PC_Spatula"},
	{"FrostingBag", "LOC_KEY_PC_FrostingBag"}
};
}
