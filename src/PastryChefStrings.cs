/*
 * Holds the string ids for cake and cupcake ingredients: flavors, frostings, fondants, pans,
 * styles, dips and liners. The cake flavor and pan ids are const, while the rest are static fields
 * that can be reassigned at runtime and are read at each use rather than compiled into callers.
 * Several ids are shared between cake and cupcake fields or differ from their field names, so code
 * that compares ingredients must go by the values.
 */
using UnityEngine;

public class PastryChefStrings
{
	#region getingredientstringcake
	/// OOP version of IngredientString lookups
	/// Stairs, cake, flavors:
	public const string CakeFlavor_Blueberry = "Flavor_Blueberry";
	/// <summary>
	/// Cake flavor values carry no cake prefix, so the chocolate, orange, strawberry, lemon and
	/// vanilla cake flavors hold the same strings as their cupcake counterparts.
	/// </summary>
	public const string CakeFlavor_Chocolate = "Flavor_Chocolate";
	public const string CakeFlavor_Orange = "Flavor_Orange";
	public const string CakeFlavor_Strawberry = "Flavor_Strawberry";
	public const string CakeFlavor_Lemon = "Flavor_Lemon";
	public const string CakeFlavor_Vanilla = "Flavor_Vanilla";
	/// Stairs, cake, frostings
	public static string CakeFrosting_Doilie = "CakeFrosting_Doilie";
	public static string CakeFrosting_DoiliePink = "CakeFrosting_DoiliePink";
	public static string CakeFrosting_Blueberry = "CakeFrosting_Blueberry";
	public static string CakeFrosting_Chocolate = "CakeFrosting_Chocolate";
	public static string CakeFrosting_Pink = "CakeFrosting_Pink";
	/// <summary>
	/// The field is named White but holds the vanilla cake frosting id.
	/// </summary>
	public static string CakeFrosting_White = "CakeFrosting_Vanilla";
	public static string CakeFrosting_Snow = "CakeFrosting_Snow";
	/// Stairs, cake, fondant
	public static string CakeFondant_Blueberry = "Fondant_Blueberry";
	public static string CakeFondant_Chocolate = "Fondant_Chocolate";
	public static string CakeFondant_Caramel = "Fondant_Caramel";
	public static string CakeFondant_Orange = "Fondant_Orange";
	public static string CakeFondant_Strawberry = "Fondant_Strawberry";
	public static string CakeFondant_Lemon = "Fondant_Lemon";
	public static string CakeFondant_Vanilla = "Fondant_Vanilla";
	public static string CakeFondant_White = "Fondant_White";
	public static string CakeFondant_Blue = "Fondant_Blue";
	public static string CakeFondant_Pink = "Fondant_Pink";
	public static string CakeFondant_Purple = "Fondant_Purple";
	/// Stairs, cake, shape
	public const string CakePan_Round = "CakePan_Round";
	/// <summary>
	/// Pan ids all start with "CakePan_". RandomCake strips that prefix to get the shape it passes
	/// when picking a fondant, so CakePan_Heart yields "Heart".
	/// </summary>
	public const string CakePan_Heart = "CakePan_Heart";
	public const string CakePan_Square = "CakePan_Square";
	/// Stairs, cake, style
	public static string CakeStyle_Animal = "Style_Animal";
	/// <summary>
	/// Style values use a "Style_" prefix without any cake name.
	/// </summary>
	public static string CakeStyle_Fancy = "Style_Fancy";
	public static string CakeStyle_Plain = "Style_Plain";
	public static string CakeStyle_Pillow = "Style_Pillow";
	public static string CakeStyle_Stripes = "Style_Stripes";
	#endregion
	
	#region getingredientstringcupcake
	/// Stairs, cupcake: flavors
	public static string CupcakeFlavor_Redvelvet = "Flavor_Redvelvet";
	/// <summary>
	/// Holds the same value as CakeFlavor_Chocolate, so a flavor id alone doesn't show whether it
	/// was meant for a cake or a cupcake.
	/// </summary>
	public static string CupcakeFlavor_Chocolate = "Flavor_Chocolate";
	public static string CupcakeFlavor_Orange = "Flavor_Orange";
	public static string CupcakeFlavor_Strawberry = "Flavor_Strawberry";
	public static string CupcakeFlavor_Lemon = "Flavor_Lemon";
	public static string CupcakeFlavor_Vanilla = "Flavor_Vanilla";
	/// Stairs, cupcake: frostings
	public static string CupcakeFrosting_Blueberry = "CupcakeFrosting_Blueberry";
	/// <summary>
	/// Unlike flavors, frosting ids carry separate "CupcakeFrosting_" and "CakeFrosting_" prefixes.
	/// </summary>
	public static string CupcakeFrosting_Buttercream = "CupcakeFrosting_Buttercream";
	public static string CupcakeFrosting_Chocolate = "CupcakeFrosting_Chocolate";
	public static string CupcakeFrosting_Lemon = "CupcakeFrosting_Lemon";
	public static string CupcakeFrosting_Orange = "CupcakeFrosting_Orange";
	public static string CupcakeFrosting_Strawberry = "CupcakeFrosting_Strawberry";
	public static string CupcakeFrosting_Vanilla = "CupcakeFrosting_Vanilla";
	public static string CupcakeFrosting_DualFlavors = "CupcakeFrosting_DualFlavors";
	/// Stairs, cupcakes: dips
	public static string CupcakeDips_Berry = "CupcakeDips_Berry";	
	/// <summary>
	/// Dip ids, like cupcake frostings, carry a cupcake prefix.
	/// </summary>
	public static string CupcakeDips_Caramel = "CupcakeDips_Caramel";
	public static string CupcakeDips_Chocolate = "CupcakeDips_Chocolate";
	public static string CupcakeDips_Lemon = "CupcakeDips_Lemon";
	public static string CupcakeDips_Orange = "CupcakeDips_Orange";
	public static string CupcakeDips_Strawberry = "CupcakeDips_Strawberry";
	/// Stairs, cupcakes: liners
	public static string CupcakeLiner_Standard = "CupcakeLiner_standard";
	public static string CupcakeLiner_Doily = "CupcakeLiner_doily";
	/// <summary>
	/// The field is named Floral but holds the "flowers" liner id.
	/// </summary>
	public static string CupcakeLiner_Floral = "CupcakeLiner_flowers";
	#endregion
}
