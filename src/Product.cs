/*
 * Holds the data for one product: id, type, display texts, customer, completion flag, score,
 * ingredients, accessories, dry and wet base item names, and required names. The constructor
 * starts every list empty. The list properties return the internal lists themselves, so callers
 * that change them change the product. The index getters return null or an empty string past the
 * end instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;

// each product has a collection of items and accesories
[System.Serializable]
public class Product
{
    [SerializeField]
    int id;

    [SerializeField]
    string type;

    [SerializeField]
    string displayName;

    /// <summary>
    /// The constructor leaves customer as null, unlike the other string fields, which it sets to
    /// empty strings.
    /// </summary>
    [SerializeField]
    string customer;

    [SerializeField]
    string displayMsg;

    [SerializeField]
    bool bCompleted;

    [SerializeField]
    int score;

    /// <summary>
    /// baseItemsDry, baseItemsWet and required are private and have no SerializeField, so Unity's
    /// serializer does not save them.
    /// </summary>
    List<string> baseItemsDry;

    List<string> baseItemsWet;


    [SerializeField]
	List<Ingredient> items;

    [SerializeField]
    List<AccessoryGroupItem> accesories;


    List<string> required;

    public bool isFreePlay;

    public Product()
	{
		id = -1;
        type = string.Empty;
        displayName = string.Empty;
        displayMsg = string.Empty;
        accesories = new List<AccessoryGroupItem>();
		items = new List<Ingredient>();
        baseItemsDry = new List<string>();
        baseItemsWet = new List<string>();
        bCompleted = false;
        score = 0;
        required = new List<string>();
    }

	public int Id {
		get { return id; }
		set { id = value; }
	}

    public string Type {
        get { return type; }
        set { type = value; }
    }

    public string DisplayName {
        get { return displayName; }
        set { displayName = value; }
    }

    public string Customer {
        get { return customer; }
        set { customer = value; }
    }

    public string DisplayMsg {
        get { return displayMsg; }
        set { displayMsg = value; }
    }

    public int AccesoryCount
	{
		get { return accesories.Count; }
	}

	public int ItemCount
	{
		get { return items.Count; }
	}

    public int BaseItemDryCount
    {
        get { return baseItemsDry.Count; }
    }

    public int BaseItemWetCount
    {
        get { return baseItemsWet.Count; }
    }

    public bool Completed {
        get { return bCompleted; }
        set { bCompleted = value; }
    }

    public int Score
    {
        get { return score; }
        set { score = value; }
    }

    /// <summary>
    /// DryItems and BaseItemsDryList return the same list instance, as do WetItems and
    /// BaseItemsWetList.
    /// </summary>
    public List<string> DryItems
    {
        get { return baseItemsDry;  }
    }

    public List<string> WetItems
    {
        get { return baseItemsWet;}
    }

    public List<string> BaseItemsDryList
    {
        get { return baseItemsDry; }
    }

    public List<string> BaseItemsWetList
    {
        get { return baseItemsWet; }
    }

    public List<Ingredient> ItemsList
    {
        get { return items; }
    }

    public List<AccessoryGroupItem> AccesoriesList
    {
        get { return accesories; }
    }

	// sorting
	public static int SortByID( Product p1, Product p2 )
	{
		if( p1.Id > p2.Id )
			return 1;

		if( p1.Id == p2.Id )
			return 0;

		return -1;

	}

	// accesory operations
	public void AddAccesory( AccessoryGroupItem acc )
	{
		accesories.Add( acc );
	}

	public AccessoryGroupItem GetAccesoryAt( int index )
	{
		// Only the upper bound is checked, so a negative index still throws.
		if( index >= accesories.Count )
			return null;

		return accesories[ index ];
	}

	// items operations
	public void AddItem( Ingredient item )
	{
		items.Add( item );
	}
   
	public Ingredient GetItemAt( int index )
	{
		if( index >= items.Count )
			return null;

		return items[ index ];
	}

    public void AddDryBaseItem(string item)
    {
        baseItemsDry.Add(item);
    }

    public string GetDryBaseItemAt(int index)
    {
        // A missing base item is reported as string.Empty, not null.
        if (index >= baseItemsDry.Count)
            return string.Empty;

        return baseItemsDry[index];
    }

    public void AddWetBaseItem(string item)
    {
        baseItemsWet.Add(item);
    }

    public string GetWetBaseItemAt(int index)
    {
        if (index >= baseItemsWet.Count)
            return string.Empty;
        return baseItemsWet[index];
    }

    public List<string> Required
    {
        get { return required; }
        set { required = value; }
    }



}
