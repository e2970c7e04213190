/*
 * Reports an ingredient's use to analytics as up to three funnel events, one each for its name,
 * general type and subtype. Each event is named "<value>_used" under "Ingredient_Use", and a null
 * ingredient sends nothing.
 */
using UnityEngine;

public class IngredientTracker {

	public static void TrackIngredientUsed(Ingredient ingredient)
	{
		if(ingredient != null)
		{
			if(!string.IsNullOrEmpty(ingredient.Name))
			{
				TrackIngredientName(ingredient.Name);
			}
			
			if(!string.IsNullOrEmpty(ingredient.GeneralType.ToString()))
			{
				TrackIngredientType(ingredient.GeneralType.ToString());
			}
			// Subtype NONE is skipped, so untyped ingredients send at most two events.
			if(!string.IsNullOrEmpty(ingredient.Type.ToString()) && ingredient.Type != Ingredient.typesOf.NONE)
			{
				TrackIngredientSubtype(ingredient.Type.ToString());
			}
		}
	}
	
	private static void TrackIngredientName(string ingredientName)
	{
		Analytics.KontagentDictionaryTracker("Funnel",ingredientName+"_used", null, "Ingredient_Use",null,null);
	}
	
	private static void TrackIngredientType(string ingredientType)
	{
		Analytics.KontagentDictionaryTracker("Funnel",ingredientType+"_used", null, "Ingredient_Use",null,null);
	}

	private static void TrackIngredientSubtype(string ingredientSubType)
	{
		Analytics.KontagentDictionaryTracker("Funnel",ingredientSubType+"_used", null, "Ingredient_Use",null,null);
	}
}
