/*
 * Opens the recipe popup for the current session product, and CheckRecipe opens it only when the
 * given ingredient type belongs to one of the product's required items.
 */
using UnityEngine;

public class RecipeDisplayCheck 
{
	public static void ShowRecipe()
    {
        GameObject g = MenuManager.GetMenu(StringConstants.MenuNames.RecipePopup);
        
        if (g == null)
        {
            g = MenuManager.LoadMenu(StringConstants.MenuNames.RecipePopup, 1.0f);
            // A freshly loaded popup is placed at (0, -55, 0); an existing one keeps its position.
            g.transform.localPosition = new Vector3(0, -55, 0);
        }

        Product currentProduct = Singleton<GameSessionManager>.Instance.currentProduct;

        // Both paths hide the bake button; free play passes no ProductView.
        if (!currentProduct.isFreePlay)
        {
            g.GetComponent<ProductPrefab_PopUp>().Initialize(currentProduct, false);
        }
        else
        {
            g.GetComponent<ProductPrefab_PopUp>().InitializeRandom(currentProduct, null, false);
        }
    }

    public static void CheckRecipe(Product product, IngredientCatalog.IngredientType type)
    {
        bool required = false;
        for (int i = 0; i < product.ItemsList.Count; i++)
        {
            foreach (string requiredItem in product.Required)
            {
                // required becomes true when any required Id matches an item whose GeneralType
                // equals type.
                if ((requiredItem.Equals(product.GetItemAt(i).Id)) && (type.Equals(product.GetItemAt(i).GeneralType)))
                {
                    required = true;
                }
            }
            if (required) { continue; }
        }
        // When nothing matches, the product's accessory decorations are only logged as warnings
        // and no popup opens.
        if (!required)
        {
            for (int i = 0; i < product.AccesoryCount; ++i)
            {
                AccessoryGroupItem accGroup = product.GetAccesoryAt(i);
                foreach (Ingredient accItem in accGroup.Decorations)
                {
                    Debug.LogWarning(string.Format("AccessoryItem --- Name: {0}, Type: {1}, SubType: {2}",
                        accItem.Name, accItem.Type, accItem.SubType));
                }
            }
        }
        if (required)
        {
            ShowRecipe();
        }
    }
}
