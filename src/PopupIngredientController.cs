/*
 * On start, fills the first two ingredient slots with textures for the current product's first and
 * fourth items, and does nothing when no product is set.
 */
using UnityEngine;
using System.Collections.Generic;

using ArabicSupport;
using I2.Loc;

public class PopupIngredientController : MonoBehaviour {


	List<Ingredient> pItem;

	public IngredientItem[] ingredients;


	// Use this for initialization
	void Start () {

		Debug.Log (this.gameObject.name);

		Product p = GameSessionManager.Instance.currentProduct;
		if (p == null)
			return;

		pItem = new List<Ingredient> ();

		string path = "Textures/PastryChef/";

		// Needs at least four entries in ItemsList and two in ingredients.
		Ingredient ing = p.ItemsList [0];
		ingredients[0].InitFromFileName(path+ing.FileName, 0);
		ing = p.ItemsList [3];
		ingredients[1].InitFromFileName(path+ing.FileName, 0);

		path = "Textures/PastryChef/PreviewIcons/";

		for (int i = 0; i < p.ItemsList.Count; i ++) {
		}
	}
}
