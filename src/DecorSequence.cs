/*
 * Opens the decoration picker: activates the selector, checks the current recipe's DECORATION
 * ingredients, then shows it.
 */
using UnityEngine;

public class DecorSequence : MonoBehaviour {

	public SideSelectionDialogDecoration scrollSelect;

	public void InitiateSequence()
	{
		scrollSelect.gameObject.SetActive(true);
		DisplayDecorSelection();
	}

	public void DisplayDecorSelection()
	{
        RecipeDisplayCheck.CheckRecipe(Singleton<GameSessionManager>.Instance.currentProduct, IngredientCatalog.IngredientType.DECORATION);
		scrollSelect.Show();
	}
	
}
