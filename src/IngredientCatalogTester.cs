/*
 * A debug GUI that lists ingredient file names from the IngredientCatalog singleton. It has one
 * button per type index 0 to 9, a button for all ingredients and a heart animal-fondant filter,
 * and it writes every result into one label.
 */
using UnityEngine;

public class IngredientCatalogTester : MonoBehaviour {
	IngredientCatalog catalog;

	string output;

	void Awake()
	{
		catalog = IngredientCatalog.Instance;
	}

	void OnGUI()
	{
		GUILayout.BeginHorizontal();

		for (int i = 0; i < 10; i++)
		{
			// The indices 0 through 9 are cast straight to IngredientType, and the enum's ToString
			// becomes the button text.
			if (GUILayout.Button(((IngredientCatalog.IngredientType)i).ToString()))
			{
				var ingredients = catalog.GetAllIngredientsOfType((IngredientCatalog.IngredientType)i);

				if (ingredients != null)
				{
					output = ((IngredientCatalog.IngredientType)i) + ": \n";
					// File names are joined with no separator.
					foreach (var ing in ingredients)
						output += ing.FileName;
				}
				else
					output = "NONE!";
			}
		}

		if (GUILayout.Button("All..."))
		{
			var all = catalog.GetAllIngredients();

			if (all != null)
			{
				output = "All: \n";
				foreach (var ing in all)
					output += ing.FileName;
			}
		}

		GUILayout.EndHorizontal();

		if (GUILayout.Button("Animal Fondants"))
		{	// Fondant + Animal
			// This button appends to whatever output already holds instead of replacing it.
			var animFondants = IngredientCatalog.Instance.FindAll( x => x.Type == Ingredient.typesOf.FONDANT_ANIMAL && x.SubType == "Heart", IngredientCatalog.IngredientType.FONDANT);

			foreach (var x in animFondants)
				output += x.FileName;
		}

		GUI.Label( new Rect(0, 25, Screen.width, Screen.height ), output );
	}
}
