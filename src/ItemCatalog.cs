/*
 * Singleton that holds product items in two forms: a dictionary keyed by category string and then
 * item id, and eight lists tied to fixed category names. InitCatalogFromJson fills both from the
 * "Items" array in two passes, creating separate ProductItem objects for each. GetItem,
 * GetItemCount and GetItemsForCategory use the dictionary. GetRandomItem and GetOwnedRandomItem go
 * through StringToCategory to the lists, and that mapping sends unknown names to cupcake flavors.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ItemCatalog
{
	/// <summary>
	/// Internal form of the category strings; StringToCategory converts to it.
	/// </summary>
	public enum Category
	{
		CUPCAKE_FLAVORS,
		CUPCAKE_FROSTINGS,
		CUPCAKE_DIPS,
		CUPCAKE_LINERS,
		CAKE_FLAVORS,
		CAKE_FROSTINGS,
		CAKE_FONDANTS,
		CAKE_PANS}
    ;

	protected static ItemCatalog instance;

	/// <summary>
	/// The outer key is the "category" string from JSON and the inner key is the item id. Repeated
	/// categories merge, and a repeated id replaces the earlier item.
	/// </summary>
	private Dictionary<string, Dictionary<string, ProductItem>> catalog;
    private List<ProductItem> cupcakeFlavors;
    private List<ProductItem> cupcakeFrosting;
    private List<ProductItem> cupcakeDips;
    private List<ProductItem> cupcakeLiners;

    private List<ProductItem> cakeFlavors;
    private List<ProductItem> cakeFrosting;
    private List<ProductItem> cakeFondants;
    private List<ProductItem> cakePans;

	/// <summary>
	/// Only creates empty containers. Until they are filled, dictionary lookups throw
	/// KeyNotFoundException and random picks from the lists throw.
	/// </summary>
	private ItemCatalog ()
	{
		catalog = new Dictionary<string, Dictionary<string, ProductItem>> ();
        cupcakeFlavors = new List<ProductItem>();
        cupcakeFrosting = new List<ProductItem>();
        cupcakeDips = new List<ProductItem>();
        cupcakeLiners = new List<ProductItem>();

        cakeFlavors = new List<ProductItem>();
        cakeFrosting = new List<ProductItem>();
        cakeFondants = new List<ProductItem>();
        cakePans = new List<ProductItem>();
	}

    #region Properties
    /// <summary>
    /// Counts dictionary categories only; the eight lists are not counted.
    /// </summary>
    public int CategoryCount
	{
		get { return catalog.Keys.Count; }
	}

    public List<ProductItem> CupcakeFlavors
    {
        get { return cupcakeFlavors; }
    }
    public List<ProductItem> CupcakeFrosting
    {
        get { return cupcakeFrosting; }
    }
    public List<ProductItem> CupcakeDips
    {
        get { return cupcakeDips; }
    }
    public List<ProductItem> CupcakeLiners
    {
        get { return cupcakeLiners; }
    }

    public List<ProductItem> CakeFlavors
    {
        get { return cakeFlavors; }
    }
    public List<ProductItem> CakeFrosting
    {
        get { return cakeFrosting; }
    }
    public List<ProductItem> CakeFondants
    {
        get { return cakeFondants; }
    }
    public List<ProductItem> CakePans
    {
        get { return cakePans; }
    }
    #endregion

	//
	// Static Singleton Property
	//
	public static ItemCatalog Instance {
		get {
			// If the instance is null then create one
			if (instance == null) {
				instance = new ItemCatalog ();
			}

			return instance;
		}
	}

	/// <summary>
	/// A missing resource or bad JSON is caught here, logged, and turned into null.
	/// </summary>
	private JsonData LoadFromJson (string path)
	{
		try {
			TextAsset textAsset = Resources.Load<TextAsset> (path);
			return JsonMapper.ToObject (textAsset.text);
		} catch {
			Debug.LogError ("ITEM-CATALOG: No data to read from.");
		}

		return null;
	}

	/// <summary>
	/// The first pass fills the dictionary. The second builds fresh lists and assigns them by
	/// category name, so a category outside the eight names appears only in the dictionary.
	/// </summary>
	private void InitCatalogFromJson (JsonData json)
	{
		try {
			 JsonData categoryList = json ["Items"];
			 categoryList.SetJsonType (JsonType.Array);

			 for (int i = 0; i < categoryList.Count; i++) {
			 	string category = (string)categoryList [i] ["category"];
			 	if (!catalog.ContainsKey (category)) {
			 		// The inner dictionary is created the first time a category is seen, so later
			 		// entries with the same category add to it.
			 		catalog [category] = new Dictionary<string, ProductItem> ();
			 	}
			
			 	JsonData items = categoryList [i] ["items"];
			 	items.SetJsonType (JsonType.Array);
			 	for (int j = 0; j < items.Count; j++) {
			 		ProductItem item = new ProductItem ();
					// Fields are read in order, and a missing key skips the rest of that item but
					// still stores it. For example, with no "iap" key, Iap and IconName stay null
					// while Id, FileName and DisplayName are set.
					try {
			 			item.Id = (string)items [j] ["id"];
			 			item.FileName = (string)items [j] ["fileName"];
			 			item.DisplayName = (string)items [j] ["displayName"];
						item.Iap = (string)items[j]["iap"];
						item.IconName = (string)items[j]["iconName"];

					} catch (KeyNotFoundException) {}

			 		catalog [category] [item.Id] = item;
			 	}
			 }

		    string listName = string.Empty;
			// A new list is made for each category entry, so if "flavors" appears twice, the
			// second entry's list replaces the first here, whereas the dictionary merged them.
			for (int j = 0; j < categoryList.Count; j++) {

                List<ProductItem> tempList = new List<ProductItem>();

		        listName = (string) categoryList[j]["category"];

		        JsonData items = categoryList[j]["items"];
                items.SetJsonType(JsonType.Array);
                for (int k = 0; k < items.Count; k++)
                {
					ProductItem item = new ProductItem();
					try {
						item.Id = (string)items[k]["id"];
						item.FileName = (string)items[k]["fileName"];
						item.DisplayName = (string)items[k]["displayName"];
						item.Iap = (string)items[k]["iap"];
						item.IconName = (string)items[k]["iconName"];
					} catch (KeyNotFoundException) {}
					
					tempList.Add(item);
				}

                // The unprefixed names fill the cupcake lists, and the "cake_" names fill the cake
                // lists; these strings must match those in StringToCategory.
                if (listName == "flavors")
                {
                    cupcakeFlavors = tempList;
                }
                else if (listName == "frostings")
                {
                    cupcakeFrosting = tempList;
                }
                else if (listName == "dips")
                {
                    cupcakeDips = tempList;
                }
                else if (listName == "liners")
                {
                    cupcakeLiners = tempList;
                }
                else if (listName == "cake_flavors")
                {
                    cakeFlavors = tempList;
                }
                else if (listName == "cake_frostings")
                {
                    cakeFrosting = tempList;
                }
                else if (listName == "cake_fondants")
                {
                    cakeFondants = tempList;
                }
                else if (listName == "cake_pans")
                {
                    cakePans = tempList;
                }
            }
        } catch (KeyNotFoundException e) {
			Debug.Log (e);
		}

	}

    //For debug purposes
    private string PrintCurrentProductList(List<ProductItem> list)
    {
        string names = string.Empty;

        for (int i = 0; i < list.Count; i++)
        {
            names = names + list[i].FileName + "\n";
        }

        return names;
    }

	/// <summary>
	/// Not guarded: an unknown category throws KeyNotFoundException to the caller.
	/// </summary>
	public int GetItemCount (string category)
	{
		return catalog [category].Keys.Count;
	}

	/// <summary>
	/// Catches a missing category or id, logs both, and returns null.
	/// </summary>
	public ProductItem GetItem (string category, string itemId)
	{
		try {
			return catalog [category] [itemId];
		} catch (KeyNotFoundException) {
			Debug.LogError ("Item not found for category:" + category + " " + itemId);
		}

		return null;
	}

	/// <summary>
	/// Returns a new list built from the dictionary values, so changing it does not change the
	/// catalog; an unknown category throws.
	/// </summary>
	public List<ProductItem> GetItemsForCategory (string category)
	{
		return new List<ProductItem> (catalog [category].Values);
	}

	/// <summary>
	/// Returns null when the category has no items; an unknown category throws from
	/// GetItemsForCategory.
	/// </summary>
	public ProductItem GetRandomItemForCategory (string category)
	{
		List<ProductItem> items = GetItemsForCategory (category);
		if (items == null || items.Count <= 0)
			return null;

		return items [UnityEngine.Random.Range (0, items.Count)];
	}

	/// <summary>
	/// Uses the lists rather than the dictionary. An empty list gives Random.Range(0, 0) = 0, and
	/// indexing it throws ArgumentOutOfRangeException.
	/// </summary>
	public ProductItem GetRandomItem (string category)
    {
		switch (StringToCategory (category)) {
            case Category.CAKE_FLAVORS:
                    return CakeFlavors[UnityEngine.Random.Range(0, CakeFlavors.Count)];

            case Category.CAKE_FROSTINGS:
                    return CakeFrosting[UnityEngine.Random.Range(0, CakeFrosting.Count)];

            case Category.CAKE_FONDANTS:
                    return CakeFondants[UnityEngine.Random.Range(0, CakeFondants.Count)];

            case Category.CAKE_PANS:
                    return CakePans[UnityEngine.Random.Range(0, CakePans.Count)];

            case Category.CUPCAKE_FLAVORS:
                    return CupcakeFlavors[UnityEngine.Random.Range(0, CupcakeFlavors.Count)];

            case Category.CUPCAKE_FROSTINGS:
                    return CupcakeFrosting[UnityEngine.Random.Range(0, CupcakeFrosting.Count)];

            case Category.CUPCAKE_DIPS:
                    return CupcakeDips[UnityEngine.Random.Range(0, CupcakeDips.Count)];

            case Category.CUPCAKE_LINERS:
                    return CupcakeLiners[UnityEngine.Random.Range(0, CupcakeLiners.Count)];
        }

        return null;
    }

    //Lists here filtered for owned items only
    public ProductItem GetOwnedRandomItem(string category)
    {
        // Both this check and the loop below go through StringToCategory, so they test the same
        // list; that agreement is what lets the loop end. With 4 items of which 1 is owned, each
        // draw succeeds with probability 1/4, so it takes 4 draws on average.
        if (!GetListForCategory(category).Exists(p => User.Instance.HasIAP(p.Iap)))
            return null;
        ProductItem temp;
        // Draws with replacement until an item passes User.Instance.HasIAP, so repeats are
        // possible.
        do
        {    
            switch (StringToCategory(category))
            {
                case Category.CAKE_FLAVORS:
                    temp = CakeFlavors[UnityEngine.Random.Range(0, CakeFlavors.Count)];
                    break;

                case Category.CAKE_FROSTINGS:
                    temp = CakeFrosting[UnityEngine.Random.Range(0, CakeFrosting.Count)];
                    break;

                case Category.CAKE_FONDANTS:
                    temp = CakeFondants[UnityEngine.Random.Range(0, CakeFondants.Count)];
                    break;

                case Category.CAKE_PANS:
                   temp = CakePans[UnityEngine.Random.Range(0, CakePans.Count)];
                    break;

                case Category.CUPCAKE_FLAVORS:
                  temp = CupcakeFlavors[UnityEngine.Random.Range(0, CupcakeFlavors.Count)];
                    break;

                case Category.CUPCAKE_FROSTINGS:
                    temp = CupcakeFrosting[UnityEngine.Random.Range(0, CupcakeFrosting.Count)];
                    break;

                case Category.CUPCAKE_DIPS:
                    temp = CupcakeDips[UnityEngine.Random.Range(0, CupcakeDips.Count)];
                    break;

                case Category.CUPCAKE_LINERS:
                    temp = CupcakeLiners[UnityEngine.Random.Range(0, CupcakeLiners.Count)];
                    break;
				// Gives temp a definite value on every path, which C# requires before the loop
				// condition reads it.
				default:
					temp = null;
					break;

            }

        } while (!User.Instance.HasIAP(temp.Iap));
        return temp;
    }

    /// <summary>
    /// CUPCAKE_FLAVORS reaches the final return, so all eight categories map to the same lists used
    /// in GetOwnedRandomItem.
    /// </summary>
    private List<ProductItem> GetListForCategory(string category)
    {
        switch (StringToCategory(category))
        {
            case Category.CAKE_FLAVORS: return CakeFlavors;
            case Category.CAKE_FROSTINGS: return CakeFrosting;
            case Category.CAKE_FONDANTS: return CakeFondants;
            case Category.CAKE_PANS: return CakePans;
            case Category.CUPCAKE_FROSTINGS: return CupcakeFrosting;
            case Category.CUPCAKE_DIPS: return CupcakeDips;
            case Category.CUPCAKE_LINERS: return CupcakeLiners;
        }
        return CupcakeFlavors;
    }


    /// <summary>
    /// Case-sensitive exact matching; anything else, including null or "Cake_Pans", becomes
    /// CUPCAKE_FLAVORS.
    /// </summary>
    private Category StringToCategory (String cat)
	{

		if (cat == "flavors")
			return Category.CUPCAKE_FLAVORS;
		else if (cat == "frostings")
			return Category.CUPCAKE_FROSTINGS;
		else if (cat == "dips")
			return Category.CUPCAKE_DIPS;
		else if (cat == "liners")
			return Category.CUPCAKE_LINERS;
		else if (cat == "cake_flavors")
			return Category.CAKE_FLAVORS;
		else if (cat == "cake_frostings")
			return Category.CAKE_FROSTINGS;
		else if (cat == "cake_fondants")
			return Category.CAKE_FONDANTS;
        else if (cat == "cake_pans")
            return Category.CAKE_PANS;

		return Category.CUPCAKE_FLAVORS;
	}

}
