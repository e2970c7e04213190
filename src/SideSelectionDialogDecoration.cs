/*
 * Runs a sliding panel that lists decoration ingredients by tab. When the panel is tapped, it
 * spawns a copy of the item onto the frosting's decor panel and keeps it for undo. populateDialog
 * clears the grid, queries the catalog, sorts unlocked items first and starts a coroutine that
 * builds one item per entry and routes its taps back here through InputListener, so OnTap reaches
 * createDeco. Update starts Show once the panel leaves y 0, and Show slides it up and fills the
 * first tab. Hide slides it back to startPosY, and OnHideFinish then ends the game phase and
 * deactivates the panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GarviVel;

public class SideSelectionDialogDecoration : BaseDialog, InputListener
{
	public Vector3								onScreenPosition;
	public Vector3 								offScreenPosition;
	public float 								onScreenPositionRatio;
	public float 								offScreenPositionRatio;

	public List<Ingredient> 					items;
	public bool									mustDragChoice;
	public bool									nonImportantChoice;

	public UIGrid								gridToPopulate;
	public UIScrollView							scrollView;
	public GameObject							containerTexture;
	public bool 								draggableDecorator;
	public bool									spawnDeco = true;
	public bool 								variableDialogue;
	public string 								variableDialogueVariable;
	public string								choiceType;
	/// <summary>
	/// Local y of the panel while hidden; showRoutin snaps the panel here before tweening to 0, and
	/// Hide tweens back here.
	/// </summary>
	private float								startPosY = -400;
	private GameObject 							prefab;
	public GameObject[] 						tabs;
	public Ingredient.typesOf[]					tabTypes;
	/// <summary>
	/// Stays NONE until ShowTab picks a tab; the purchase handler uses it to decide which tab to
	/// rebuild.
	/// </summary>
	Ingredient.typesOf 							currentTab = Ingredient.typesOf.NONE;
	
	/// <summary>
	/// Placed decorations in creation order; undo takes from the end, and the undo button stays
	/// visible only while this list has entries.
	/// </summary>
	public List<GameObject> 					decorations = new List<GameObject>();
	private List<GameObject>					locks = new List<GameObject>();

	private GameObject							deco;
	public GameObject							undoButton;

	/// <summary>
	/// Set by Hide so that Update no longer restarts Show while the panel slides away.
	/// </summary>
	private bool								finishedDecorating = false;
	/// <summary>
	/// True from Show until showRoutin ends, so Update does not restart the routine every frame
	/// while the panel moves.
	/// </summary>
	private bool								isShowingSelector = false;

	public Transform decorSpawnTransform;

	public void OnDragRotationComplete (GameObject obj)
	{
	}

	public void OnCycleComplete (GameObject obj)
	{

	}
 
    public void OnNothing(GameObject obj) {
    }

	public override void Start()
	{
		// Hiding uses zero scale plus a disabled collider, so the button can neither be seen nor
		// tapped.
		if(decorations.Count < 1)
		{
			undoButton.transform.localScale = Vector3.zero;
			undoButton.GetComponent<Collider>().enabled = false;
        }

        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.IapPurchased, this, IapPurchasedHandler);
	}

    private void IapPurchasedHandler(Dictionary<string, object> parms)
    {
        // Rebuilding after a purchase lets newly unlocked items move into the unlocked group; with
        // no tab picked yet, the first tab type is used.
        if (currentTab != Ingredient.typesOf.NONE)
        {
            populateDialog(currentTab);
        }
        else
        {
            populateDialog(tabTypes[0]);
        }
    }

	public void ShowTab(GameObject tab)
	{
		// The tab's collider is off for 0.25 seconds, so further taps on it in that window are
		// ignored.
		StartCoroutine (delayedColliderDeactivation (tab));
		int tabCount = tabs.Length;
		for (int j = 0; j < tabCount; ++j) 
		{
			// tabs and tabTypes are parallel arrays: tabs[j] selects tabTypes[j].
			if(tabs[j].Equals(tab)){
				currentTab = tabTypes[j];
				populateDialog(tabTypes[j]);
			}
			else{
			}
		}
	}
	
	IEnumerator delayedColliderDeactivation(GameObject obj)
	{
		obj.GetComponent<Collider>().enabled = false;
		yield return new WaitForSeconds(0.25f);
		obj.GetComponent<Collider>().enabled = true;
	}

	void cleanDialog()
	{
		// Destroy only takes effect at the end of the frame, so the old children stay under the
		// grid until then; instanceDecoration waits a frame before calling Reposition.
		foreach (Transform t in gridToPopulate.transform) 
		{
			GameObject.Destroy(t.gameObject);
		}
		if(items != null) items.Clear();
	}
	
	public void undo()
	{
		if(decorations.Count>0){
			// OnDragDropStart runs on the newest decoration before it is destroyed and removed,
			// which keeps the list in step with the scene.
			decorations[decorations.Count-1].GetComponent <DecorDragDrop>().OnDragDropStart();
			Destroy (decorations[decorations.Count-1]);
			decorations.RemoveAt(decorations.Count-1);
		}

		if(decorations.Count < 1)
		{
			undoButton.transform.localScale = Vector3.zero;
			undoButton.GetComponent<Collider>().enabled = false;
		}
	}
	
	public void removeDecor(GameObject obj)
	{
		// Matches by reference, so only the exact object passed in is found.
		int index = decorations.FindIndex(x=>x == obj);
		Destroy(obj);
		decorations.RemoveAt(index);
	}
	
	private void printListElementsName (List<Ingredient> list)
	{
		string str = string.Empty;
		for(int i=0;i<list.Count;i++)
		{
			str += list[i].Name + " - ";
		}
		Debug.Log(str);
	}

	private void printListElementsName (List<string> list)
	{
		string str = string.Empty;
		for(int i=0;i<list.Count;i++)
		{
			str += list[i] + " - ";
		}
		Debug.Log(str);
	}

	public void populateDialog(Ingredient.typesOf type)
	{	
		if(items != null) cleanDialog();
		if (gridToPopulate == null) {
			Debug.LogError("A scroll view is needed to display items");
			return;
		}
		items = IngredientCatalog.Instance.FindAll(x => x.Type == type, IngredientCatalog.IngredientType.DECORATION);
		// The PACK tab also lists SEASON items, appended before sorting, so they are mixed into
		// the same unlocked and locked grouping.
		if (type == Ingredient.typesOf.PACK)
		{
			List<Ingredient> seasonList = IngredientCatalog.Instance.FindAll(x => x.Type == Ingredient.typesOf.SEASON, IngredientCatalog.IngredientType.DECORATION);
			for(int i=0;i<seasonList.Count;i++) items.Add(seasonList[i]);
		}

		items = sortListByUnlockedFirst(items);

		StartCoroutine (instanceDecoration ());
	}

	IEnumerator instanceDecoration()
	{
		gridToPopulate.animateSmoothly = false;
		prefab = Resources.Load<GameObject>("Prefabs/PastryChef/pastryChef_decorationTemplate");
		// Items are built in the sorted order of items, so the grid shows unlocked items first.
		for (int i = 0; i < items.Count; i++) {
			GameObject toppingItem = NGUITools.AddChild(gridToPopulate.gameObject, prefab);
			toppingItem.transform.localScale = Vector3.one;
			toppingItem.GetComponent<UIDragPanelContents>().draggablePanel = scrollView;
			toppingItem.GetComponent <DecorDragAndDrop>().decorationScript = this.gameObject.GetComponent <SideSelectionDialogDecoration>();
			// Turning dragging off and setting this as listener makes a tap on the item arrive as
			// OnTap rather than as a drag.
			if(toppingItem.GetComponent<InputHandler>() != null){
				InputHandler ih = toppingItem.GetComponent<InputHandler>();
				ih.Draggable = false;
				ih.Listener = this;
			}
			// For a FRUIT item with FileName kiwi, this gives
			// Textures/PastryChef/Toppers/Fruit/SD/kiwi_SD.
			string tempPath = "Textures/PastryChef/Toppers/"+getFolderNameByType(items[i].Type)+"/SD/"+items[i].FileName+"_SD";
			Debug.Log(string.Format("Loading Item: {0} at {1}", items[i].Name, tempPath));
			toppingItem.GetComponent<UITexture>().mainTexture = (Texture)Singleton<AssetManager>.Instance.GetAssetFromBundle(tempPath);
			
			IngredientLockController ilc = toppingItem.GetComponent<IngredientLockController>();
			if(ilc != null)
			{
				ilc.CheckLock(items[i], toppingItem, scrollView);
			}
		}
		// Waiting one frame lets the new children register and the destroyed ones disappear before
		// the grid lays them out and the scroll view resets.
		yield return null;
		gridToPopulate.Reposition();
		scrollView.ResetPosition();
		gridToPopulate.animateSmoothly = true;
	}

	/// <summary>
	/// Puts a lock over the item and turns off the item's collider, so only the lock receives hits.
	/// When showStarsReq is set, the star requirement of items[itemId] is written into the labels.
	/// </summary>
	void addLock(GameObject obj,  bool showStarsReq = false, int itemId = 0)
	{
		GameObject decorationLockObj = Resources.Load<GameObject>("Prefabs/PastryChef/pastryChef_decorationLock");
		GameObject decorLock = NGUITools.AddChild(obj, decorationLockObj);
		decorLock.transform.localPosition = Vector3.zero;
		decorLock.transform.localScale = Vector3.one;
		decorLock.GetComponent<Collider>().enabled = true;
		decorLock.GetComponent<UIDragPanelContents>().draggablePanel = scrollView;

		obj.GetComponent<Collider>().enabled = false;
		
		if (showStarsReq)
		{
			GameObject decorationStarsObj = Resources.Load<GameObject>("Prefabs/PastryChef/pastryChef_decorationStars");
			// The labels are set on the loaded prefab itself, so the copy added below carries the
			// text.
			decorationStarsObj.transform.GetChild(1).GetComponent<UILabel>().text = "x" + items[itemId].StarReq;
			decorationStarsObj.transform.GetChild(0).GetComponent<UILabel>().text = "x" + items[itemId].StarReq;
			GameObject decorStars = NGUITools.AddChild(obj, decorationStarsObj);
		}
	}

	/// <summary>
	/// The unlocked group holds everything-pack items whose star requirement the user meets and
	/// items whose IAP the user owns. The locked group holds everything-pack items with too few
	/// stars and unowned items outside that pack. Each group is ordered by sortBySubType, and the
	/// unlocked group comes first.
	/// </summary>
	private List<Ingredient> sortListByUnlockedFirst(List<Ingredient> list)
	{
		List <Ingredient> prizeList= new List<Ingredient>();
		List <Ingredient> nonPrizeList= new List<Ingredient>();
		List <Ingredient> prizeListSorted= new List<Ingredient>();
		List <Ingredient> nonPrizeListSorted= new List<Ingredient>();
		prizeList = list.FindAll(x => (User.Instance.Stars >= x.StarReq && x.Iap == "PastryChef_Everything_Pack") || User.Instance.HasIAP(x.Iap));
		nonPrizeList = list.FindAll(x => (User.Instance.Stars < x.StarReq && x.Iap == "PastryChef_Everything_Pack") ||!User.Instance.HasIAP(x.Iap)  && x.Iap != "PastryChef_Everything_Pack");
		prizeListSorted = sortBySubType(prizeList);
		nonPrizeListSorted = sortBySubType(nonPrizeList);
		List <Ingredient> sortedList = new List<Ingredient>();
		for(int i=0;i<prizeListSorted.Count;i++) sortedList.Add(prizeListSorted[i]);
		for(int i=0;i<nonPrizeListSorted.Count;i++) sortedList.Add(nonPrizeListSorted[i]);
		return sortedList;
	}

	/// <summary>
	/// Groups items by subtype in order of each subtype's first appearance and keeps the original
	/// order inside each group, e.g. subtypes A, B, A, C give A, A, B, C.
	/// </summary>
	private List<Ingredient> sortBySubType(List<Ingredient> list)
	{
		List<Ingredient> tempList = new List<Ingredient>();
		string currentSubType = string.Empty;
		List<string> subTypesList = new List<string>();
		for(int i=0;i<list.Count;i++){
			currentSubType = list[i].SubType;
			if(!subTypesList.Exists(y => y == currentSubType)){
				subTypesList.Add(currentSubType);
			}
		}
		for (int i = 0; i <subTypesList.Count ; i++) {
			List<Ingredient> subTempList = new List<Ingredient>();
			subTempList = list.FindAll (x => x.SubType == subTypesList[i]);
			for (int x = 0; x < subTempList.Count; x++) {
				tempList.Add (subTempList [x]);
			}
		}
		return tempList;
	}

	private string getFolderNameByType(Ingredient.typesOf type)
	{
		switch(type){
		case Ingredient.typesOf.CANDY:
			return "HardCandy";
		case Ingredient.typesOf.FRUIT:
			return "Fruit";
		case Ingredient.typesOf.GENERAL:
			return "General";
		case Ingredient.typesOf.SPRINKLES:
			return "Sprinkles";
		case Ingredient.typesOf.TOPPING:
			return "WhipTopping";
		case Ingredient.typesOf.PACK:
			return "Packs";
		case Ingredient.typesOf.SEASON:
			return "Season";
		default:
			return null;
		}
	}

	/// <summary>
	/// Calls findDepth on obj, then sets obj's depth from the most recently created deco, not from
	/// obj.
	/// </summary>
	private void setLayer(GameObject obj)
	{
		obj.GetComponent<DecorDragDrop>().findDepth();
		obj.GetComponent<UITexture>().depth = deco.GetComponent<DecorDragDrop>().depthToChangeTo();
	}

	/// <summary>
	/// Spawns a copy with the tapped item's texture, records the ingredient use and the analytics
	/// event, and tweens the copy from off screen to decorSpawnTransform in one second.
	/// </summary>
	private void createDeco(GameObject obj)
	{
		prefab = Resources.Load<GameObject>("Prefabs/PastryChef/pastryChef_decorationTemplateChild");
		deco = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		
		IngredientLockController ilc = obj.GetComponent<IngredientLockController>();
		if(ilc != null){
			Ingredient ingredint = ilc.ingredientRef;
			IngredientTracker.TrackIngredientUsed(ingredint);
		}

        Product product = GameSessionManager.Instance.currentProduct;
        // When the item has no lock controller, the content name sent is N/A.
        MyTreasureDataPlugin.Instance.TD_Event_content_clicked(product.DisplayMsg,
                                                                product.isFreePlay ? "Free Play" : "Regular",
                                                                "PastryChef",
            SceneNames.BakingScene, 
            ilc != null ? ilc.ingredientRef.FileName : "N/A",
            "N/A");
        

		Transform decTransform = GameSessionManager.Instance.FrostingSetup.transform.FindChild("DecorPanel").transform;
		deco.transform.parent = decTransform;
		deco.transform.localScale = Vector3.one;
		// The copy starts at local x = 1.5 × screen width, e.g. 1536 on a 1024-pixel screen, then
		// slides in.
		deco.transform.localPosition = new Vector3((Screen.width * 1.5f), 50, 0);
		deco.GetComponent<UITexture>().mainTexture = obj.GetComponent<UITexture>().mainTexture;
		setLayer(deco);

		// setLayer runs once at spawn and again when the tween ends, with deco as its parameter.
		iTween.MoveTo(deco, iTween.Hash("position", decorSpawnTransform.localPosition, "time", 1.0f, "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "setLayer", "oncompleteparams", deco));

		AddToDecorations (deco);
	}

	public void AddToDecorations(GameObject obj)
	{
		decorations.Add (obj);

		// After an Add the count is at least one, so every call shows the undo button and enables
		// its collider.
		if(decorations.Count > 0)
		{
			undoButton.transform.localScale = Vector3.one;
			undoButton.GetComponent<Collider>().enabled = true;
		}
	}
	
	private void onTweenComplete(GameObject obj)
	{
		setLayer(this.gameObject);
		deco.GetComponent<DecorDragDrop>().tweenDance();
	}

	public void OnTap(GameObject obj)
	{	
		// Any decoration still in tutorial mode gets OnDragDropStart before a new one is spawned.
		for (int i = 0; i < decorations.Count; i++) 
		{
			if(decorations[i].GetComponent <DecorDragDrop>().TutorialActive)
			{
				decorations[i].GetComponent <DecorDragDrop>().OnDragDropStart();
			}
		}

		if (spawnDeco)
		{
			createDeco(obj);
		}
	}
	
	public void OnDragStart(GameObject obj)
	{
		
	}
	
	public void OnDragUpdate(GameObject obj)
	{
	}

	public void OnDragComplete(GameObject objSrc)
	{
	}

	/// <summary>
	/// Collects every collider along the current UI ray, skipping any object whose name equals the
	/// source's name, including other objects that share that name.
	/// </summary>
	private List<GameObject>GetDstObjects(GameObject objSrc)
	{
		List<GameObject> dstObjects = new List<GameObject>();		
			RaycastHit[] hits = Physics.RaycastAll(UICamera.currentRay);
			foreach(RaycastHit hit in hits)
			{
				GameObject obj = hit.collider.gameObject;
				if (obj.name.Equals(objSrc.name))
				{
					continue;
				}
				dstObjects.Add(obj);
			}
		return dstObjects;
	}

	private string GetObjectName(GameObject obj)
	{
		// Strips one or two (Clone) suffixes, e.g. Star(Clone)(Clone) becomes Star; 14 and 7 are
		// the lengths of those suffixes, and null gives an empty string.
		string name = (obj == null) ? string.Empty : obj.name;
		if (name.EndsWith("(Clone)(Clone)"))
		{
			return name.Remove(name.Length - 14);
		}
		else if (name.EndsWith("(Clone)"))
		{
			return name.Remove(name.Length - 7);
		}
		else
		{
			return name;
		}
	}

	public override void Show ()
	{
		Debug.Log("showing tab = ");
		isShowingSelector = true;
		StartCoroutine (showRoutin ());
	}

	void Update()
	{

		if(!finishedDecorating)
		{
			// Uses world y, so any move of the panel above or below zero counts as having left its
			// resting place.
			if (gameObject.transform.position.y < 0 || gameObject.transform.position.y > 0) 
			{
				if(!isShowingSelector)
					Show ();
			}
		}
	}

	void VerifyEqual (float a, float b)
	{
		float epsilonBasedOnResolution = Mathf.Abs (a * .0001f);
		if (Mathf.Abs (a - b) <= epsilonBasedOnResolution) {
			isShowingSelector = false;
		}
		isShowingSelector = true;
	}

	IEnumerator showRoutin ()
	{
		// The panel is filled a frame after Show, then snapped to startPosY and tweened to y 0
		// over 0.75 seconds.
		yield return null;
		populateDialog (tabTypes [0]);
		if (transform.localPosition.y != startPosY) {
			transform.localPosition = new Vector3 (transform.localPosition.x, startPosY, transform.localPosition.z);
		}
		iTween.MoveTo (this.gameObject, iTween.Hash ("islocal", true, "y", 0, "time", 0.75f, "easetype", "easeInOutQuad"));
		yield return new WaitForSeconds (0.75f);
		// Snapping to exactly zero after the wait fixes the final position however the tween
		// ended, before the flag is cleared.
		transform.localPosition = Vector3.zero;
		isShowingSelector = false;
	}
	
	public override void Hide()
	{
		// Each decoration flagged stopOnDragStart gets OnDragDropStart before the panel leaves.
		DecorDragDrop[] decorDragDrops = FindObjectsOfType <DecorDragDrop>();
		for (int i = 0; i < decorDragDrops.Length; i++) 
		{
			if(decorDragDrops[i].stopOnDragStart)
			{
				decorDragDrops[i].OnDragDropStart();
			}
		}

		finishedDecorating = true;
		iTween.MoveTo(this.gameObject, iTween.Hash("islocal", true, "y", startPosY, "time", 0.75f, "easeType", "easeInOutQuad","onComplete", "OnHideFinish"));
		Singleton<SoundManager>.Instance.PlayFX(SFXNames.ScreenSlideIn2, false);
	}
	
	public void OnShowFinish()
	{
		bShowing = true;
	}
	
	public void OnHideFinish()
	{
		bShowing = false;
		// The phase ends before the panel deactivates, and only after the slide-down tween
		// completes.
		GameSessionManager.Instance.EndPhase();
		this.gameObject.SetActive(false);
	}
}
