/*
 * Judges the player's recorded choice for one required ingredient as right, wrong or not yet made,
 * and shows a check or cross to match. Init resolves the required entry to an Ingredient and sets
 * a shape-matched silhouette through SetSilhouet. It then asks GetIngredientPositionInChoices
 * which slots of the session's choice list belong to that category, and compares each of those
 * slots with the ingredient name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IngredientPreviewScript : MonoBehaviour {

	public GameObject silhouette;
	public GameObject checkMark;
	public GameObject xMark;

	public Texture2D cupcakeSilhouet;
	public Texture2D cakeHeartSilhouet;
	public Texture2D cakeRoundSilhouet;
	public Texture2D cakeSquareSilhouet;
	private bool show = false;

	/// <summary>
	/// RIGHT needs every slot to match, and the first mismatch gives WRONG. Null choices, a slot
	/// past the end of the list or no known slot give NONE and leave the marks unchanged.
	/// </summary>
	public ChoiceState Init(Product product, int index) {
		string ingredientName = product.Required [index];
		// Drops the first character, so "Abcde" becomes "bcde"; an empty entry would throw here.
		ingredientName = ingredientName.Substring (1, ingredientName.Length - 1);
		Debug.Log ("Ingredient Name: " + ingredientName);
		if ((ingredientName.Contains ("lavor")) && (product.Type == "cupcake")) {
			ingredientName = ingredientName.Replace ("_Cupcake", string.Empty);
		}
		// This is a substring match on Id, so the first item whose Id contains the name is used.
		Ingredient myIngredient = product.ItemsList.Find (x => x.Id.Contains (ingredientName));
		IngredientCatalog.IngredientType myType = myIngredient.GeneralType;
		SetSilhouet (product, myType);

		if (GameSessionManager.Instance.currentProductItemChoices != null) {	// this can be null if we get here from a back button

			// the ingredient positions are fixed depending on type - cakeX and cupcake
			List<int> pos = GetIngredientPositionInChoices (ingredientName, product.Type);

			// Fondant is compared by file name minus Heart, Square and Round, so it matches
			// whichever cake shape it was picked for.
			if (myType == IngredientCatalog.IngredientType.FONDANT) {
				ingredientName = myIngredient.FileName;
				ingredientName = ingredientName.Replace ("Heart", string.Empty);
				ingredientName = ingredientName.Replace ("Square", string.Empty);
				ingredientName = ingredientName.Replace ("Round", string.Empty);
			}

			// Every position is checked: the extra fondant and frosting slots of multi-tier cakes
			// must all match for the choice to count as right.
			for (int i = 0; i < pos.Count; i++) {
				Debug.Log ("Attempting to look at position " + pos[i] + " in choices");
				// A slot at or beyond the choice count means that step isn't reached yet, so NONE
				// is returned even after earlier slots matched.
				if (GameSessionManager.Instance.currentProductItemChoices.Count > pos[i]) {
					Debug.Log ("Does " + GameSessionManager.Instance.currentProductItemChoices [pos[i]] + " contain " + ingredientName);
					if (GameSessionManager.Instance.currentProductItemChoices [pos[i]].Contains (ingredientName)) {
						Debug.Log ("Item chosen was CORRECT");

					} else {
						Debug.Log ("Item chosen was WRONG");
						checkMark.SetActive (false);
						xMark.SetActive (true);
						return ChoiceState.WRONG;
					}
				} else {
					Debug.Log ("Choice not made yet");
					return ChoiceState.NONE;
				}
			}
			if (pos.Count > 0) {
				checkMark.SetActive (true);
				xMark.SetActive (false);
				return ChoiceState.RIGHT;
			}
		}
		return ChoiceState.NONE;
	}

	/// <summary>
	/// Only fondant or frosting on cakes, and dip, liner or frosting on cupcakes, swap the texture;
	/// other types keep the previous one.
	/// </summary>
	private void SetSilhouet(Product product, IngredientCatalog.IngredientType myType) {
		if (product.Type == "cupcake") {
			if (myType == IngredientCatalog.IngredientType.DIP || myType == IngredientCatalog.IngredientType.LINER || myType == IngredientCatalog.IngredientType.FROSTING) {
				silhouette.GetComponent<UITexture> ().mainTexture = cupcakeSilhouet;
			}

		} else {
			// The first of the exact Ids "heart", "round" and "square" found in ItemsList, tested
			// in that order, picks the cake silhouette.
			if (product.ItemsList.Exists (x => x.Id == "heart")) {
				if (myType == IngredientCatalog.IngredientType.FONDANT || myType == IngredientCatalog.IngredientType.FROSTING) {
					silhouette.GetComponent<UITexture>().mainTexture = cakeHeartSilhouet;
				}
			} else if (product.ItemsList.Exists (x => x.Id == "round")) {
				if (myType == IngredientCatalog.IngredientType.FONDANT || myType == IngredientCatalog.IngredientType.FROSTING) {
					silhouette.GetComponent<UITexture>().mainTexture = cakeRoundSilhouet;
				}
			} else if (product.ItemsList.Exists (x => x.Id == "square")) {
				if (myType == IngredientCatalog.IngredientType.FONDANT || myType == IngredientCatalog.IngredientType.FROSTING) {
					silhouette.GetComponent<UITexture>().mainTexture = cakeSquareSilhouet;
				}
			} 
		}
	}

	/// <summary>
	/// Looks the ingredient up in the session's current product but takes the tier from the type
	/// argument. Cupcake slots are flavor 0, liner 1, frosting 2 and dip 3; cake slots are flavor
	/// 0, pan 1, fondant 2 and frosting 3.
	/// </summary>
	private List<int> GetIngredientPositionInChoices(string ingredient, string type) {
		List<int> posReturn = new List<int>();

		Product myProduct = GameSessionManager.Instance.currentProduct;
		Ingredient myIngredient = GameSessionManager.Instance.currentProduct.ItemsList.Find (x => x.Id.Contains (ingredient));
		if (myProduct.Type == "cupcake") {
			if (myIngredient.GeneralType == IngredientCatalog.IngredientType.FLAVOR) {
				Debug.Log ("Ingredient is: flavor");
				posReturn.Add (0);
				return posReturn; // flavor
			} else if (myIngredient.GeneralType == IngredientCatalog.IngredientType.LINER) {
				Debug.Log ("Ingredient is: liner");
				posReturn.Add (1);
				return posReturn; // liner
			} else if (myIngredient.GeneralType == IngredientCatalog.IngredientType.FROSTING) {
				Debug.Log ("Ingredient is: frosting");
				posReturn.Add (2);
				return posReturn; // frosting
			} else if (myIngredient.GeneralType == IngredientCatalog.IngredientType.DIP) {
				Debug.Log ("Ingredient is: dip");
				posReturn.Add (3);
				return posReturn; // dip
			}
		} else {
			if (myIngredient.GeneralType == IngredientCatalog.IngredientType.FLAVOR) {
				posReturn.Add (0);
				return posReturn; // flavor
			} else if (myIngredient.GeneralType == IngredientCatalog.IngredientType.PAN) {
				posReturn.Add (1);
				return posReturn; // pan
			} else if (myIngredient.GeneralType == IngredientCatalog.IngredientType.FONDANT) {
				posReturn.Add (2);
				// Tiered cakes add a slot: a "cake2" fondant gives [2, 4] and a "cake3" fondant
				// gives [2, 6].
				if (type == "cake2") {
					posReturn.Add (4);
				}
				if (type == "cake3") {
					posReturn.Add (6);
				}
				return posReturn; // fondant
			} else if (myIngredient.GeneralType == IngredientCatalog.IngredientType.FROSTING) {
				posReturn.Add (3);
				// Frosting works the same way: "cake2" gives [3, 5] and "cake3" gives [3, 7].
				if (type == "cake2") {
					posReturn.Add (5);
				}
				if (type == "cake3") {
					posReturn.Add (7);
				}
				return posReturn; // frosting
			}
		}
		// Reached when the category has no slot for the product kind, such as a PAN ingredient in
		// a cupcake.
		Debug.Log ("ERROR: Coudn't determine category of the ingredient!");
		return posReturn; // error
	}

	public enum ChoiceState {
		RIGHT,
		WRONG,
		NONE
	};
}
