/*
 * Loads the pastry product catalog from five JSON resources into separate cake and cupcake entry
 * lists, then builds one interleaved list of Product objects from them. The lazily created
 * Instance runs InitLists in its constructor, so the first access reads every resource, and
 * InitLists may swap the last catalog path for a seasonal variant before loading. Entries are
 * split by their "type" field and converted through ProductLibrary.LoadProductFromJson. Positions
 * in allProducts are the indices read from User.Instance.FinishedProducts when bundle completion
 * is checked.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;
using Fyber;
using Fyber.PubSub;

public class PastryProgressionController
{
	/// <summary>
	/// Raw JSON entries whose "type" is anything other than "cupcake", in catalog load order.
	/// </summary>
	public List <JsonData> cakeData;
	public List <JsonData> cupcakeData;
	public List <Product> allProducts;
	#region Single instance
	protected static PastryProgressionController instance;
	public static PastryProgressionController Instance {
		get{
			if(instance == null) {
				instance = new PastryProgressionController ();
			}
			return instance;
		}
	}
	#endregion

	/// <summary>
	/// Static, so the seasonal replacement made in InitLists stays in place for every later
	/// instance.
	/// </summary>
	private static string[] paths = 
		{    
		"Data/PastryChef/Catalog/Used/ProductList_Fantastic_Fruit",
		"Data/PastryChef/Catalog/Used/ProductList_Fancy_Flower",
		"Data/PastryChef/Catalog/Used/ProductList_Chocolate_Wonder", 
		"Data/PastryChef/Catalog/Used/ProductList_Totally_Diva",
		"Data/PastryChef/Catalog/Used/ProductList_Seasonal_V2"
		};

	public PastryProgressionController()
	{
		InitLists ();
	}

	public int GetAllProductsAmount()
	{
		// Counts two per catalog path, so 5 paths give 10, regardless of how many entries the
		// files hold.
		return paths.Length * 2;
	}

	public bool CheckBundleProductsFinished(string bundleName)
	{
		Debug.Log ("Checking for bundle completion: " + bundleName);
		bool allFinished = true;
		List<int> bundleProductsIndex = new List<int>();
		// Collects every allProducts index whose DisplayName equals bundleName. FinishedProducts
		// is read at those same indices, so it must follow allProducts order. With no match the
		// second loop never runs and the result is true.
		for (int j = 0; j < allProducts.Count; j++) 
		{
			if (allProducts [j].DisplayName == bundleName) 
			{
				bundleProductsIndex.Add (j);
			}
		}
		for (int j = 0; j < bundleProductsIndex.Count; j++) 
		{
			allFinished = allFinished && User.Instance.FinishedProducts [bundleProductsIndex[j]];
		}
		return allFinished;
	}

	public void InitLists(){
		// When the stored bundle version is Christmas, the seasonal slot loads the V1 file instead
		// of V2; otherwise the array keeps whatever it last held.
		if (PlayerPrefs.GetString ("HolidayBundleVersionToLoad") == BundleNames.Christmas) 
		{
			paths [paths.Length - 1] = "Data/PastryChef/Catalog/Used/ProductList_Seasonal_V1";
		}
		// The lists are recreated on each call, so calling InitLists again reloads instead of
		// appending.
		cakeData = new List <JsonData> ();
		cupcakeData = new List <JsonData> ();
		allProducts = new List <Product> ();

		for (int i = 0; i < paths.Length; i ++) {
			LoadFromJsonResource (paths [i]);
		}
		InitAllProducts ();
	}


	private bool LoadFromJsonResource(string path)
	{
		TextAsset asset = Resources.Load<TextAsset> (path);

		if (asset == null) {
			Debug.LogError ("Error loading data at: " + path);
			return false;
		}

		return LoadFromJsonTxt (asset.text);
	}

	private bool LoadFromJsonTxt(string txt)
	{
		JsonData pl = JsonMapper.ToObject(txt);

		if (pl == null) {
			Debug.LogError ("Error parsing json file");
			return false;
		}

		// LitJson throws KeyNotFoundException when "ProductList" is absent, and nothing here
		// catches it.
		JsonData dataL = pl["ProductList"];
		dataL.SetJsonType(JsonType.Array);

		for (int j = 0; j < dataL.Count; j++) {
			// Only an exact "cupcake" goes to cupcakeData; "cake1", "cake2", "cake3" and any other
			// type go to cakeData.
			string type = (string) dataL[j]["type"];
			if(type.Equals("cupcake")){
				cupcakeData.Add(dataL[j]);
			}
			else{
				cakeData.Add (dataL [j]);
			}
		}

		return true;
	}

	public Product[] GetCurrentProducts(int cakeIdx, int cupcakeIdx)
	{
		// Slot 0 holds the cake and slot 1 the cupcake; an index at or past the end of its list
		// leaves that slot null.
		Product[] products = new Product[2];
		if (cakeIdx < cakeData.Count) {
			products [0] = ProductLibrary.Instance.LoadProductFromJson (cakeData [cakeIdx]);
		}
		if (cupcakeIdx < cupcakeData.Count) {
			products [1] = ProductLibrary.Instance.LoadProductFromJson (cupcakeData [cupcakeIdx]);
		}
		return products;
	}

	void InitAllProducts()
	{
		// Interleaves by index, cupcake i then cake i, giving [cupcake0, cake0, cupcake1, cake1,
		// ...]. The loop runs to cakeData.Count, so cupcakes past that count are not added.
		for (int i = 0; i < cakeData.Count; i++) 
		{
			if (cupcakeData.Count > i) {
				if(ProductLibrary.Instance.LoadProductFromJson(cupcakeData [i]) != null)
                {
                    allProducts.Add (ProductLibrary.Instance.LoadProductFromJson (cupcakeData [i]));
                }
			}
			
			if (cakeData.Count > i) {
				if(ProductLibrary.Instance.LoadProductFromJson(cakeData [i]) != null)
                {
                    allProducts.Add (ProductLibrary.Instance.LoadProductFromJson (cakeData [i]));

                }
			}
		
		}
	}


	public List <Product> GetAllProducts()
	{
		return allProducts;
	}

	public List <Product> GetProductsVDayFirst()
	{
		List <Product> productsVDayFirst = new List<Product> ();
		// The first VDay_Pack found goes to the front. The loop then adds every other product in
		// order and skips all VDay_Pack entries, so any later duplicates are dropped.
		Product valentineDayPack = allProducts.Find (x => x.DisplayName.Equals ("VDay_Pack"));
		if (valentineDayPack != null) {
			productsVDayFirst.Add (valentineDayPack);
		}
		for (int i = 0; i < allProducts.Count; i++) {
			if (!allProducts [i].DisplayName.Equals ("VDay_Pack")) {
				productsVDayFirst.Add (allProducts [i]);	
			}
		}
		return productsVDayFirst;
	}


}
