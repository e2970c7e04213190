using UnityEngine;
using System;

/// <summary>
/// The Ingredient class holds all of the properties of a given dough or ingredient.
/// </summary>
[Serializable]
public class Ingredient
{
	#region Types

	public enum typesOf 
	{ 
		CANDY, 
		FRUIT, 
		GENERAL, 
		SPRINKLES, 
		TOPPING, 
		FONDANT_ANIMAL,
		FONDANT_FANCY,
		FONDANT_PLAIN,
		FONDANT_PILLOW,
		FONDANT_STRIPES,
		PACK,
		SEASON,
		NONE
	}
	#endregion

	#region Variables -Serializable
	/// <summary>
	/// The unique identifier for the Ingredient.
	/// </summary>
	[SerializeField] private string id;

	/// <summary>
	/// The category that the Ingredient belongs to.
	/// </summary>
	[SerializeField] private string category;

	/// <summary>
	/// The name of the file.
	/// </summary>
	[SerializeField] private string fileName;

	/// <summary>
	/// The name of the icon.
	/// </summary>
	[SerializeField] private string iconName;

	/// <summary>
	/// The name that should be displayed in its menu items.
	/// </summary>
	[SerializeField] private string displayName;

	/// <summary>
	/// how many stars do you need to use this ingredient.
	/// </summary>
	[SerializeField] private int starReq;

	/// <summary>
	/// The name of the Ingredient without any development keys preceding it
	/// </summary>
	[SerializeField] private string name;

	/// <summary>
	/// how deep in line the sprite is rendered.
	/// </summary>
	[SerializeField] private int zDepth;

	/// <summary>
	/// the type of ingredient this is. e.g. Candy, Fruit, etc...
	/// </summary>
	[SerializeField] private typesOf type;

	/// <summary>
	/// the subtype of the current ingredient.. serves no form of type except for categorical reasons
	/// </summary>
	[SerializeField] private string subType;

	/// <summary>
	/// which iap you need to use this ingredient, if it exists.
	/// </summary>
	[SerializeField] private string iap;

	/// <summary>
	/// name before versions
	/// </summary>
	[SerializeField] private string referencename;

	/// <summary>
	/// Set by the catalog after construction; the JSON constructor never fills it.
	/// </summary>
	public IngredientCatalog.IngredientType GeneralType;
	#endregion

    /// <summary>
    /// Blank instance for callers that fill the fields one at a time.
    /// </summary>
    public Ingredient()
    {

    }
	#region Constructors

	public Ingredient(LitJson.JsonData data)
	{
		// Every field is read in its own try block, so a missing or wrongly typed key leaves just
		// that field at its default and the rest of the entry still loads.
		try{ 			Category = (string)data["category"]; 				}catch {}
		try{ 			FileName = (string)data["fileName"];  				}catch {}
		try{ 			DisplayName = (string)data["displayName"]; 			}catch {}
		try{			StarReq = (int)data["starReq"];						}catch {}
		// Name is read with ToString rather than a cast, so a numeric name becomes its text
		// instead of failing.
		try{ 			Name = data["name"].ToString();						}catch {}
		// Id accepts a string, then an int turned into text, and finally falls back to Name; this
		// only works because Name is read before Id.
		try{			Id = (string)data["id"];							}
		catch
		{
			try
			{
				int intId = (int)data["id"];
				Id = intId.ToString();
			}
			catch
			{
				Id = Name;
			}
		}
		// With no iconName key the icon reuses the file name, so FileName has to be read first.
		try{ 			IconName = (string)data["iconName"];				}
		catch
		{
			IconName = FileName;
		}
		try{			ZDepth = (int)data["zDepth"];					 	}catch {}
		// The data's bare fondant words ANIMAL, FANCY, PLAIN, PILLOW and STRIPES map to the
		// FONDANT_ values; any other unknown text becomes NONE.
		try
		{	
			string typeText = data["type"].ToString();
			switch(typeText)
			{
				case "ANIMAL":
					Type = typesOf.FONDANT_ANIMAL;
					break;
				case "FANCY":
					Type = typesOf.FONDANT_FANCY;
					break;
				case "PLAIN":
					Type = typesOf.FONDANT_PLAIN;
					break;
				case "PILLOW":
					Type = typesOf.FONDANT_PILLOW;
					break;
				case "STRIPES":
					Type = typesOf.FONDANT_STRIPES;
					break;
				case "CANDY":
					Type = typesOf.CANDY;
					break;
				case "FRUIT":
					Type = typesOf.FRUIT;
					break;
				case "GENERAL":
					Type = typesOf.GENERAL;
					break;
				case "SPRINKLES":
					Type = typesOf.SPRINKLES;
					break;
				case "TOPPING":
					Type = typesOf.TOPPING;
					break;
				case "PACK":
					Type = typesOf.PACK;
					break;
				case "SEASON":
					Type = typesOf.SEASON;
					break;
				default:
					Type = typesOf.NONE;
					break;
			}
			// SubType shares the try with type, so a missing subType also resets Type to NONE even
			// when the type text was valid.
			SubType = data["subType"].ToString();
		}
		catch
		{ 
			Type = typesOf.NONE; 
			SubType = string.Empty; 
		}													
		try{ 			Iap = data["iap"].ToString();						}catch {}
		// ReferenceName falls back to Id, so Id has to be settled before this line.
		try				{ ReferenceName = data["referenceName"].ToString(); }
		catch			{ ReferenceName = Id; }

		// An entry with an id but no name takes the id as its name; when both are missing, Id was
		// already set from the empty Name and both stay empty.
		if(string.IsNullOrEmpty(Name))
		{
			Name = Id;
		}
	}
	#endregion

	#region Properties

	/// <summary>
	/// The unique identifier for the Ingredient.
	/// </summary>
	/// <value>The identifier.</value>
	public string Id 			{ get{ return id; } 				set{ id = value; } }		

	/// <summary>
	/// The category that the Ingredient belongs to, such as "General" or "Cupcake".
	/// </summary>
	/// <value>The category.</value>
	public string Category 		{ get{ return category; } 			set{ category = value; } }	

	/// <summary>
	/// The unique name of sprite, such as "Topping_MarshMallowCream.png"
	/// </summary>
	/// <value>The name of the file.</value>
	public string FileName 		{ get{ return fileName; } 			set{ fileName = value; } }

	/// <summary>
	/// The unique name of the icon sprite, such as "Topping_MarshMallowCream_Icon.png".
	/// </summary>
	/// <value>The name of the icon.</value>
	public string IconName 		{ get{ return iconName; } 			set{ iconName = value; } }	

	/// <summary>
	/// The name that should be displayed in its menu items.
	/// </summary>
	/// <value>The name of the display.</value>
	public string DisplayName 	{ get{ return displayName; } 		set{ displayName = value; } }

	/// <summary>
	/// How many stars required for the ingredient to be available.  This is either originally locked or unlocked with IAP
	/// </summary>
	/// <value>The star req.</value>
	public int StarReq 			{ get{ return starReq; }			set{ starReq = value; } }

	/// <summary>
	/// The name of the Ingredient without any development keys preceding it, such as "Topping_MarshMallowCream"
	/// </summary>
	/// <value>The name.</value>
	public string Name 			{ get{ return name; } 				set{ name = value; } }

	/// <summary>
	/// The depth of the Ingredient on the screen.  Useful when sorting the Order of our Objects.
	/// </summary>
	/// <value>The z depth.</value>
	public int ZDepth 			{ get{ return zDepth; } 			set{ zDepth = value; } }	

	/// <summary>
	/// The type that the Ingredient belongs to, such as Candy.  This is good for find all predicates.
	/// </summary>
	/// <value>The type.</value>
	public typesOf Type			{ get{ return type; } 				set{ type = value; } }

	/// <summary>
	/// Compared case-insensitively against the cake shape when a random fondant is picked.
	/// </summary>
	public string SubType		{ get{ return subType; }			set{ subType = value; } }	

	/// <summary>
	/// The original iap that this ingredient (if at all) was tied to. 
	/// </summary>
	/// <value>The iap.</value>
	public string Iap			{ get{ return iap; } 				set{ iap = value; } }

	public string ReferenceName
	{
		get{ return referencename; }
		set{ referencename = value; }
	}
	#endregion

	#region Methods	

	/// <summary>
	/// Determines whether this ingredient should be locked.
	/// </summary>
	/// <returns><c>true</c> if this instance should lock; otherwise, <c>false</c>.</returns>
	public bool ShouldLock()
	{
		// A null Iap never locks, but an empty one still reaches HasIAP.
		if(Iap != null)
		{
			// Fantastic_Fruit_Pack items are never locked, even when the player does not own that
			// pack.
			return !(User.Instance.HasIAP(Iap) || Iap == "Fantastic_Fruit_Pack");
		}
		return false;
	}

	/// <summary>
	/// Ties fondants that have no IAP yet to one.
	/// </summary>
	public void DoubleCheckIap()
	{
		// Only items loaded as FONDANT get a pack assigned; a fondant type on a decoration is left
		// alone.
		if(GeneralType == IngredientCatalog.IngredientType.FONDANT)
			AttachFondantToIAP();
	}

	/// <summary>
	/// In the original version of Pastry Chef 2, most IAPs were given to players as they switched from the old IAP system of Cookie Jam.
	/// However, we needed to randomly assign certain fondants to IAPs as they were completely new and unique from what players were awarded.
	/// Based on the type from the JSON data, we can arbitrarily choose which IAP that it will be tied to.  If it's already attached to one
	/// for some reason, like if a eggs fondant of animal type somehow is already attached to an IAP, we skip it.
	/// </summary>
	private void AttachFondantToIAP()
	{
		// An existing Iap is kept, so the data can override these defaults.
		if(string.IsNullOrEmpty(Iap))
		{
			// NONE and the non-fondant types keep an empty Iap.
			switch(type)
			{
				case typesOf.FONDANT_ANIMAL:
					Iap = "Totally_Diva_Pack";
					break;
				case typesOf.FONDANT_FANCY:
					Iap = "Fancy_Flower_Pack";
					break;
				case typesOf.FONDANT_PILLOW:
					Iap = "Totally_Diva_Pack";
					break;
				case typesOf.FONDANT_PLAIN:
					// Plain fondants go to the pack that ShouldLock never locks, so they stay
					// usable by everyone.
					Iap = "Fantastic_Fruit_Pack";
					break;
				case typesOf.FONDANT_STRIPES:
					Iap = "Chocolate_Wonder_Pack";
					break;
			}
		}
	}

	#endregion
}
