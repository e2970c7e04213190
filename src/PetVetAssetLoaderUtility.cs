/*
 * Static loaders for pet-vet data and prefabs, taken partly from Resources and partly from asset
 * bundles through the AssetManager singleton. GetPetData merges coin costs in two passes: bundle
 * costs overwrite entries in the Resources override list, then that list sets each pet's coinCost.
 * The path helpers build their path from the pet name and log an error when nothing is found.
 */
using UnityEngine;
using System.Collections.Generic;
using CSFramework;

public class PetVetAssetLoaderUtility {

	public static List<PetData> GetPetData(){
		List<PetData> pets= new List<PetData> (Resources.LoadAll<PetData>("PetVet (To be Bundled)/Data/Pets"));

		PetsCoinData overrideData = Resources.Load("Data/PetVet/New Data/PetsCoinData") as PetsCoinData;

		PetsCoinData assetData = Singleton<AssetManager>.Instance.GetAssetFromBundle("common/RewardData/PetsCoinData") as PetsCoinData;
		

		if(assetData){
			// Writes into the loaded override asset, matching entries by pet reference; pets
			// absent from the bundle keep their override cost.
			foreach(PetsCoinData.ItemData d in overrideData.items)
			{
				PetsCoinData.ItemData petCoin = assetData.items.Find(x => x.pet==d.pet);
				if(petCoin!=null)
				d.coinCost = petCoin.coinCost;
			}
		}
		foreach(PetData pet in pets){
			// Pets with no entry keep the coinCost they were loaded with. Example: a bundle cost
			// of 50 replaces an override cost of 30, and the pet's coinCost becomes 50.
			PetsCoinData.ItemData petCoin = overrideData.items.Find(x => x.pet==pet);
			if(petCoin!=null)
			{
			pet.coinCost = petCoin.coinCost;
			}
		}
		
		if (pets == null) {
			Debug.Log("PetData Null");
		}
		return pets;
	}
	
	public static List<PetControllerSelectionScreen> GetPetSelectionPrefabs(){
		List<PetControllerSelectionScreen> prefabs = new List<PetControllerSelectionScreen> (Resources.LoadAll<PetControllerSelectionScreen>("PetVet (To be Bundled)/Pets/PetSelectionPrefabs"));
		if (prefabs == null) {
			Debug.LogError("PETLOADERUTILITY: PetSelectionPrefabs not found ");
		}
		return prefabs;
	}
	
	public static GameObject GetPetVetManiaPrefab(){
		string path = "PetVet (To be Bundled)/Pets/PetManiaPrefabs/PetVetManiaTask";
		GameObject prefab = Resources.Load<GameObject> (path);
		if (prefab == null) {
			Debug.LogError("PETLOADERUTILITY: Prefab not found at path: "+path);
		}
		return prefab;
	}
	
	public static GameObject GetDisplayPrefab(string petName){
		// For petName Cat this gives petvet/pets/Cat/CatPetDisplay.
		string path = "petvet/pets/" + petName + "/" + petName + "PetDisplay";
		GameObject prefab = Singleton<AssetManager>.Instance.GetAssetFromBundle(path) as GameObject;
		if (prefab == null) {
			Debug.LogError("PETLOADERUTILITY: Prefab not found at path: "+path);
		}
		return prefab;
	}
	
	public static RuntimeAnimatorController GetPetAnimationController(string petName, string nextControllerToLoad){
		// The suffix is appended directly after the name: Cat with Idle gives
		// petvet/pets/Cat/CatIdle.
		string path = "petvet/pets/" + petName + "/" + petName + nextControllerToLoad;
		RuntimeAnimatorController controller = Singleton<AssetManager>.Instance.GetAssetFromBundle(path) as RuntimeAnimatorController;
		if (controller == null) {
			Debug.LogError("PETLOADERUTILITY: Controller not found at path: "+path);
		} 
		return controller;
	}
	
	public static GameObject GetPetXRay(string petName){
		string path = "PetVet (To be Bundled)/Pets/PetXRay/" + petName + "XRay";
		Debug.Log("trying to load Prefab at path: "+path);
		GameObject prefab = Resources.Load<GameObject> (path);
		if (prefab == null) {
			Debug.LogError("PETLOADERUTILITY: Prefab not found at path: "+path);
		}
		return prefab;
	}
	
	public void GetTools(){
	}
	
	public void GetAtlas(){
		
	}
	
}
