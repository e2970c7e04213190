/*
 * Maps six fixed color names to Unity colors, matching names case-insensitively after trimming
 * whitespace.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorDefinitions {
	
	public static Color White = Color.white;
	/// <summary>
	/// Each component is on Unity's 0 to 1 scale, and the three-argument constructor leaves alpha
	/// at 1.
	/// </summary>
	public static Color Pink = new Color(1, .43921568627450980392156862745098f, .79215686274509803921568627451f);
	
	public static Color Purple = new Color(.63137254901960784313725490196078f, .54509803921568627450980392156863f, 1);

	public static Color Blue = new Color(.50196078431372549019607843137255f, .65098039215686274509803921568627f, 1);

	public static Color Green = new Color(.098039215686274509803921568627451f, .83137254901960784313725490196078f, 0);
	
	public static Color Yellow = new Color(1, .87450980392156862745098039215686f, .003921568627450980392156862745098f);
	
	public static bool ColorDefined(string colorName)
	{
		List<string> colorNames = new List<string>(6);
		colorNames.Add("white");
		colorNames.Add("pink");
		colorNames.Add("purple");
		colorNames.Add("blue");
		colorNames.Add("green");
		colorNames.Add("yellow");
		// The input is trimmed and lowercased before comparison, so " Blue " counts as defined; a
		// null name throws on Trim.
		return colorNames.Exists( cn => ( cn == colorName.Trim().ToLower() ) );
	}
	
	public static Color ColorFromString(string colorName)
	{
		// lowercase to always match
		colorName = colorName.Trim().ToLower();
		switch (colorName)
		{
		case "pink":
			return Pink;
		case "purple":
			return Purple;
		case "blue":
			return Blue;
		case "white":
			return White;
		case "yellow":
			return Yellow;
		case "green":
			return Green;
		// Unknown names are logged and fall back to white rather than failing.
		default:
			Debug.Log("No ColorDefinition found for [" + colorName + "]");
			return White;
		}
	}
}
