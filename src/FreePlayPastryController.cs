/*
 * Supplies the list of free-play orders. It reads a saved JSON product list from persistent
 * storage, or generates and saves a new random one. GetFreePlayList loads ProductList{id}.json
 * through LoadFromJsonPath and LoadFromJsonTxt, which split the entries into the static
 * CupcakeData and CakeData lists, and turns those entries into Product objects. It keeps that list
 * while any tracked order is unfinished. When the file is missing or every tracked order is
 * finished, CreateNewFreePlayList builds NumPerRound random orders, resets the user's finished
 * flags, writes the file and reloads it through GetFreePlayList. RandomCupcake, RandomCake and
 * DetermineKeyIngredients fill in each order's items, display name and required ingredients.
 */
using LitJson;
using System.Collections.Generic;
using System.IO;
using System;
using Scores;

//-----------------------------------------------------------------------------
public class FreePlayPastryController
{
	/// <summary>
	/// Filled by LoadFromJsonTxt and reset at the start of every LoadFromJsonPath call, so a failed
	/// file load leaves both lists empty.
	/// </summary>
	static List<JsonData> CupcakeData;
	static List<JsonData> CakeData;
	public static int NumPerRound = 5;

	/// <summary>
	/// Returns false without logging when the file doesn't exist, and logs and returns false when
	/// reading throws.
	/// </summary>
	static bool LoadFromJsonPath( string path )
	{
		CupcakeData = new List<JsonData>();
		CakeData = new List<JsonData>();

		if ( !File.Exists( path ) )
		{
			return false;
		}

		string jsonStr;
		try
		{
			jsonStr = File.ReadAllText( path );
		}
		catch ( Exception e )
		{
			UnityEngine.Debug.LogError( "Error reading from product file:" + e.Message );
			return false;
		}

		if ( jsonStr == null )
		{
			UnityEngine.Debug.LogError( "Error loading data at: " + path );
			return false;
		}

		return LoadFromJsonTxt( jsonStr );
	}

	/// <summary>
	/// Parses the same way but from a TextAsset under Resources; unlike LoadFromJsonPath, it does
	/// not reset the two lists before parsing.
	/// </summary>
	static bool LoadFromJsonResource( string path )
	{
		UnityEngine.TextAsset jsonTxt = UnityEngine.Resources.Load<UnityEngine.TextAsset>( path );
		if ( jsonTxt == null )
		{
			UnityEngine.Debug.LogError( "Error loading data at: " + path );
			return false;
		}

		return LoadFromJsonTxt( jsonTxt.text );
	}

	static bool LoadFromJsonTxt( string txt )
	{
		
		JsonData json = JsonMapper.ToObject( txt );
		if ( json == null )
		{
			UnityEngine.Debug.LogError( "Error parsing json file" );
			return false;
		}		
		
		// Entries whose type is exactly "cupcake" go to CupcakeData. Every other type, such as the
		// cake1 to cake3 types written by CreateNewFreePlayList, goes to CakeData.
		JsonData jsonProducts = json["ProductList"];
		jsonProducts.SetJsonType(JsonType.Array);
		
		for(int i=0; i<jsonProducts.Count; i++) {
			
			string type = (string)jsonProducts[i]["type"];
			if(type.Equals("cupcake")) {
				CupcakeData.Add( jsonProducts[i] );
			}
			else {
				CakeData.Add( jsonProducts[i] );
			}
		}		

		return true;
	}
	
	public static List<Product> GetFreePlayList( int id )
	{
		string path = UnityEngine.Application.persistentDataPath + "/ProductList" + id + ".json";
		// NumPerRound is only the initial capacity; the list holds as many products as the file
		// contains.
		List<Product> products = new List<Product>( NumPerRound );
		if ( LoadFromJsonPath( path ) )
		{
			
			for(int i = 0; i < CupcakeData.Count; i++)
			{
				Product product = ProductLibrary.Instance.LoadProductFromJson(CupcakeData[i]);
				product.isFreePlay = true; // tag this as a freeplay product
				products.Add( product );
			}
			
			for(int i = 0; i < CakeData.Count; i++)
			{
				Product product = ProductLibrary.Instance.LoadProductFromJson(CakeData[i]);
				product.isFreePlay = true; // tag this as a freeplay product
				products.Add( product );
			}
			
			products.Sort(Product.SortByID);
			
			// check if all freeplay has been done before
			bool isNewFreePlayPage = true;
			// The page counts as finished unless some index below both the product count and the
			// flag count holds false. Example: flags [true, false, true, true, true] keep the
			// current list. All true, or a null flag list, moves to id + 1 and generates a new
			// list.
			if(User.Instance.FinishedFreeplayProducts!=null) {
				for(int i=0;i<products.Count;i++) {
					if(i<User.Instance.FinishedFreeplayProducts.Count && !User.Instance.FinishedFreeplayProducts[i]) {
						isNewFreePlayPage = false;
					}
				}
			}
			if(!isNewFreePlayPage) return products;
			else {
				// generate a new freeplay
				id = id+1;
			}
		}
		// Reached with the original id when the file was missing, or with id + 1 when the loaded
		// page was finished.
		return CreateNewFreePlayList(id);
	}
	
	static List<Product> CreateNewFreePlayList( int id )
	{
		// Copies the static count into a local, so the static value is read once per generation.
		int NumPerRound = FreePlayPastryController.NumPerRound;
		var json = new JsonData();
		var jsonProducts = new JsonData();
		jsonProducts.SetJsonType(JsonType.Array);
		int numCake = 0;
		int numCupcake = 0;
		int productCount = 0;
		List<bool> finishedFreeplayProducts = new List<bool>();
		for(int i=0; i<NumPerRound; i++) {
			finishedFreeplayProducts.Add(false);
			var product = new JsonData();
			product["id"] = productCount;
			productCount++;
			
			var jitems = new JsonData();
			jitems.SetJsonType(JsonType.Array);

			// Range with int arguments excludes the upper bound, so productType is 0 to 3.
			int typeMax = 4; // 0=cupcake, 1=1 tier, 2=2 tier, 3=3 tier
			int productType = UnityEngine.Random.Range(0,typeMax);
			// bias the choices for balanced number of cupcakes and cakes
			if(productType==0 && numCupcake>=NumPerRound/2) { 
				productType = UnityEngine.Random.Range(1,typeMax);
			}
			if(productType!=0 && numCake>=NumPerRound/2) { 
				productType = 0;
			}
			string name = string.Empty;
			switch(productType) {
			case 0: //cupcake
				name = RandomCupcake(jitems);
				product["type"] = "cupcake";
				numCupcake++;
				break;
			case 1:	
				name = RandomCake(jitems);
				product["type"] = "cake1";
				numCake++;
				break;
			case 2:
				name = RandomCake(jitems);
				product["type"] = "cake2";
				numCake++;
				break;
			case 3:
				name = RandomCake(jitems);
				product["type"] = "cake3";
				numCake++;
				break;
			default:
				name = RandomCupcake(jitems);
				product["type"] = "cupcake";
				numCupcake++;
				break;
			}
			product["items"] = jitems;

			var jaccessories = new JsonData();
			jaccessories.SetJsonType(JsonType.Array);

			try {
				// Cupcakes take up to one accessory per position. Cakes get accessories only when
				// four items were added, using index 3, which is the pan id that RandomCake adds
				// last. A null pick for a position is skipped.
				if(productType==0) { // cupcake
					AccessoryGroupItem bot = AccessoryGroupCatalog.Instance.RandomCupcakeAccForPosition("bot");
					AccessoryGroupItem mid = AccessoryGroupCatalog.Instance.RandomCupcakeAccForPosition("mid");
					AccessoryGroupItem top = AccessoryGroupCatalog.Instance.RandomCupcakeAccForPosition("top");
					if(bot != null) 
						jaccessories.Add(bot.FileName);
					if(mid != null) 
						jaccessories.Add(mid.FileName);
					if(top != null) 
						jaccessories.Add(top.FileName);
				}
				else { 
					if(jitems.Count>=4) {
						string cakeShape = (string)jitems[3]; // 4th element is the cake shape (pan)
						AccessoryGroupItem bot = AccessoryGroupCatalog.Instance.RandomCakeAccForPositionAndShape("bot", cakeShape);
						AccessoryGroupItem mid = AccessoryGroupCatalog.Instance.RandomCakeAccForPositionAndShape("mid", cakeShape);
						AccessoryGroupItem top = AccessoryGroupCatalog.Instance.RandomCakeAccForPositionAndShape("top", cakeShape);
						if(bot != null) 
							jaccessories.Add(bot.FileName);
						if(mid != null) 
							jaccessories.Add(mid.FileName);
						if(top != null) 
							jaccessories.Add(top.FileName);
					}
				}
			}
			catch {
				// Any exception while picking accessories is logged, and the order keeps whatever
				// accessories were added before it.
				UnityEngine.Debug.LogError("Exception while creating decoration");
			}

			product["accesories"] = jaccessories; 
			product["displayName"] = name;
			
			// Range(0,100) gives 0 to 99, so the values 0 to 50 (51 of 100) pick a male name.
			int maleVsFemale = UnityEngine.Random.Range(0,100);
			if(maleVsFemale <= 50)
				product["customer"] = CustomerNames.GetRandomMaleName();
			else 
				product["customer"] = CustomerNames.GetRandomFemaleName();
			
			// add two required ingredients
			JsonData jrequired = new JsonData();
			jrequired.SetJsonType(JsonType.Array);
			// jitems needs at least four entries, since DetermineKeyIngredients reads up to index
			// 3.
			DetermineKeyIngredients(jrequired, jitems);
			product["required"] = jrequired;
			
			jsonProducts.Add(product);
		}
		
		json["ProductList"] = jsonProducts;
		
		// save as new file
		User.Instance.CurrProductListId = id;
		// Each new order starts unfinished, with one false flag per order, and the user record is
		// saved before the file is written.
		User.Instance.FinishedFreeplayProducts = finishedFreeplayProducts;
		User.Instance.SaveUserData();
		
		string fileName = "ProductList"+id+".json";
		
		SaveJsonData(fileName, json);
		
		// The flags were just set to false, so the reload finds an unfinished order and returns
		// the saved list instead of generating again.
		return GetFreePlayList(id);
	}

	static void SaveJsonData(string fileName, JsonData json)
	{
		// Writes straight into persistentDataPath and replaces any existing file with that name.
		File.WriteAllText (UnityEngine.Application.persistentDataPath + "/" + fileName, json.ToJson ());
	}

	/// <summary>
	/// Adds item ids in the order flavor, frosting, dip, liner, skipping any null pick. The name is
	/// the flavor's display name without "Base", then the frosting's display name without
	/// "Frosting", then " Cupcake". When the two trimmed names are equal, the dip's display name
	/// takes the frosting's place.
	/// </summary>
	static string RandomCupcake( JsonData jitems )
	{
		
		Ingredient flavor = IngredientCatalog.Instance.GetRandomIngredientForCategory(IngredientCatalog.IngredientType.FLAVOR, false);
		Ingredient frosting = IngredientCatalog.Instance.GetRandomIngredientForCategory(IngredientCatalog.IngredientType.FROSTING, false);
		Ingredient dip = IngredientCatalog.Instance.GetRandomIngredientForCategory(IngredientCatalog.IngredientType.DIP, false);
		Ingredient liner = IngredientCatalog.Instance.GetRandomIngredientForCategory(IngredientCatalog.IngredientType.LINER, false);
		if(flavor!=null) jitems.Add(flavor.Id);
		if(frosting!=null) jitems.Add(frosting.Id);
		if(dip!=null) jitems.Add(dip.Id);
		if(liner!=null) jitems.Add(liner.Id);
		
		// create name
		string flavorName = flavor.DisplayName;
		int i = flavorName.IndexOf("Base");
		if(i>=0) flavorName=flavorName.Remove(i,4);
		
		string frostingName = frosting.DisplayName;
		i = frostingName.IndexOf("Frosting");
		if(i>=0) frostingName=frostingName.Remove(i,8);
		
		string name = flavorName+" ";
		
		if(flavorName==frostingName)
			name += dip.DisplayName;
		else 
			name += frostingName;
		
		name += " Cupcake";
		return name;
	}
	
	/// <summary>
	/// Item order is flavor, fondant, frosting, pan. Naming follows RandomCupcake, except that when
	/// the flavor and frosting names are equal, the pan's display name without "Pan" is used, and
	/// the suffix is " Cake".
	/// </summary>
	static string RandomCake( JsonData jitems )
	{
		Ingredient flavor = IngredientCatalog.Instance.GetRandomIngredientForCategory(IngredientCatalog.IngredientType.FLAVOR, true);
		Ingredient frosting = IngredientCatalog.Instance.GetRandomIngredientForCategory(IngredientCatalog.IngredientType.FROSTING, true);
		Ingredient pan = IngredientCatalog.Instance.GetRandomIngredientForCategory(IngredientCatalog.IngredientType.PAN, true);
		// The fondant is chosen after the pan and is passed its shape ("CakePan_Round" gives
		// "Round", which fondants name as their subType), so it must come after the pan pick.
		Ingredient fondant = IngredientCatalog.Instance.GetRandomIngredientForCategory(IngredientCatalog.IngredientType.FONDANT, true, pan.Id.Replace("CakePan_", ""));
		if(flavor!=null) jitems.Add(flavor.Id);
		if(fondant!=null) jitems.Add(fondant.Id);
		if(frosting!=null) jitems.Add(frosting.Id);
		if(pan!=null) jitems.Add(pan.Id);
		
		// create name
		string flavorName = flavor.DisplayName;
		int i = flavorName.IndexOf("Base");
		if(i>=0) flavorName=flavorName.Remove(i,4);
		
		string frostingName = frosting.DisplayName;
		i = frostingName.IndexOf("Frosting");
		if(i>=0) frostingName=frostingName.Remove(i,8);
		
		string name = flavorName+" ";
		
		if(flavorName==frostingName) {
			 i = pan.DisplayName.IndexOf("Pan");
			string panName = pan.DisplayName;
			if(i>=0) panName=panName.Remove(i,3);
			name += panName;
		}
		else 
			name += frostingName;
		
		name += " Cake";
		return name;
	}
	
	/// <summary>
	/// The first required item is always jitems[0], the flavor. A second roll of 0 to 99 then picks
	/// index 2 for 0 to 25 (26 values), index 1 for 26 to 49 (24 values) and index 3 for 50 to 99
	/// (50 values). Index 3 is the liner for cupcakes and the pan for cakes.
	/// </summary>
	static void DetermineKeyIngredients(JsonData jrequired, JsonData jitems )
	{
		int random = UnityEngine.Random.Range(0,100);
		jrequired.Add(jitems[0]);
		random = UnityEngine.Random.Range(0,100);
		if(random>25 && random<50) {
			jrequired.Add(jitems[1]);
		}
		else if(random>=50){ 
			jrequired.Add(jitems[3]);
		}
		else {
			jrequired.Add(jitems[2]);
		}
	}
}
