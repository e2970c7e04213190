using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The sliding ingredient picker of the baking scene (pans, liners, frostings, dips). It slides in
/// and out as a SideSelectionDialog does (Hide switches it off when it is out). InitGrid fills one
/// of its grids with a tile per ingredient, copied from the grid's first child, which is the
/// template and stays hidden.
/// </summary>
public class GenericScrollableSelector : SideSelectionDialog
{
	/// <summary>
	/// Tiles from an earlier fill are removed. Each tile's KeyItemSelect or FrostingSelection gets
	/// the ingredient, and the tile is locked if the player has not unlocked it.
	/// </summary>
	public void InitGrid(List<Ingredient> items, UIGrid grid)
	{
		Transform template = grid.transform.GetChild(0);
		template.gameObject.SetActive(false);
		for (int i = grid.transform.childCount - 1; i > 0; i--)
		{
			GameObject old = grid.transform.GetChild(i).gameObject;
			old.SetActive(false);
			Destroy(old);
		}

		bool isCake = !Singleton<GameSessionManager>.Instance.currentProduct.Type.Contains("cupcake");
		foreach (Ingredient ing in items)
		{
			GameObject tile = NGUITools.AddChild(grid.gameObject, template.gameObject);
			tile.name = ing.ReferenceName;
			tile.SetActive(true);

			UITexture texture = tile.GetComponent<UITexture>();
			if (texture != null)
				texture.mainTexture = IngredientTextureLoader.GetItemTexture(ing, false, isCake);

			KeyItemSelect key = tile.GetComponent<KeyItemSelect>();
			if (key != null)
			{
				key.itemName = ing.ReferenceName;
				key.ingredientRef = ing;
			}
			FrostingSelection frosting = tile.GetComponent<FrostingSelection>();
			if (frosting != null)
			{
				frosting.itemName = ing.ReferenceName;
				frosting.ingredientRef = ing;
				frosting.isACupcake = !isCake;
				frosting.textureName = ing.FileName;
				// Cake frostings show the picked pan's shape.
				if (isCake)
					frosting.ShowCorrectTexture();
			}

			IngredientLockController lockController = tile.GetComponent<IngredientLockController>();
			if (lockController == null)
				lockController = tile.AddComponent<IngredientLockController>();
			lockController.CheckLock(ing, tile, scrollView);
		}

		grid.Reposition();
		if (scrollView != null)
			scrollView.ResetPosition();
	}
}
