/*
 * Holds the current list of Product objects and builds them from JSON product entries, resolving
 * ingredient and accessory ids through their catalogs. One persistent instance is kept across
 * scenes. Lists come from career progress, tutorial or bundle resources, or files. Each loader
 * appends to currProducts and sends every entry through LoadProductFromJson, which adds base dry
 * and wet items whose quantities depend on the product type and the bTutorialList flag. A random
 * product list can also be generated and written to persistent storage in the same JSON shape the
 * loaders read.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System.Collections.Generic;
using I2.Loc;
public class ProductLibrary : MonoBehaviour {

	
	#region Single instance
	private static ProductLibrary instance;
	
	/// <summary>
	/// Reuses a component already in the scene, otherwise creates a new GameObject carrying one; in
	/// both cases the object survives scene loads.
	/// </summary>
	public static ProductLibrary Instance {
		get{
			if(instance == null) {
				instance = (ProductLibrary) FindObjectOfType(typeof(ProductLibrary));
				if(instance == null)
					instance = new GameObject("ProductLibrary").AddComponent<ProductLibrary>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
	#endregion


	public int cakeType;
	/// <summary>
	/// Products read by GetProduct and ProductCount. Loaders append to it, and only
	/// CreateCareerProductList clears it.
	/// </summary>
	private List <Product> currProducts = new List<Product> ();


	public int ProductCount {
		get{ return currProducts.Count;}
	}

	void Awake () {
	
		// The first instance to wake becomes the singleton, and any later one destroys its whole
		// GameObject.
		if(instance == null)
		{
			// Set global instance
			instance = this;
			DontDestroyOnLoad(this);
		}
		else if(this != instance)
		{
			Destroy(this.gameObject);
		}
	}

	public void CreateCareerProductList ()
	{
		// Clears earlier products and the tutorial flag so base items use the career quantities.
		currProducts.Clear ();
		bTutorialList = false;
		PastryProgressionController ppc = new PastryProgressionController ();
		ppc.InitLists ();
				Product cupcake;
		// Progression scores index the catalog lists but are capped at 3. A cupcake score of 5
		// loads cupcakeData[3] while Score below is still set to 5, so each list needs at least
		// four entries.
		if (User.Instance.ProgressionScore [0] >= 3)
			cupcake = LoadProductFromJson (PastryProgressionController.Instance.cupcakeData [3]);
		else
			cupcake = LoadProductFromJson (PastryProgressionController.Instance.cupcakeData [User.Instance.ProgressionScore[0]]);
		Product cake;
		if (User.Instance.ProgressionScore [1] >= 3)
			cake = LoadProductFromJson (PastryProgressionController.Instance.cakeData [3]); 
		else
			cake = LoadProductFromJson (PastryProgressionController.Instance.cakeData [User.Instance.ProgressionScore[1]]);
		cupcake.Score = User.Instance.ProgressionScore [0];
		cake.Score = User.Instance.ProgressionScore [1];
		// The cupcake is added first, so GetProduct(0) returns the cupcake and GetProduct(1) the
		// cake.
		currProducts.Add (cupcake);
		currProducts.Add (cake);
	}

	public Product GetProduct(int index)
	{
		// Out-of-range indices, including negatives, return null instead of throwing.
		if (index < 0 || index >= currProducts.Count)
			return null;
		return currProducts [index];
	}

	private bool LoadFromJsonPath(string path)
	{
		// A missing file returns false without logging; read errors are logged and also return
		// false.
		if(!File.Exists(path))
			return false;
		string txt=null;
		try{
			txt = File.ReadAllText(path);
		} catch(System.Exception e) {
			Debug.LogError("Error reading from product file:"+e.Message);
			return false;
		}
		
		if (txt == null) {
			Debug.LogError("Error loading data at: "+ path);
			return false;
		}
		
		return LoadFromJsonTxt(txt);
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

		JsonData dataL = pl["ProductList"];
		dataL.SetJsonType(JsonType.Array);

		// Every entry is appended to currProducts and nothing is cleared, so repeated loads
		// accumulate.
		for (int j = 0; j < dataL.Count; j++) {
			Product p = LoadProductFromJson (dataL [j]);
			currProducts.Add (p);
		}

		return true;
	}





	public Product LoadProductFromJson(JsonData data)
	{
		Product p = new Product ();		
		// id, type, displayName and customer are read outside any try block, so a missing key
		// throws out of this method.
		p.Id = (int) data["id"];
		p.Type = (string) data["type"];
		p.DisplayName = (string) data["displayName"];
		p.Customer = (string) data["customer"];

		// Items are matched to categories by position: cupcake item j uses cuCats[j], and any
		// other type uses ceCats[j]. The JSON items array therefore holds at most four ids, in
		// this category order.
		string[] ceCats = {"cake_flavors", "cake_fondants", "cake_frostings","cake_pans"};
		string[] cuCats ={ "flavors", "frostings", "dips", "liners"};
		string[] cats = (p.Type=="cupcake") ? cuCats : ceCats;
		// Each optional section is wrapped so that a missing key (KeyNotFoundException) skips only
		// that section; other exceptions still propagate.
		try{
			JsonData ji = data["items"];
			ji.SetJsonType(JsonType.Array);
			for (int j = 0; j < ji.Count; j++) {


				string pid = (string) ji[j];
				Ingredient ingredient = IngredientCatalog.Instance.GetItem(cats[j], pid, string.Empty);
				// Ids the catalog cannot resolve are skipped, so ItemsList can be shorter than
				// items, with later entries at lower positions.
				if (ingredient != null) {
					ingredient.Category = cats [j];
					p.AddItem(ingredient);
				}

			}
		} catch (System.Collections.Generic.KeyNotFoundException){}


		try{
			JsonData ji = data["required"];
			ji.SetJsonType(JsonType.Array);
			for (int j = 0; j < ji.Count; j++) {
				p.Required.Add((string) ji[j]);
			}
		} catch (System.Collections.Generic.KeyNotFoundException){}

		try{
			JsonData ja = data["accesories"];
			ja.SetJsonType(JsonType.Array);
			for (int j = 0; j < ja.Count; j++) {

				string pid = (string) ja[j];

				AccessoryGroupItem accessory;

				// Cupcake and cake accessories are looked up in separate catalog collections, and
				// ids that are not found are skipped.
				if(p.Type == "cupcake")
					accessory = AccessoryGroupCatalog.Instance.FindCupcake(pid); 
				else
					accessory = AccessoryGroupCatalog.Instance.FindCake (pid);
				if (accessory != null)
				{
					p.AddAccesory(accessory);
				}
			}
		} catch( System.Collections.Generic.KeyNotFoundException){}

		// we set the dry and wet items, hackersh always
		LoadBaseItems (p);

		return p;
	}



	/// <summary>
	/// Generates size random products as JSON, balancing cupcakes against cakes, and saves them
	/// under name in persistent storage.
	/// </summary>
	private void CreateRandomProductList(string name, int size)
	{
		JsonData rootData = new JsonData();
		JsonData productL = new JsonData();
		productL.SetJsonType (JsonType.Array);
		int nCakes = 0;
		int nCupCakes = 0;
		// Ids continue from the list id: CurrProductListId 2 gives 9, 10, 11, and so on.
		int id = (User.Instance.CurrProductListId * 4)+1;
		for (int j = 0; j < size; j ++) {
			JsonData p = new JsonData();
			p["id"] = id;
			id++;
			JsonData items = new JsonData ();
			items.SetJsonType (JsonType.Array);
			// max is the exclusive upper bound of the roll. The value 2 allows cupcake or cake1,
			// the PASTRY title and above add cake2, and PRO and above add cake3.
			int max = 2;
			if (User.Instance.Title >= PastryTitle.PRO) 
			{
				max = 4;
			}
			else if(User.Instance.Title >= PastryTitle.PASTRY)
			{
				max = 3;
			}
			int r = UnityEngine.Random.Range (0, max);
			// If cupcakes have reached size/2, a cupcake roll is rerolled to a cake type; if cakes
			// have reached size/2, any cake roll becomes a cupcake. With size 4, every product
			// after the second cake is a cupcake.
			if(r == 0 && nCupCakes >= size/2)
			{
				r = UnityEngine.Random.Range(1, max);
			}
			if(r!=0 && nCakes >= size/2)
			{
				r = 0;
			}
			string name1 = "";
			switch(r)
			{
				case 0: name1 = RandomCupcake (items); 
						p["type"] = "cupcake";
						nCupCakes ++;
						break;
				case 1: name1 = RandomCake(items);
						p["type"] = "cake1";
						nCakes ++;
						break;
				case 2: name1 = RandomCake(items);
						p["type"] = "cake2";
						nCakes ++;
						break;
				case 3: name1 = RandomCake(items);
						p["type"] = "cake3";
						nCakes ++;
						break;
				default: name1 = RandomCupcake (items);
						p["type"] = "cupcake";
						nCupCakes ++;
						break;
			}

			p["items"] = items;
			JsonData acc = new JsonData ();

			acc.SetJsonType (JsonType.Array);
			// decorations
			try{
				// Picks one random decoration per position in bot, mid, top order. ProductView
				// pairs the k-th accessory with that same position order, and a null pick is left
				// out.
				if(r == 0)
				{
					AccessoryGroupItem bot = AccessoryGroupCatalog.Instance.RandomCupcakeAccForPosition("bot");
					AccessoryGroupItem mid = AccessoryGroupCatalog.Instance.RandomCupcakeAccForPosition("mid");
					AccessoryGroupItem top = AccessoryGroupCatalog.Instance.RandomCupcakeAccForPosition("top");
					if(bot != null)
						acc.Add(bot.FileName);
					if(mid != null)
						acc.Add(mid.FileName);
					if(top != null)
						acc.Add(top.FileName);
				}else {
				
					// Cake decorations depend on the pan shape, which RandomCake pushes fourth;
					// with fewer than four items no decorations are added.
					if(items.Count >= 4)
					{
						string basename = (string) items[3];
						AccessoryGroupItem bot = AccessoryGroupCatalog.Instance.RandomCakeAccForPositionAndShape("bot", basename);
						AccessoryGroupItem mid = AccessoryGroupCatalog.Instance.RandomCakeAccForPositionAndShape("mid", basename);
						AccessoryGroupItem top = AccessoryGroupCatalog.Instance.RandomCakeAccForPositionAndShape("top", basename);
						if(bot != null)
							acc.Add(bot.FileName);
						if(mid != null)
							acc.Add(mid.FileName);
						if(top != null)
							acc.Add(top.FileName);
					}
				}
			}catch{
				Debug.LogError("Exception while creating decoration");
			}


			p ["accesories"] = acc;
			p["displayName"] = name1;
			productL.Add (p);
		}
		
		rootData ["ProductList"] = productL;
		
		SaveJsonData (name, rootData);
	}

	private void SaveJsonData(string fileName, JsonData json)
	{
		// Overwrites any existing file of the same name under persistentDataPath.
		File.WriteAllText(Application.persistentDataPath+"/"+fileName, json.ToJson());
	}

	private string RandomCupcake(JsonData jitems)
	{
		ProductItem flavor = ItemCatalog.Instance.GetRandomItemForCategory ("flavors");
		ProductItem frosting = ItemCatalog.Instance.GetRandomItemForCategory ("frostings");
		ProductItem dip = ItemCatalog.Instance.GetRandomItemForCategory ("dips");
		ProductItem liner = ItemCatalog.Instance.GetRandomItemForCategory ("liners");
		// Ids are pushed in cuCats order (flavor, frosting, dip, liner) so LoadProductFromJson
		// maps each one to the right category; a null pick is left out and shifts later ids.
		if (flavor != null) jitems.Add (flavor.Id);
		if (frosting != null) jitems.Add (frosting.Id);
		if (dip != null) jitems.Add (dip.Id);
		if (liner != null) jitems.Add (liner.Id);

		// The name strips "Base" and "Frosting" but keeps the space before them, so "Chocolate
		// Base" and "Chocolate Frosting" both become "Chocolate ". When the two match like this,
		// the dip name replaces the frosting.
		string basename = flavor.DisplayName;
		int k = basename.IndexOf ("Base");
		if (k >= 0) {basename = basename.Remove(k, 4);}

		string frostname = frosting.DisplayName;
		k = frostname.IndexOf ("Frosting");
		if (k >= 0) {frostname = frostname.Remove(k, 8);}
		
		string name = basename;
		name += " ";
		if(basename == frostname)
			name += dip.DisplayName;
		else
			name += frostname;
		name += " Cupcake";
		return name;
	}

	private string RandomCake(JsonData jitems)
	{
		ProductItem flavor = ItemCatalog.Instance.GetRandomItemForCategory ("cake_flavors");
		ProductItem frosting = ItemCatalog.Instance.GetRandomItemForCategory ("cake_frostings");
		ProductItem fondant = ItemCatalog.Instance.GetRandomItemForCategory ("cake_fondants");
		ProductItem pan = ItemCatalog.Instance.GetRandomItemForCategory ("cake_pans");
		// The push order must match ceCats: flavor, fondant, frosting, pan.
		if (flavor != null) jitems.Add (flavor.Id);
		if (fondant != null) jitems.Add (fondant.Id);
		if (frosting != null) jitems.Add (frosting.Id);
		if (pan != null) jitems.Add (pan.Id);

		string basename = flavor.DisplayName;
		int k = basename.IndexOf ("Base");
		if (k >= 0) {basename = basename.Remove(k, 4);}

		string frostname = frosting.DisplayName;
		k = frostname.IndexOf ("Frosting");
		if (k >= 0) {frostname = frostname.Remove(k, 8);}

		string name = basename;
		name += " ";
		// When flavor and frosting reduce to the same text, the pan name without "Pan" is used
		// instead.
		if (basename == frostname) {
			k = pan.DisplayName.IndexOf ("Pan");
			string panname = pan.DisplayName;
			if (k >= 0) {
				panname = panname.Remove (k, 3);
			}
			name += panname;
		}
		else
			name += frostname;
		name += " Cake";
		return name;
	}


	// Tutorial list
	private bool bTutorialList;
	/// <summary>
	/// Loads the tutorial list with bTutorialList set, so LoadBaseItems gives these products the
	/// tutorial base items. The flag is cleared right afterward so other loads use career
	/// quantities.
	/// </summary>
	private void LoadTutorialProducts()
	{
		string path = "Data/PastryChef/Catalog/ProductListTutorial";
		bTutorialList = true;
		LoadFromJsonResource (path);
		bTutorialList = false;

		// Positions count from the start of currProducts, which is not cleared here. Position 1 (a
		// cupcake) and position 2 (a cake1) are the playable tutorial products: when completed
		// they show the unlock text and the score from GetProductScore(1) or (2), otherwise they
		// show their prompt. Every other product is marked completed, with an unlock text chosen
		// by type.
		for (int j = 0; j < currProducts.Count; j ++) {
			if (currProducts [j].Type == "cupcake" && j == 1) {
				if(User.Instance.IsTutorialCompleted ("cupcake"))
				{
					currProducts [j].Completed = true;
					currProducts [j].DisplayMsg = ScriptLocalization.Get ("LOC_KEY_ProductList_TutorialUnlock");
					currProducts [j].Score = User.Instance.GetProductScore (1);
				}
				else
				{
					currProducts [j].DisplayMsg = ScriptLocalization.Get ("LOC_KEY_ProductList_TutorialProductListCupcake");
				}
			}
			else if (currProducts [j].Type == "cake1" && j == 2) {
				if(User.Instance.IsTutorialCompleted ("cake"))
				{
					currProducts [j].Completed = true;
					currProducts [j].DisplayMsg = ScriptLocalization.Get ("LOC_KEY_ProductList_TutorialUnlock");
					currProducts [j].Score = User.Instance.GetProductScore (2);
				}
				else
				{
					currProducts [j].DisplayMsg = ScriptLocalization.Get ("LOC_KEY_ProductList_TutorialProductListCake");
				}
			}
			else
			{
				if(currProducts [j].Type == "cupcake")
				{
					currProducts [j].DisplayMsg = ScriptLocalization.Get ("LOC_KEY_ProductList_TutorialUnlockCupcake");
				}
				else if(currProducts [j].Type == "cake1")
				{
					currProducts [j].DisplayMsg = ScriptLocalization.Get ("LOC_KEY_ProductList_TutorialUnlockCake");
				}
				else
				{
					currProducts [j].DisplayMsg = ScriptLocalization.Get ("LOC_KEY_ProductList_TutorialUnlock");
				}
				currProducts [j].Completed = true;
			}
		}
	}

	private void LoadProductsDependingOnIap(string bundle)
	{
		string path = string.Empty;
		// Only these four bundle names load a list; any other name returns without touching
		// currProducts.
		if (bundle == "Fantastic_Fruit_Pack") {
			path = "Data/PastryChef/Catalog/ProductList_Fantastic_Fruit";
		}
		else if(bundle == "Fancy_Flower_Pack")
		{
			path = "Data/PastryChef/Catalog/ProductList_Fancy_Flower";
		}
		else if(bundle == "Chocolate_Wonder_Pack")
		{
			path = "Data/PastryChef/Catalog/ProductList_Chocolate_Wonder";
		}
		else if(bundle == "Totally_Diva_Pack"){
			path = "Data/PastryChef/Catalog/ProductList_Totally_Diva";
		}
		else{
			return;
		}
		LoadFromJsonResource (path);
		// Rewrites the message of every product in currProducts, including products loaded before
		// this call.
		for (int j = 0; j < currProducts.Count; j ++) {
			if(currProducts [j].Type == "cupcake"){
				currProducts [j].DisplayMsg = LocalizationController.Instance().LocalizedString ("LOC_KEY_ProductList_TutorialProductListCupcake");
			} else {
				currProducts [j].DisplayMsg = LocalizationController.Instance().LocalizedString ("LOC_KEY_ProductList_TutorialProductListCake");
			}
		}
	}

	private void LoadBaseItems(Product p)
	{
		// Tutorial products get one of each base item, whatever their type.
		if(bTutorialList)
		{
			if (p.Type == "cupcake") {
				p.AddDryBaseItem("flour");
				p.AddDryBaseItem("baking_powder");
				p.AddDryBaseItem("salt");
				p.AddDryBaseItem("sugar");
				p.AddWetBaseItem("butter");
				p.AddWetBaseItem("vanilla");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("milk");
			}else {
				p.AddDryBaseItem("flour");
				p.AddDryBaseItem("baking_powder");
				p.AddDryBaseItem("salt");
				p.AddDryBaseItem("sugar");
				p.AddWetBaseItem("butter");
				p.AddWetBaseItem("vanilla");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("milk");
			}
		}
		else
		{
			// Career quantities by type: cupcake and cake2 get 6 dry and 8 wet entries, cake1 gets
			// 4 dry and 5 wet, and cake3 gets 9 dry and 11 wet. Any other type gets none.
			if (p.Type == "cupcake") {
				p.AddDryBaseItem("flour");
				p.AddDryBaseItem("flour");
				p.AddDryBaseItem("baking_powder");
				p.AddDryBaseItem("salt");
				p.AddDryBaseItem("sugar");
				p.AddDryBaseItem("sugar");
				p.AddWetBaseItem("butter");
				p.AddWetBaseItem("butter");
				p.AddWetBaseItem("vanilla");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("egg");	
				p.AddWetBaseItem("milk");
			}else if(p.Type == "cake1") {
				p.AddDryBaseItem("flour");
				p.AddDryBaseItem("baking_powder");
				p.AddDryBaseItem("salt");
				p.AddDryBaseItem("sugar");
				p.AddWetBaseItem("butter");
				p.AddWetBaseItem("vanilla");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("milk");
			}else if(p.Type=="cake2"){
				p.AddDryBaseItem("flour");
				p.AddDryBaseItem("flour");
				p.AddDryBaseItem("baking_powder");
				p.AddDryBaseItem("salt");
				p.AddDryBaseItem("sugar");
				p.AddDryBaseItem("sugar");
				p.AddWetBaseItem("butter");
				p.AddWetBaseItem("butter");
				p.AddWetBaseItem("vanilla");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("milk");
			}else if(p.Type=="cake3"){
				p.AddDryBaseItem("flour");
				p.AddDryBaseItem("flour");
				p.AddDryBaseItem("flour");
				p.AddDryBaseItem("baking_powder");
				p.AddDryBaseItem("baking_powder");
				p.AddDryBaseItem("salt");
				p.AddDryBaseItem("sugar");
				p.AddDryBaseItem("sugar");
				p.AddDryBaseItem("sugar");
				p.AddWetBaseItem("butter");
				p.AddWetBaseItem("butter");
				p.AddWetBaseItem("butter");
				p.AddWetBaseItem("vanilla");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("egg");
				p.AddWetBaseItem("milk");

			}
		}
	}
}
