/*
 * Sets a particle system's start color from a list of choices. The first choice containing
 * "Flavor" picks a batter color, and a list with no such choice falls back to the "Default" entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class SplatterEffect : MonoBehaviour 
{
	/// <summary>
	/// Colors are 8-bit channel values divided by 255, with alpha left at 1.
	/// </summary>
	private Dictionary<string, Color> batterColorDictionary = new Dictionary<string, Color>(){
		{ "Default", new Color(251f/255f, 198f/255f, 108f/255f) },
		{ "Flavor_Vanilla", new Color(251f/255f, 198f/255f, 108f/255f) },
		{ "Flavor_Strawberry", new Color(254f/255f, 182f/255f, 188f/255f) },
		{ "Flavor_Strawberry_Cupcake", new Color(254f/255f, 182f/255f, 188f/255f) },
		{ "Flavor_Lemon", new Color(250f/255f, 193f/255f, 45f/255f) },
		{ "Flavor_Lemon_Cupcake", new Color(250f/255f, 193f/255f, 45f/255f) },
		{ "Flavor_Chocolate", new Color(68f/255f, 23f/255f, 3f/255f) },
		{ "Flavor_Chocolate_Cupcake", new Color(68f/255f, 23f/255f, 3f/255f) },
		{ "Flavor_Orange", new Color(249f/255f, 149f/255f, 9f/255f) },
		{ "Flavor_Blueberry", new Color(183f/255f, 196f/255f, 254f/255f) },
		{ "Flavor_Confetti_Cupcake", new Color(245f/255f, 192f/255f, 100f/255f) },
		{ "Flavor_RedVelvet_Cupcake", new Color(112f/255f, 3f/255f, 3f/255f) }
	};
	
	
	public void SetColor(List<string> choices)
	{
		for (int i = 0; i < choices.Count; i++)
		{
			// The match is a case-sensitive substring test. With choices "Topping_Sprinkles" and
			// "Flavor_Lemon", the second is used; a flavor not in the dictionary, such as
			// "Flavor_Mint", gets the default color.
			if (choices[i].Contains("Flavor"))
			{
				ColorByFlavor(choices[i]);
				return;
			}
		}
		
		ColorByFlavor("Default");
	}
	
	private void ColorByFlavor(string flavor)
	{
		Color retColor;
		
		if (batterColorDictionary.ContainsKey(flavor))
			retColor = batterColorDictionary[flavor];
		else
			retColor = batterColorDictionary["Default"];


        ParticleSystem particleSys = GetComponent<ParticleSystem>();
        particleSys.startColor = retColor;
	}
}
