/*
 * Builds asset paths for ingredient textures and loads them through AssetManager's bundle lookup.
 * Each path joins a fixed root, a cake or cupcake directory, a per-category folder, and the item's
 * file or icon name with an "_SD" suffix. The directory properties, the path builders and the
 * loaders all share one category-to-folder mapping. Adding a category therefore means extending
 * GetFolderForCategory, GetFolderForCategoryWithSlash and CanLoadTexture together.
 */
using UnityEngine;
using System.Collections.Generic;
using com.ootii.Messages;

// this class is used to translate ingredients into texture paths for use in sprites and icons
// it relies on a convention where each type of item has a unique directory.

public class IngredientTextureLoader : MonoBehaviour {

	private  const string TexturePath = "Textures/PastryChef/";
	private  const string BaseResolutionDir = "sd/";
	private  const string ResolutionTag = "_SD";
	private  const string CakeDir = "Cake_Items/";
	private  const string CupCakeDir = "CupCakeItems/";
	private  const string PreviewDir = "Icons/";

	//
	// properties of interest
	//
	public static string CakeFrostingDir {
		get {
			// Resolves to "Textures/PastryChef/Cake_Items/Frosting/"; the other properties follow
			// the same pattern of root, product directory and folder.
			return TexturePath + CakeDir + GetFolderForCategoryWithSlash (IngredientCatalog.IngredientType.FROSTING);
		}
	}

	public static string CupCakeFrostingDir {
		get {
			return TexturePath + CupCakeDir + GetFolderForCategoryWithSlash (IngredientCatalog.IngredientType.FROSTING);
		}	
	}

	public static string DipDir {
		get {
			return TexturePath + CupCakeDir + GetFolderForCategoryWithSlash (IngredientCatalog.IngredientType.DIP);
		}	
	}

	public static string CakeFlavorDir {
		get {
			return TexturePath + CakeDir + GetFolderForCategoryWithSlash (IngredientCatalog.IngredientType.FLAVOR);
		}
	}

	public static string CupCakeFlavorDir {
		get {
			return TexturePath + CupCakeDir + GetFolderForCategoryWithSlash (IngredientCatalog.IngredientType.FLAVOR);
		}	
	}

	public static string CakeBatterDir {
		get {
			// Batter is not in the category mapping, so its folder is written out here.
			return TexturePath + CakeDir + "Batter/";
		}
	}

	public static string CupCakeBatterDir {
		get {
			return TexturePath + CupCakeDir + "Batter/";
		}	
	}

	public static string CakePanDir {
		get {
			return TexturePath + CakeDir + GetFolderForCategoryWithSlash (IngredientCatalog.IngredientType.PAN);
		}
	}
	
	//
	//
	//

	// return a path to a given texture.
	public static string GetItemTexturePath(Ingredient ingredient, bool isCake=true, string cakeShape="") {

		// this will be used for batter items
		string path = TexturePath;
		if (isCake) {
			path += CakeDir;
		} else {
			path += CupCakeDir;
		}
		// A cake frosting with FileName "F" gives "Textures/PastryChef/Cake_Items/Frosting/F_SD".
		// An unmapped category adds an empty folder, which leaves the file name directly under the
		// product directory.
		path += GetFolderForCategoryWithSlash (ingredient.GeneralType) + ingredient.FileName;
		path += ResolutionTag;
		Debug.Log (" GetItemTexturePath = " + path);
		return path;
	}

	/// <summary>
	/// The shape text is normalised, then the item or icon path is loaded from the asset bundle. A
	/// missing asset is logged and null is returned, so callers must handle null.
	/// </summary>
	public static Texture2D GetItemTexture(Ingredient ingredient, bool isIcon=false, bool isCake=true, string cakeShape="")
	{
		if(!string.IsNullOrEmpty(cakeShape))
		{
			cakeShape = SafeCakeShape(cakeShape);
		}

		string path = !isIcon ? GetItemTexturePath(ingredient, isCake, cakeShape) 
			: GetIconTexturePath(ingredient, isCake, cakeShape);
		Debug.Log("Loaded " + path);
		Texture2D texture = (Texture2D)AssetManager.Instance.GetAssetFromBundle(path);
		if (texture == null) {
            Debug.LogError("Could not load texture at path " + path);
		}
		return texture;
	}
	
	/// <summary>
	/// Tests heart, then square, then round, in lower or capitalised form, so "RoundHeart" gives
	/// "heart". Text naming none of them, or using other casings, yields an empty string.
	/// </summary>
	private static string SafeCakeShape(string receivedShape)
	{
		if(receivedShape.Contains("heart") || receivedShape.Contains("Heart"))
		{
			return "heart";
		}
		else if(receivedShape.Contains("square") || receivedShape.Contains("Square"))
		{
			return "square";
		}
		else if(receivedShape.Contains("round") || receivedShape.Contains("Round"))
		{
			return "round";
		}

		return string.Empty;
	}

	// return a path to a given texture named with the icon naming convention.
	public static string GetIconTexturePath(Ingredient ingredient, bool isCake=true, string cakeShape="") {

		// this will be used for buttons
		string path = TexturePath;
		// For cakes, the lower-cased shape plus "/" is appended directly after the category folder
		// name, so the default empty shape and IconName "I" give
		// "Textures/PastryChef/Cake_Items/Frosting/I_SD". For cupcakes, the folder name is joined
		// directly to "Icons/".
		if (isCake) {
			path += CakeDir;
			path += GetFolderForCategory (ingredient.GeneralType);
		} else {
			path += CupCakeDir;
			path += GetFolderForCategory (ingredient.GeneralType) + PreviewDir;
		}
		if (isCake && (cakeShape != null)) {
			path += cakeShape.ToLower () + "/";
		}
		Debug.Log (" GetIconTexturePath = " + path);
		path += ingredient.IconName + ResolutionTag;
		return path;
	}

	/// <summary>
	/// Uses the same mapping as GetFolderForCategoryWithSlash without the trailing slash; unknown
	/// types log an error and return an empty string.
	/// </summary>
	private static string GetFolderForCategory(IngredientCatalog.IngredientType type) {
		switch (type) {
			case IngredientCatalog.IngredientType.DIP:
				return "Dips";
			case IngredientCatalog.IngredientType.FONDANT:
				return "CakeFondants";
			case IngredientCatalog.IngredientType.FROSTING:
				return "Frosting";
			case IngredientCatalog.IngredientType.LINER:
				return "Cups";
			case IngredientCatalog.IngredientType.PAN:
				return "CakePans";
			case IngredientCatalog.IngredientType.FLAVOR:
				return "Cakes";
			default:
				Debug.LogError("GetFolderForCategory NYI for type " + type);
				return string.Empty;
		}
	}

	private static string GetFolderForCategoryWithSlash(IngredientCatalog.IngredientType type) {
		switch (type) {
			case IngredientCatalog.IngredientType.DIP:
				return "Dips/";
			case IngredientCatalog.IngredientType.FONDANT:
				return "CakeFondants/";
			case IngredientCatalog.IngredientType.FROSTING:
				return "Frosting/";
			case IngredientCatalog.IngredientType.LINER:
				return "Cups/";
			case IngredientCatalog.IngredientType.PAN:
				return "CakePans/";
			case IngredientCatalog.IngredientType.FLAVOR:
				return "Cakes/";
			default:
				Debug.LogError("GetFolderForCategory NYI for type " + type);
				return string.Empty;
		}
	}

	// return true if this type can currently have its texture loaded according to filename convention.
	public static bool CanLoadTexture(IngredientCatalog.IngredientType type) {
		// Returns true for exactly the six categories the folder mappings know.
		switch (type) {
		case IngredientCatalog.IngredientType.DIP:
			return true;
		case IngredientCatalog.IngredientType.FONDANT:
			return true;
		case IngredientCatalog.IngredientType.FROSTING:
			return true;
		case IngredientCatalog.IngredientType.LINER:
			return true;
		case IngredientCatalog.IngredientType.PAN:
			return true;
		case IngredientCatalog.IngredientType.FLAVOR:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Uses the first catalog fondant whose Type and SubType equal the arguments and loads its
	/// full-size cake texture; returns null when none match.
	/// </summary>
	public static Texture2D GetFondantDemoTexture(Ingredient.typesOf type, string shape) {
		List<Ingredient> options = IngredientCatalog.Instance.FindAll (x => x.Type == type && x.SubType == shape, IngredientCatalog.IngredientType.FONDANT);
		if (options.Count > 0) {
			return IngredientTextureLoader.GetItemTexture (options [0], false, true, shape);
		} else {
			return null;
		}
	}

	// must return the version of the texture that can be over a cake instead of the texture that
	// has a transparent cake.
	public static Texture2D GetFlavorDisplayTexture(Ingredient ingredient, bool isCake=true, string cakeShape="") {
		// Unlike the icon path, the icon name has "Icon_" stripped, and a bundle miss falls back
		// to Resources.Load on the same path before giving up with null. Cake paths always end the
		// folder part with "/", with or without a shape. For example, a cake flavor with IconName
		// "Icon_X" and no shape resolves to "Textures/PastryChef/Cake_Items/Cakes/X_SD".
		string path = TexturePath;

		if (!string.IsNullOrEmpty(cakeShape)) {
			cakeShape = SafeCakeShape(cakeShape);
		}

		if (isCake) {
			path += CakeDir;
			path += GetFolderForCategory (ingredient.GeneralType);
		} else {
			path += CupCakeDir;
			path += GetFolderForCategoryWithSlash(ingredient.GeneralType);
		}
		if (!string.IsNullOrEmpty (cakeShape)) {
			path += cakeShape + "/";
		} else if (isCake) {
			path += "/";
		}
		path += ingredient.IconName.Replace ("Icon_", string.Empty) + ResolutionTag;
		Debug.Log (" *** IngredientTextureLoader (GetFlavorDisplayTexture) laoding path " + path);
		Texture2D texture = (Texture2D)AssetManager.Instance.GetAssetFromBundle(path);
		if(texture == null)
		{
			texture = (Texture2D)Resources.Load(path);
			Debug.Log("could not get " + path);
		}
		if (texture == null) {
            Debug.LogError("Could not load texture at path " + path);
		}
		return texture;
	}

}
