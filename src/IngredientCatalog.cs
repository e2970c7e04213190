using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// IngredientCatalog is the Multi-Singleton that houses all of the possible options for every ingredient that be added to 
/// cupcakes, cakes, as well as levels.  It reads from a master JSON list and compares toppings by their type adding them
/// to the list of toppings that can be found through a .Find prediction 
/// </summary>
public class IngredientCatalog : MonoBehaviour
{
	#region Enums
	public enum IngredientType
	{
		DRY,
		WET,
		PAN,
		LINER,
		FLAVOR,
		FONDANT,
		FROSTING,
		DIP,
		DECORATION,
		SEASON,
		MAX
	}
	#endregion
	#region Singleton
	/// <summary>
	/// The single instance of the Ingredient Catalog.  This is a special boy.  if you dont destroy this guy correctly
	/// he is going to become a ghost and be SUPER ANNOYING.
	/// </summary>
	private static IngredientCatalog instance;

	/// <summary>
	/// THE ONE AND ONLY!  Singleton to end all singletons.
	/// </summary>
	/// <value>The instance.</value>
	public static IngredientCatalog Instance
	{
		get
		{
			// When nothing has been assigned yet, an object already in the scene is reused before
			// a new one is made.
			if (instance == null)
			{
				instance = FindObjectOfType<IngredientCatalog>();

				if (instance == null)
				{
					// AddComponent runs Awake at once, and Awake fills the dictionary because
					// instance is still null at that point.
					instance = new GameObject("IngredientCatalog").AddComponent<IngredientCatalog>();
				    DontDestroyOnLoad(instance.gameObject);
				}
			}

			return instance;
		}
	}

	/// <summary>
	/// Ensures that this is only instantiated once, destroying any duplicate.
	/// </summary>
	void Awake()
	{
		if (instance == null || instance == this)
		{
			instance = this;
            // Persists the whole object across scene loads so the catalog is loaded only once.
            DontDestroyOnLoad(this);
			CreateIngredientDictionary();
        }
		else if (this != instance)
		{   
			// A second catalog is removed, so the dictionary is only ever built by the first one.
			Destroy(gameObject);
		}
	}
	#endregion

	private Dictionary<IngredientType, List<Ingredient>> masterIngredientDictionary;

    //////////////////////////////////////////////

    /// <summary>
    /// Repopulate all of the Ingredient Lists from the catalog data.
    /// Seasonal items are loaded separately because of their time sensitive nature.
    /// </summary>
    private void CreateIngredientDictionary()
	{
		masterIngredientDictionary = new Dictionary<IngredientType, List<Ingredient>>();
		
		LitJson.JsonData data;
		string path;

		path = "Data/PastryChef/Catalog/Used/PastryChef_Flavors";
		data = LoadIngredientData(path);
		// Each section's key must match the JSON; a missing key is only logged and that category
		// is left out.
		CreateFromJson(data, IngredientType.FLAVOR, "flavors");
		
		path = "Data/PastryChef/Catalog/Used/PastryChef_CakeFondants";
		data = LoadIngredientData(path);
		CreateFromJson(data, IngredientType.FONDANT, "Pastry_Fondants");
		
		path = "Data/PastryChef/Catalog/Used/PastryChef_Cake_Pans";
		data = LoadIngredientData(path);
		CreateFromJson(data, IngredientType.PAN, "pan");

		path = "Data/PastryChef/Catalog/Used/PastryChef_Cupcake_Liners";
		data = LoadIngredientData(path);
		CreateFromJson(data, IngredientType.LINER, "liners");

		path = "Data/PastryChef/Catalog/Used/PastryChef_Decorations";
		data = LoadIngredientData(path);
		CreateFromJson(data, IngredientType.DECORATION, "Pastry_Decorations");

		path = "Data/PastryChef/Catalog/Used/PastryChef_Frostings";
		data = LoadIngredientData(path);
		CreateFromJson(data, IngredientType.FROSTING, "frosting");

		path = "Data/PastryChef/Catalog/Used/PastryChef_Cupcake_Dips";
		data = LoadIngredientData(path);
		CreateFromJson(data, IngredientType.DIP, "dips");

		// Seasonal items come last, so they are appended to the lists these earlier loads created.
		LoadSeasonals();
	}

	/// <summary>
	/// Loads the seasonals.
	/// </summary>
	private void LoadSeasonals()
	{
		try
		{
			string path;
			// Only a saved Christmas bundle picks V1; anything else, including an unset pref,
			// loads V2.
			if( PlayerPrefs.GetString("HolidayBundleVersionToLoad") == BundleNames.Christmas)
			{
				path = "Data/PastryChef/Catalog/Used/PastryChef_Seasonal_V1";
			}
			else
			{
				path = "Data/PastryChef/Catalog/Used/PastryChef_Seasonal_V2";
			}
			
			LitJson.JsonData data = LoadIngredientData(path);

			// One file holds three sections, each appended to an existing category.
			CreateFromJson(data, IngredientType.FROSTING, "Pastry_Season_Frostings");
			CreateFromJson(data, IngredientType.FONDANT, "Pastry_Season_Fondants");
			CreateFromJson(data, IngredientType.DECORATION, "Pastry_Season_Decorations");
		}
		catch
		{
			// The catch stops a broken seasonal file from breaking the base catalog.
			Debug.Log("INGREDIENTCATALOG: Failed to load season deco. Wrong path or not currently disable.");
		}
	}

	/// <summary>
	/// Disables the IAP based on the newest updates from the remote settings.
	/// </summary>
	/// <returns><c>true</c>, if IAP ingredient was disabled, <c>false</c> otherwise.</returns>
	/// <param name="ingredient">Ingredient.</param>
	private bool DisableIAPIngredient(Ingredient ingredient)
	{
		// Returns true only for an ingredient whose pack is disabled and that the player does not
		// own.
		List<string> disabledIAPS = new List<string>(BundleNames.DisabledIAPs);
		List<string> players_iaps = User.Instance.IapItems;

		for(int i = 0; i < disabledIAPS.Count; i++)
		{
			string iap = disabledIAPS[i];
			if(ingredient.Iap == iap && (players_iaps.Contains( iap ) == false))
			{
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// Json Data that represents the different stages of the ingredient.
	/// 1.   Creates a list of ingredients.
	/// 2.   Adds them to the master IngredientCatalog
	/// Since the data ingredients break down into categories, it is perfect to compartamalize the specific interior
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="type">Type.</param>
	/// <param name="sectionTitle">Section title.</param>
	private void CreateFromJson(LitJson.JsonData data, IngredientType type, string sectionTitle = "")
	{
		try
		{	
			List<Ingredient> newIngredientData = new List<Ingredient>();
			Ingredient ingredient;

			// With null data, which comes back when the load failed, this throws a
			// NullReferenceException that the KeyNotFoundException catch does not take.
			LitJson.JsonData json =  data[sectionTitle];
			(json).SetJsonType(LitJson.JsonType.Array);

			// Existing categories are appended to, which is how the seasonal sections merge into
			// the base lists.
			if(masterIngredientDictionary.ContainsKey(type))
			{
				for(int i = 0; i < json.Count; i++)
				{
					ingredient = new Ingredient(json[i]);
					ingredient.GeneralType = type;

					// The catalog type must be set before this, because the check depends on it.
					ingredient.DoubleCheckIap();

					masterIngredientDictionary[type].Add(ingredient);
				}
			}
			else
			{
				for(int i = 0; i < json.Count; i++)
				{
					ingredient = new Ingredient(json[i]);
					ingredient.GeneralType = type;

					ingredient.DoubleCheckIap();

					newIngredientData.Add(ingredient);
				}

				// Empty sections never create a key, so callers have to handle a missing type.
				if(newIngredientData.Count > 0)
				{
					masterIngredientDictionary.Add(type, newIngredientData);
				}
			}
		}
		catch(KeyNotFoundException e)
		{
			Debug.Log(e);
		}
	}

	/// <summary>
	/// Loads the json data.
	/// </summary>
	/// <returns>The ingredient data.</returns>
	/// <param name="path">Path.</param>
	private LitJson.JsonData LoadIngredientData(string path)
	{
		try
		{
			// A missing resource gives null, the text access throws, and the catch turns that into
			// a null result.
			TextAsset asset = Resources.Load<TextAsset>(path);
			return LitJson.JsonMapper.ToObject(asset.text);
		}
		catch
		{
			Debug.Log("ACC-CATALOG: No data to read from: " + path);
			return null;
		}
	}

	/// <summary>
	/// Gets all IngredientCatalog of type.
	/// </summary>
	/// <returns>The all IngredientCatalog of type.</returns>
	/// <param name="t">T.</param>
	public List<Ingredient> GetAllIngredientsOfType(IngredientType t)
	{
		if(masterIngredientDictionary.ContainsKey(t))
		{
			return masterIngredientDictionary[t];
		}
		// Returns null, not an empty list, for a type that never loaded.
		return null;

	}

	/// <summary>
	/// Gets all IngredientCatalog.
	/// </summary>
	/// <returns>The all IngredientCatalog.</returns>
	public List<Ingredient> GetAllIngredients()
	{
		List<Ingredient> all = new List<Ingredient>();
		// Walks the enum in declaration order, so results are grouped by type with DRY first; MAX
		// only marks the end.
		for(int i = 0; i < (int)IngredientType.MAX; i++)
		{
			if(masterIngredientDictionary.ContainsKey((IngredientType)i))
			{
				List<Ingredient> ingredients = masterIngredientDictionary[(IngredientType)i];
			
				foreach(Ingredient ing in ingredients)
				{
					all.Add(ing);
				}
			}
		}
		return all;
	}

	/// <summary>
	/// Finds all ingredients that meet the type and match requirements and returns them in a Ingredient List
	/// this is Critical when calling all of e.g. "fondant" in ingredient catalog so that our user is taken to 
	/// UpsellIAP to acquire the respective fondant.
	/// </summary>
	/// <returns>The all IngredientCatalog matching.</returns>
	/// <param name="match">Match.</param>
	public List<Ingredient> FindAll(Predicate<Ingredient> match, IngredientType type = IngredientType.MAX)
	{
		List<Ingredient> all;
		// MAX stands for "all types" here.
		if(type == IngredientType.MAX)
		{
			all = GetAllIngredients();
		}
		else
		{
			all = GetAllIngredientsOfType(type);
		}
		if(all != null)
		{
			return all.FindAll(match);
		}
		else
		{
			Debug.LogError("IngredientCatalog: FindAll was performed on a list of type " + type.ToString() + ", but GetAllOfType returned null");
			// Callers get null rather than an empty list when the type never loaded.
			return null;
		}
	}

	public Ingredient Find(Predicate<Ingredient> match)
	{
		List<Ingredient> all = GetAllIngredients();
		return all.Find(match);
	}

	/// <summary>
	/// Gets the item.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="category">Category.</param>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="iconId">Icon identifier.</param>
	public Ingredient GetItem(string category, string itemId, string iconId = "")
	{
		// Unknown category strings map to MAX, which is never a key, so they log an error and
		// return null.
		IngredientType typeToUse = this.GetTypeFromString(category);
		if(masterIngredientDictionary.ContainsKey(typeToUse))
		{
			if(string.IsNullOrEmpty(iconId))
			{
				// With no iconId the first entry whose Id matches wins, and duplicate ids across
				// icons are not told apart.
				return masterIngredientDictionary[typeToUse].Find(x => x.Id ==  itemId);
			}
			else
			{
				return masterIngredientDictionary[typeToUse].Find( x => x.Id.Equals(itemId) && x.IconName.Equals(iconId));
			}
		}
		else
		{
			Debug.LogError( string.Format("No Ingredient found of category {0} with Id {1}", category, itemId));
			return null;
		}
	}
	
	/// <summary>
	/// Gets all IngredientCatalog by ID.
	/// </summary>
	/// <returns>The all IngredientCatalog by I.</returns>
	/// <param name="id">Identifier.</param>
	public Ingredient GetByID(string id)
	{
		// Builds a fresh combined list on every call; the first match in type order wins.
		List<Ingredient> all = GetAllIngredients();
		for (int i = 0; i < all.Count; i++)
		{
			if(all[i].Id.Equals(id))
			{
				return all[i];
			}
		}
		return null;
	}

	public Ingredient GetRandomIngredientForCategory(IngredientType ingType, bool isCake, string cakeShape = "")
	{
		List<Ingredient> ingredients = new List<Ingredient>();
		if(ingType == IngredientType.FONDANT)
		{
			// The private overload returns null for a type that never loaded, and the next line
			// would then throw.
			ingredients = GetAllIngredientsOfType(ingType, isCake);

			cakeShape = cakeShape.ToLower();

			ingredients = ingredients.FindAll( x => x.SubType.ToLower().Equals(cakeShape));
		}
		else
		{
			ingredients = GetAllIngredientsOfType(ingType, isCake);
		}

		// Only items the player owns by Iap stay; items with no pack depend on what HasIAP returns
		// for null or empty.
		ingredients = ingredients.FindAll( x => User.Instance.HasIAP(x.Iap));

		// The int Range excludes its upper bound, so an index from 0 to Count-1 is drawn; an empty
		// list returns null instead.
		if(ingredients.Count == 0)
		{
			return null;
		}

		int randomIndex = UnityEngine.Random.Range(0, ingredients.Count);

		return ingredients[randomIndex];
	}

	/// <summary>
	/// Gets the type from string.
	/// </summary>
	/// <returns>The type from string.</returns>
	/// <param name="category">Category.</param>
	private IngredientType GetTypeFromString(string category)
	{
		switch(category)
		{
			case "dips":
				return IngredientType.DIP;

			case "cake_flavors":
				return IngredientType.FLAVOR;

			case "flavors":
				return IngredientType.FLAVOR;
			
			case "cake_fondants":
				return IngredientType.FONDANT;
			
			case "cake_frostings":
				return IngredientType.FROSTING;

			case "frostings":
				return IngredientType.FROSTING;

			case "liners":
				return IngredientType.LINER;

			case "cake_pans":
				return IngredientType.PAN;
				
			default:
				return IngredientType.MAX;
		}

	}

	/// <summary>
	/// Gets all IngredientCatalog of type.
	/// </summary>
	/// <returns> A list of all Ingredients where all of the items are safe for cake or cupcakes, depending on the type</returns>
	/// <param name="t">The type that we are wanting <c>Ingredient</c> for.</param>
	/// <param name="isCake">If the Ingredient has to be safe for a cake or cupcake.</param>
	private List<Ingredient> GetAllIngredientsOfType(IngredientType t, bool isCake)
	{
		if(masterIngredientDictionary.ContainsKey(t))
		{
			// Builds a new list, so the caller's filtering leaves the master list untouched.
			List<Ingredient> ingredientList = masterIngredientDictionary[t];
			List<Ingredient> returnedList = new List<Ingredient>();

			for (int i = 0; i < ingredientList.Count; i++) 
			{
				Ingredient ingredient = ingredientList[i];

				if(isCake)
				{
					if(IsCakeSafeIngredient(ingredient))
						returnedList.Add(ingredient);
				}
				else
				{
					if(IsCupcakeSafeIngredient(ingredient))
						returnedList.Add(ingredient);
				}
			}
		
			return returnedList;
		}
		return null;
	}

	/// <summary>
	/// Determines whether this instance is cupcake safe ingredient the specified ingredient.
	/// </summary>
	/// <returns><c>true</c> if this instance is cupcake safe ingredient the specified ingredient; otherwise, <c>false</c>.</returns>
	/// <param name="ingredient">Ingredient.</param>
	private bool IsCupcakeSafeIngredient(Ingredient ingredient)
	{
		// Orange and blueberry flavors are cake-only, whatever their icon.
		if(ingredient.Id.Equals("Flavor_Orange") || ingredient.Id.Equals("Flavor_Blueberry"))
		{
			return false;
		}

		// Ids containing "Cake" are cake-only, unless they also contain "Cupcake".
		if(ingredient.Id.Contains("Cake") && !ingredient.Id.Contains("Cupcake"))
		{
			return false;
		}

		// These base flavor icons are kept off cupcakes.
		if(ingredient.IconName.Equals("Icon_Vanilla") || ingredient.IconName.Equals("Icon_Strawberry") ||
			ingredient.IconName.Equals("Icon_Lemon") || ingredient.IconName.Equals("Icon_Chocolate") ||
			ingredient.IconName.Equals("Icon_Orange") || ingredient.IconName.Equals("Icon_Blueberry"))
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Determines whether this instance is cake safe ingredient the specified ingredient.
	/// </summary>
	/// <returns><c>true</c> if this instance is cake safe ingredient the specified ingredient; otherwise, <c>false</c>.</returns>
	/// <param name="ingredient">Ingredient.</param>
	private bool IsCakeSafeIngredient(Ingredient ingredient)
	{
		// Confetti and red velvet are cupcake-only flavors.
		if(ingredient.Id.Equals("Flavor_Confetti") || ingredient.Id.Equals("Flavor_RedVelvet"))
		{
			return false;
		}
		
		// Any id containing "Cupcake" is kept off cakes.
		if(ingredient.Id.Contains("Cupcake"))		
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Inits the decorations.
	/// </summary>
	private void InitDecorations()
	{
		string path;
		
		path = "Data/PastryChef/Catalog/PastryChef_Decorations";
		
		LitJson.JsonData data = LoadIngredientData(path);
		if(data != null)
		{
			try
			{	
				List<Ingredient> ingredients = new List<Ingredient>();
				Ingredient ingredient;
							
				LitJson.JsonData json = data["Pastry_Decorations"];
				(json).SetJsonType(LitJson.JsonType.Array);
				
				for(int j = 0; j < json.Count; j++)
				{
					ingredient = new Ingredient();
					
					ingredient.Name = json[j]["name"].ToString();
					
					if(ingredient.Name != string.Empty)
					{
						ingredient.StarReq = (int)json[j]["starReq"];
						ingredient.FileName = json[j]["fileName"].ToString();
						ingredient.ZDepth = (int)json[j]["zDepth"];
						
						string typeStr = json[j]["type"].ToString();
						UnityEngine.Debug.Log(typeStr);
						switch(typeStr)
						{
							case "CANDY":
							ingredient.Type = Ingredient.typesOf.CANDY;
							break;
							case "FRUIT":
							ingredient.Type = Ingredient.typesOf.FRUIT;
							break;
							
							case "GENERAL":
							ingredient.Type = Ingredient.typesOf.GENERAL;
							break;
							
							case "SPRINKLES":
							ingredient.Type = Ingredient.typesOf.SPRINKLES;
							break;
							
							case "TOPPING":
							ingredient.Type = Ingredient.typesOf.TOPPING;
							break;
							
							case "PACK":
							ingredient.Type = Ingredient.typesOf.PACK;
							break;

							case "SEASON":
							ingredient.Type = Ingredient.typesOf.SEASON;
							break;
							
							default:
							ingredient.Type = Ingredient.typesOf.NONE;
							break;
						}
						
						ingredient.SubType = json[j]["subType"].ToString();
						
						ingredient.Iap = json[j]["iap"].ToString();

						ingredients.Add(ingredient);
					}
				}
				
				if(ingredients.Count > 0)
				{
					// Add throws if DECORATION already exists, and only KeyNotFoundException is
					// caught.
					masterIngredientDictionary.Add(IngredientType.DECORATION, ingredients);
					
				}
			}
			catch(KeyNotFoundException e)
			{
				Debug.Log(e);
			}
		}
	}

	/// <summary>
	/// Inits the fondants.
	/// </summary>
	private void InitFondants()
	{
		string path;
		
		path = "Data/PastryChef/Catalog/PastryChef_CakeFondants";
		
		LitJson.JsonData data = LoadIngredientData(path);

		try
		{	
			List<Ingredient> ingredients = new List<Ingredient>();
			Ingredient ingredient;
			
			LitJson.JsonData json = data["Pastry_Fondants"];
			(json).SetJsonType(LitJson.JsonType.Array);

			for(int j = 0; j < json.Count; j++)
			{
				ingredient = new Ingredient();
				ingredient.Name = json[j]["name"].ToString();
				
				if(ingredient.Name != string.Empty)
				{
					ingredient.StarReq = (int)json[j]["starReq"];
					ingredient.FileName = json[j]["fileName"].ToString();
					ingredient.ZDepth = (int)json[j]["zDepth"];

					switch((json[j]["type"]).ToString())
					{
						case "ANIMAL":
						ingredient.Type = Ingredient.typesOf.FONDANT_ANIMAL;
						break;

						case "FANCY":
						ingredient.Type = Ingredient.typesOf.FONDANT_FANCY;
						break;

						case "PLAIN":
						ingredient.Type = Ingredient.typesOf.FONDANT_PLAIN;
						break;

						case "PILLOW":
						ingredient.Type = Ingredient.typesOf.FONDANT_PILLOW;
						break;

						case "STRIPES":
						ingredient.Type = Ingredient.typesOf.FONDANT_STRIPES;
						break;

						default:
						ingredient.Type = Ingredient.typesOf.NONE;
						break;
					}

					ingredient.SubType = json[j]["subType"].ToString();

					ingredients.Add(ingredient);
				}
			}
			
			if(ingredients.Count > 0)
			{
				masterIngredientDictionary.Add(IngredientType.FONDANT, ingredients);
			}
		}
		catch(KeyNotFoundException e)
		{
			Debug.Log(e);
		}
	}

	/// <summary>
	/// Inits the dips.
	/// </summary>
	private void InitDips()
	{
		string path;
		
		path = "Data/PastryChef/Catalog/PastryChef_CupCakeDips";
		
		LitJson.JsonData data = LoadIngredientData(path);
		
		try
		{	
			List<Ingredient> ingredients = new List<Ingredient>();
			Ingredient ingredient;
			
			// The key is "Pastry_CupCakeDips", not the "dips" key the main loader reads.
			LitJson.JsonData json = data["Pastry_CupCakeDips"];
			(json).SetJsonType(LitJson.JsonType.Array);
			
			for(int j = 0; j < json.Count; j++)
			{
				ingredient = new Ingredient();
				ingredient.ReferenceName = json[j]["referenceName"].ToString();

				Debug.Log("ref name is " + ingredient.ReferenceName);
					
				// Entries are kept by ReferenceName, and Name and Id stay unset.
				if(ingredient.ReferenceName != string.Empty)
				{
					ingredient.FileName = json[j]["fileName"].ToString();
					ingredient.Iap = json[j]["iap"].ToString();

					ingredients.Add(ingredient);
				}
			}
			
			if(ingredients.Count > 0)
			{
				masterIngredientDictionary.Add(IngredientType.DIP, ingredients);
			}
		}
		catch(KeyNotFoundException e)
		{
			Debug.Log(e);
		}
	}

	/// <summary>
	/// Inits the remaining items.
	/// </summary>
	private void InitRemainingItems()
	{
		string path;
		
		path = "Data/PastryChef/Catalog/PastryChef_Items";
		
		LitJson.JsonData data = LoadIngredientData(path);
		
		try
		{	
			List<Ingredient> flavors = new List<Ingredient>();
			List<Ingredient> pans = new List<Ingredient>();
			List<Ingredient> liners = new List<Ingredient>();
			List<Ingredient> frostings = new List<Ingredient>();
			
			LitJson.JsonData json = data["Items"];
			(json).SetJsonType(LitJson.JsonType.Array);
			
			for(int j = 0; j < json.Count; j++)
			{
				string currentCategory = (string)json[j]["category"];
				LitJson.JsonData newJson = json[j]["items"];
				(newJson).SetJsonType(LitJson.JsonType.Array); 
				
				for(int innerLoop = 0; innerLoop < newJson.Count; innerLoop++)
				{
					Ingredient newIngredient = new Ingredient();
					try
					{
						newIngredient.Id = (string)newJson[innerLoop]["id"];
					}
					catch
					{
						Debug.LogWarning(string.Format("Item of category {0} does not have key {1}", currentCategory, "id"));
					}
					try
					{
						newIngredient.FileName = (string)newJson[innerLoop]["fileName"];
					}
					catch
					{
						Debug.LogWarning(string.Format("Item of category {0} does not have key {1}", currentCategory, "fileName"));
					}
					try
					{
						newIngredient.DisplayName = (string)newJson[innerLoop]["displayName"];
					}
					catch
					{
						Debug.LogWarning(string.Format("Item of category {0} does not have key {1}", currentCategory, "displayName"));
					}
					try
					{
						newIngredient.IconName = (string)newJson[innerLoop]["iconName"];
					}
					catch
					{
						Debug.LogWarning(string.Format("Item of category {0} does not have key {1}", currentCategory, "iconName"));
					}
					newIngredient.Category = currentCategory;
				
					// Matching uses Contains, so "cake_flavors" and "flavors" both land in FLAVOR;
					// a category matching nothing is dropped.
					if(currentCategory.Contains("flavors"))
					{
						flavors.Add(newIngredient);
					}
					else if(currentCategory.Contains("pan"))
					{
						pans.Add(newIngredient);
					}
					else if(currentCategory.Contains("frosting"))
					{
						frostings.Add(newIngredient);
					}
					else if(currentCategory.Contains("liner"))
					{
						liners.Add(newIngredient);
					}
				}
			}
			
			// Add throws on a key that already exists, so this cannot run after
			// CreateIngredientDictionary has built the same types.
			if(flavors.Count > 0)
				masterIngredientDictionary.Add(IngredientType.FLAVOR, flavors);
			
			if(pans.Count > 0)
				masterIngredientDictionary.Add(IngredientType.PAN, pans);
		
			if(frostings.Count > 0)
				masterIngredientDictionary.Add(IngredientType.FROSTING, frostings);
			
			if(liners.Count > 0)
				masterIngredientDictionary.Add(IngredientType.LINER, liners);
		}
		catch(KeyNotFoundException e)
		{
			Debug.Log(e);
		}
	}
}
