/*
 * Builds the end-of-round score screen for the current product. Start collects the product's
 * required ingredients in list order and spawns one preview icon per ingredient in the grid. It
 * asks each icon's IngredientPreviewScript whether that slot was chosen right, then folds the
 * answers into completedCorrectly. Next it shows the saved screenshot bytes as the hero image and
 * updates the user's play counters. Finally it starts either ScoreSequence or ScoreFreeplay, which
 * wait half a second before recording the finished product and saving user data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreConsole : MonoBehaviour {
	public GameObject starRoot, checkMark, ingredientTemplate, heroPreview;
	public UIGrid requirementGrid;
	GameObject[] requirements;
	List<Ingredient> requiredItem;

	ProductView pview;

	UITexture[] textures;
	public GameObject GameController;
	public UILabel winText, Label;
	public GameObject cakeIng;
	public GameObject cupcakeIng;

	int scoreToShow;
	const int maxScore = 4;

	public ProductView productView;
	public UISprite[] stripes;
	
	List<bool> choicesResults;
	bool completedCorrectly = true;

	// Use this for initialization
	void Start () {
		choicesResults = new List<bool>();

		scoreToShow = 1;

		Singleton<SoundManager>.Instance.PlayRandomEncouragement();

		Product p = Singleton<GameSessionManager>.Instance.currentProduct;
		if (p == null) {
			Debug.LogError("No valid product available");
		}

		// Free play shows no stars
		if (p.isFreePlay) {
			starRoot.SetActive(false);
			productView.Init(p, true, 1.25f);
		}

		// get the items to placed as the required ingredients list. 
		requiredItem = new List<Ingredient>();
		
		// Order follows ItemsList, not Required, and an Id listed twice in Required adds the item
		// twice.
		for (int i = 0; i < p.ItemsList.Count; i++){
			foreach(string id in p.Required) {
				if(id == p.ItemsList[i].Id){
					requiredItem.Add(p.ItemsList[i]);
				}
			}
		}

		//setting the name with the index number of the needed ingredients. 
		requirements = new GameObject[requiredItem.Count];

		for (int i = 0; i < requiredItem.Count; ++i)
		{
			// Any product type other than "cupcake" is treated as a cake for paths and texture
			// lookup.
			string type = p.Type == "cupcake" ? p.Type : "cake";

			string ingredientPath = "Textures/PastryChef/PreviewIcons/" + type
				+ "/" + requiredItem[i].Category + "/sd/";
			
			if (type != "cupcake"){
				ingredientPath += p.ItemsList[3].Id;
				ingredientPath += "/";
			}

			string fileName = requiredItem[i].IconName;

			
			if (type != "cupcake")
				fileName = fileName + "_SD";
			
			ingredientPath += fileName;
			
			// Instantiate the icons for item and grid it..
			requirements[i] = NGUITools.AddChild(requirementGrid.gameObject, ingredientTemplate);
			requirements[i].transform.localScale = Vector3.one * 0.7f;
			requirements[i].name = "Requirement " + i;
			
			UITexture ingredientUITex = requirements[i].GetComponent<UITexture>();
			// ItemsList[3] is read for every product, so the list needs at least four items or
			// this throws.
			ingredientUITex.mainTexture = IngredientTextureLoader.GetItemTexture(
				requiredItem[i], true, type != "cupcake", p.ItemsList[3].Id
			);
			
			// Based on indices per product, verify the selected ing. matches
			Debug.Log(requirements[i].GetComponent<IngredientPreviewScript>().Init(p, i) + " - " + IngredientPreviewScript.ChoiceState.RIGHT);
			// Slot i counts as right only when Init returns RIGHT; every other state counts as
			// wrong.
			if (requirements[i].GetComponent<IngredientPreviewScript>().Init(p, i)
				== IngredientPreviewScript.ChoiceState.RIGHT)
			{
				Debug.Log("Item " + i + " chosen RIGHT");
				choicesResults.Add(true);
			}
			else
			{
				Debug.Log("Item " + i + " chosen WRONG");
				choicesResults.Add(false);
			}
		}

		// Logical AND over all slots: [true, false, true] gives false, and with no required items
		// the initial true stays.
		for (int i = 0, len = choicesResults.Count; i < len; ++i)
		{
			completedCorrectly = choicesResults[i] && completedCorrectly;
		}
		
		requirementGrid.Reposition();

		// Store this out here to use later
		string texturePath = "Textures/PastryChef/";
		
		if (p.Type == "cupcake")
			texturePath += "CupCakeItems/FinalCupCakes/";
		else
			texturePath += "Cake_Items/FinalCakes/";
		
		texturePath += p.DisplayName;

		// Needs a GameObject named ScreenshotInterface in the scene; LoadImage resizes the 2x2
		// placeholder texture to the decoded image.
		ScreenshotInterface screenshotInterface = GameObject.Find("ScreenshotInterface").GetComponent<ScreenshotInterface>();
		Texture2D tex2D = new Texture2D(2, 2);
		tex2D.LoadImage(screenshotInterface.textureBytesToSave);
		tex2D.Apply();
		heroPreview.GetComponent<UITexture>().mainTexture = tex2D;

		// playedProductCounter rises every round, while completedProductCounter rises only when
		// all slots are right.
		if (completedCorrectly) {
			checkMark.SetActive(true);

			User.Instance.completedProductCounter++;
			User.Instance.playedProductCounter++;
		}
		else {
			User.Instance.playedProductCounter++;
			
			foreach(UISprite stripe in stripes)
			{
				// On failure, each stripe's sprite name swaps the substring Yellow for Blue.
				stripe.spriteName = stripe.spriteName.Replace("Yellow", "Blue");
			}
		}

		if (!Singleton<GameSessionManager>.Instance.currentProduct.isFreePlay)
			StartCoroutine("ScoreSequence");
		else
			StartCoroutine("ScoreFreeplay");
		AnimCongratsLabel();

	}

	IEnumerator ScoreSequence(){
		yield return new WaitForSeconds(0.5f);

		if(completedCorrectly)
		{
			Debug.Log("RIGHT - so show start");

			Product p = Singleton<GameSessionManager>.Instance.currentProduct;
			
			int index = GetBundleIndex(p.DisplayName);
			
			// Each bundle owns two adjacent flags: bundle index 2 gives idx 4 for the cupcake flag
			// and idx 5 for the cake flag.
			int idx = index * 2;	// 2 products per bundle that need to be stored
			
			Debug.Log(idx);
			Debug.Log("-");
			
			string currentBundle = p.DisplayName;
			
			Debug.Log("Current product bundle: " + currentBundle);
			int starsBefore = User.Instance.Stars;
			
			if(BundleNames.Exists(currentBundle)){
				
				if(p.Type == "cupcake")
					User.Instance.FinishedProducts[idx] = true;
				else
					User.Instance.FinishedProducts[idx + 1] = true;
				
			} else {

				// Products whose name is not a known bundle are recorded by Id in the seasonal
				// list instead.
				User.Instance.FinishedSeasonal.Add(p.Id.ToString());
				
			}
			// The career page counts these up on return (CareerTitleController).
			User.Instance.StarsEarnedLastRound = User.Instance.Stars - starsBefore;
			
			User.Instance.SaveUserData();
			Singleton<SoundManager>.Instance.PlayVO(VONames.StarEarned);
		}
		else 
		{
			Debug.Log("WRONG - so no start");
		}

		winText.UpdateNGUIText();
	}
	
	IEnumerator ScoreFreeplay(){
		yield return new WaitForSeconds(0.5f);
		if(completedCorrectly)
		{
			checkMark.SetActive(true);
			checkMark.GetComponent<AudioSource>().volume = SoundManager.sfxVolumen;

			Product p = Singleton<GameSessionManager>.Instance.currentProduct;
			// Free play marks the product Id as finished and saves; no bundle flags are set.
			User.Instance.FinishedFreeplayProducts[p.Id] = true;
			User.Instance.SaveUserData();
		}
	}	
	
	// Button events
	public void InitializePastryPicture(){
		// Only take the screenshot on a single touch
		if(Input.touchCount <= 1)
			Singleton<GameSessionManager>.Instance.GameScreenshot();
	}
	
	public void SaveToGallery(){
		ScreenshotInterface ss = GameObject.Find("ScreenshotInterface").GetComponent<ScreenshotInterface>();
		ss.SaveToGallery();
	}
	
	/// <summary>
	/// Returns the first bundle whose name is a substring of bundleName. No match also returns 0,
	/// which looks the same as a match on the first bundle.
	/// </summary>
	int GetBundleIndex(string bundleName){
	
		for(int i = 0; i < BundleNames.AllBundles.Length; i++){
		
			if(bundleName.Contains(BundleNames.AllBundles[i]))
				return i;
		}
		
		return 0;
	}
	
	void AnimCongratsLabel()
	{
		StartCoroutine(AnimLabelRoutin());
	}
	
	IEnumerator AnimLabelRoutin()
	{
		// Waits one frame before punching the label's scale.
		yield return null;
		// Punches the label by 1.002 on each axis over 1.5 seconds, once.
		iTween.PunchScale(winText.gameObject, iTween.Hash(
            "name", "processTween",
            "amount", Vector3.one * 1.002f,
            "time", 1.5f,
            "islocal", true,
            "looptype", iTween.LoopType.none,
            "easetype", iTween.EaseType.easeInBounce));
	}
}
