/*
 * A frosting choice. It shows a preview texture matching the chosen cake pan, and on click fills
 * in any missing cake defaults and records the frosting. It then hides the selector, starts
 * FrostingSequence.SelectFrosting, logs a content click and tracks ingredient use.
 */
using UnityEngine;
using System.Collections;

public class FrostingSelection : MonoBehaviour {

	public string itemName;
	public string textureName;
	public bool isACupcake;
	public Ingredient ingredientRef;

	void Start()
	{
		StartCoroutine("moveDown");
	}

	/// <summary>
	/// After 0.25 s, cupcake options are lowered to a local y of -13; other options stay put.
	/// </summary>
	public IEnumerator moveDown()
	{
		yield return new WaitForSeconds(0.25f);
		if(isACupcake)
		{
			transform.localPosition = new Vector3(transform.localPosition.x, -13f,transform.localPosition.z);
		}
	}

	/// <summary>
	/// The last CakePan choice decides the shape; with none, or an unknown one, Heart is used. For
	/// example, CakePan_Round builds the path CakeFrostingDir + textureName + "Round_" + resolution
	/// type.
	/// </summary>
	public void ShowCorrectTexture()
	{
		string cakeShape = "Heart";
		foreach(string s in Singleton<GameSessionManager>.Instance.currentProductItemChoices)
		{
			if(s.Contains("CakePan"))
			{
				switch(s)
				{
				case "CakePan_Heart":
					cakeShape = "Heart";
					break;
				case "CakePan_Round":
					cakeShape = "Round";
					break;
				case "CakePan_Square":
					cakeShape = "Square";
					break;
				}
			}
		}

        GetComponent<UITexture>().mainTexture = Resources.Load(IngredientTextureLoader.CakeFrostingDir + textureName + cakeShape + "_" + ResolutionManager.CurrentResolutionType().ToString()) as Texture2D;
	}

	void OnClick()
	{
		bool cakePan = false, cakeFlavor = false;
		
		
		// For non-cupcake products, a missing flavor becomes Flavor_Blueberry and a missing pan
		// CakePan_Round, added before the frosting.
		if(!Singleton<GameSessionManager>.Instance.currentProduct.Type.Contains("cupcake"))
		{

			foreach(string s in Singleton<GameSessionManager>.Instance.currentProductItemChoices)
			{
				if(s.Contains("CakePan"))
				{
					cakePan = true;	
				}
				if(s.Contains("Flavor"))
				{
					cakeFlavor = true;	
				}
			}


			if(cakeFlavor == false)
			{
					Singleton<GameSessionManager>.Instance.AddKeyIngredient("Flavor_Blueberry");
			}

			if(cakePan == false)
			{
					Singleton<GameSessionManager>.Instance.AddKeyIngredient("CakePan_Round");
			}
		}

		// Setting skipFireworks makes WinSequence leave out the fireworks and the gliss sound.
		Singleton<GameSessionManager>.Instance.skipFireworks = true;
		Singleton<GameSessionManager>.Instance.AddKeyIngredient(itemName);
		
		this.gameObject.transform.parent.parent.transform.parent.GetComponent<GenericScrollableSelector>().Hide();
		GameObject.Find("FrostingSetup").GetComponent<FrostingSequence>().StartCoroutine("SelectFrosting");
		
		// track down event
		Product p = Singleton<GameSessionManager>.Instance.currentProduct;
		Singleton<MyTreasureDataPlugin>.Instance.TD_Event_content_clicked(p.DisplayMsg, p.isFreePlay ? "Free Play" : "Regular", "PastryChef", SceneNames.BakingScene, itemName, "N/A");

		if (ingredientRef != null)
			IngredientTracker.TrackIngredientUsed (ingredientRef);
	}
}
