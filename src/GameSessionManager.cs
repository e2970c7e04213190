/*
 * Runs one baking session as a state machine that steps through the phases start, dry, wet,
 * flavor, baking, frosting, decor and completed. Update dispatches the handler for the current
 * gameState on any frame when no phase is in progress. Each handler calls StartPhase, which raises
 * phaseInprogress, so it runs once. EndPhase advances gameState and clears the flag, so the next
 * frame runs the following handler. The flavor phase instead chains iTween completion callbacks
 * and public methods called from outside. Ingredient lists and item states are shared fields that
 * the phase handlers reset and the Add methods fill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ArabicSupport;

/// <summary>
/// Single session object: Awake makes it unique and indestructible, and EndSession destroys it.
/// </summary>
public class GameSessionManager : Singleton<GameSessionManager> {
	
	/// <summary>
	/// Test override: when set, Update jumps once to testGameState as soon as a PlayArea exists and
	/// no phase is running, then clears this flag.
	/// </summary>
	public bool isTest;
	public GameStates testGameState;
	
	/// <summary>
	/// Only the phase methods here change it: StartSession sets it, EndPhase advances it, and the
	/// test override in Update jumps it.
	/// </summary>
	public GameStates gameState { get; private set; }
	/// <summary>
	/// Guards Update's dispatch; true from StartPhase until EndPhase.
	/// </summary>
	public bool phaseInprogress { get; private set; }
	
	// Use these for the sessionID
	public int sessionID;
	
	// Setup names for reminder
	public string productDisplayName;
	
	// Item states will be stored in a dictionary since it is a string id and enum pair mutable set
	public Dictionary<string, ItemStates> itemStates;
	public List<string> currentIngredients; //List of currently added ingredients
	public List<string> currentPhaseIngredientList; // List of ingredients that need to be added for the current phase
	
	public bool skipFireworks;
	
	// Shortcut for current product
	public Product currentProduct;
	/// <summary>
	/// Filled by AddKeyIngredient; the pour setups search it for the chosen flavor.
	/// </summary>
	public List<string> currentProductItemChoices;

	public GameObject lastSelectedDecoration;
	public GameObject currentSelectedDecoration;

	// Our play area
	public GameObject PlayArea { get; set; }
	
	// Setups
	public GameObject WetSetup { get; set; }
	public GameObject DrySetup { get; set; }
	public GameObject BakingSetup { get; set; }
	public GameObject FrostingSetup { get; set; }
	public GameObject DecorSetup { get; set; }
	
	private GameObject scroll;
	private GameObject flavors;
	/// <summary>
	/// Cached by InitandSetReferences; used by GameStateFlavorSelectFlavor.
	/// </summary>
	private FlavorSequence flavSeq;
	private FrostingSequence frostSeq;
	private DecorSequence decSeq;
	/// <summary>
	/// When true, Start builds the scene references immediately instead of waiting for the baking
	/// scene's sceneLoaded event.
	/// </summary>
	public bool isSimulation = false;
	
	void Awake () {
		SetUniqueAndIndestructible();

		// The data plugin is initialised here so EndPhase can send challenge-complete events
		// later.
		Singleton<MyTreasureDataPlugin>.Instance.Init();
	}
	
	void Start()
	{
		if (!isSimulation) return;
		InitandSetReferences();
	}

	/// <summary>
	/// Collects the scene objects the phase handlers reuse, and expects the tagged menu panel and a
	/// "DecorSetup" object to exist. If either lookup returns null, the GetComponent call that
	/// follows throws.
	/// </summary>
	void InitandSetReferences()
	{
		// Our play area
		PlayArea = GameObject.FindGameObjectWithTag("PlayArea");
		if(PlayArea != null) AdjustForResolution();
		
		// Setup our flavors -- this is in the uiscroll panel anyways
		scroll = GameObject.FindGameObjectWithTag("UIPanelMenu");
		// The flavor grid hangs off the menu panel's UIController rather than the play area.
		flavors = scroll.GetComponent<UIController>().gridFlavors;
		flavSeq = flavors.GetComponent<FlavorSequence>();
		
		// Setup for Decor setup
		DecorSetup = GameObject.Find("DecorSetup");
		decSeq = DecorSetup.GetComponent<DecorSequence>();
		
	}

	/// <summary>
	/// Spawns the frosting prefab under PlayArea and caches its sequence; GameStateFrosting calls
	/// it only while FrostingSetup is null.
	/// </summary>
	private void InitializeFrostingSetup()
	{
		FrostingSetup = NGUITools.AddChild(PlayArea, Resources.Load("Prefabs/V2Baker/FrostingSequence/FrostingSetup") as GameObject);
		FrostingSetup.name = "FrostingSetup";
		frostSeq = FrostingSetup.GetComponent<FrostingSequence>();
		frostSeq.InitAndSetReferences();
	}
	
	void OnEnable ()
	{
		//We need to rebuild References but because multiple scenes can call this script enabled, we need to check and only do it when baking Scene is activated
		UnityEngine.SceneManagement.SceneManager.sceneLoaded+=HandleOnSceneLoaded;
	}
	
	void OnDisable()
	{
		UnityEngine.SceneManagement.SceneManager.sceneLoaded-=HandleOnSceneLoaded;
	}
	
	/// <summary>
	/// Rebuilds references only for the baking scene; other scenes also load while this object
	/// survives.
	/// </summary>
	void HandleOnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
	{
		if(scene.name == SceneNames.BakingScene)
		{
			InitandSetReferences();
		}
	}
	
	/// <summary>
	/// The frame rate is restored to 30 and the singleton's instance field is cleared before the
	/// object is destroyed, so the next access makes a fresh manager.
	/// </summary>
	public void EndSession()
	{			
		// Return the frame rate
		Application.targetFrameRate = 30;
		
		// Clean Up Self
		instance = null;
		DestroyImmediate(gameObject);
	}
	
	/// <summary>
	/// Resets all per-session state for a new product. Because phaseInprogress ends false, Update
	/// dispatches the given phase on the next frame once PlayArea is set.
	/// </summary>
	public void StartSession(Product pd, GameStates phase = GameStates.StartPhase){
		if(PlayArea != null) AdjustForResolution();
		// Setup our Product
		currentProduct = pd;
		
		// Shortcut for setup names
		productDisplayName = currentProduct.DisplayName;
		
		// Setup ingredient list
		currentPhaseIngredientList = new List<string>();
		currentIngredients = new List<string>();
		
		// Setup our non base ingredient items
		currentProductItemChoices = new List<string>();
		
		// Setup our item states
		itemStates = new Dictionary<string, ItemStates>();
		
		// Setup Session IDi
		sessionID = 1;
		
		// Set to start state
		gameState = phase;
		
		// Start Phase in progress
		phaseInprogress = false;
		

		// The timer key matches the one GameStateComplete stops, e.g. "Cake_12_Timer" for a cake
		// with id 12.
		AnalyticTimer.StartTimer(ReadableProductID()+"_Timer");
	}
		
	public int GetCurrentProductID()
	{
		// Returns -1 when no product has been started.
		return currentProduct == null ? -1 : currentProduct.Id;
	}

	void AdjustForResolution()
	{
		ResolutionManager.CSAspectRatio type = ResolutionManager.CurrentAspectRatio();

	}

	/// <summary>
	/// Both store openers only hide the subtitle panel before returning.
	/// </summary>
	public void OpenIAPStore(string focusedItem = "", bool onlyInitUnibill = false)
	{
		// Hide any hint on the screen before opening store
		Singleton<SubtitleController>.Instance.subtitleDisplayer.HidePanel();
	}
	
	public void OpenIAPStoreCareer(Constants.eCareer careerType = Constants.eCareer.PASTRY, string focusedItem = "", bool forceIAPToTop = false)
	{
		// Hide any hint on the screen before opening store
		Singleton<SubtitleController>.Instance.subtitleDisplayer.HidePanel();
	}
	
	// Start Phase
	public void StartPhase()
	{
		// Start Phase
		phaseInprogress = true;
		
		// Post Phase Started Event
		NotificationCenter.Instance.PostEvent(NotificationNames.SessionStartPhase, this, null);
		
		//Garbage Collection and resource clean up
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
	
	// End Phase
	public void EndPhase()
	{
		// DO Phase Edn here Analytics
		if(currentProduct.DisplayName.Contains("TutorialCake") || currentProduct.DisplayName.Contains("TutorialCupcake"))
		{
			if(PlayerPrefs.GetInt("FirstRun") == 1)
			{
				Analytics.KontagentDictionaryTracker("Funnel", gameState.ToString() + "_" + currentProduct.DisplayName.ToString(), null, "First_time_play", "tutorial_step_" + ((int)gameState).ToString(), null);
			}
			else
			{
				Analytics.KontagentDictionaryTracker("Funnel", gameState.ToString() + "_" + currentProduct.DisplayName.ToString(), null, "Regular_play", "tutorial_step_" + ((int)gameState).ToString(), null);
			}
		}
		else
		{
			if(PlayerPrefs.GetInt("FirstRun") == 1)
			{
				Analytics.KontagentDictionaryTracker("Funnel", gameState.ToString() + "_" + currentProduct.Type.ToString(), null, "First_time_play", null, currentProduct.Id.ToString());
			}
			else
			{
				Analytics.KontagentDictionaryTracker("Funnel", gameState.ToString() + "_" + currentProduct.Type.ToString(), null, "Regular_play", null, currentProduct.Id.ToString());
			}
		}
		
		// Game is finished here, track through TD
		string study_group = currentProduct.isFreePlay ? "Free Play" : "Regular";
		Singleton<MyTreasureDataPlugin>.Instance.TD_Event_challenge_complete(currentProduct.DisplayName, study_group, "PastryChef", gameState.ToString());
		
		// Move to next state
		gameState = gameState + 1;

		// Posted once the state has moved on, so listeners (StarBarLogic) see the phase that follows.
		NotificationCenter.Instance.PostEvent(NotificationNames.SessionEndPhase, this, null);
		
		// Done with phase
		phaseInprogress = false;
	}

	/// <summary>
	/// Forces a phase's tools to their finished state. DryPhase and WetPhase need DrySetup or
	/// WetSetup to have been spawned first; the other states do nothing.
	/// </summary>
	private void SkipPhase(GameStates state) {
		switch (state) {
		case GameStates.StartPhase:
			break;
		case GameStates.DryPhase:
			DrySetupReferenceObjects dryRO = DrySetup.GetComponent<DrySetupReferenceObjects>();
			dryRO.dryMixBowl.skipMixing = true;
			dryRO.dryMixBowl.CompleteAndSkip();
			dryRO.bakingSodaSpoon.CompleteAndSkip();
			dryRO.flourMeasureCup.CompleteAndSkip();
			dryRO.saltShaker.CompleteAndSkip();
			dryRO.sugarMeasureCup.CompleteAndSkip();
			break;
		case GameStates.WetPhase:
			WetSetupReferenceObjects wetRO = WetSetup.GetComponent<WetSetupReferenceObjects>();
			OneTimeIngredientController eggsAndButter = WetSetup.GetComponent<OneTimeIngredientController>();
			List<SingleUseWetItem> butterList = new List<SingleUseWetItem>();
			List<SingleUseWetItem> eggsList = new List<SingleUseWetItem>();

			// Only active eggs and butter are completed; SetIngredients in GameStateWet chose how
			// many of each are shown.
			for (int i = 0; i < eggsAndButter.butterList.Count; i++) {
				SingleUseWetItem eachButter = eggsAndButter.butterList[i].GetComponent<SingleUseWetItem>();
				if (eachButter.gameObject.activeInHierarchy) {
					eachButter.CompleteAndSkip();
				}
			}

			for (int i2 = 0; i2 < eggsAndButter.eggsList.Count; i2++) {
				SingleUseWetItem eachEgg = eggsAndButter.eggsList[i2].GetComponent<SingleUseWetItem>();
				if (eachEgg.gameObject.activeInHierarchy) {
					eachEgg.CompleteAndSkip();
				}
			}

			wetRO.vanilla.CompleteAndSkip();
			wetRO.milk.CompleteAndSkip();
			// skipMixing is set before CompleteAndSkip, as in the dry case.
			wetRO.wetMixBowl.skipMixing = true;
			wetRO.wetMixBowl.CompleteAndSkip();
			break;
		case GameStates.FlavorPhase:
			break;
		case GameStates.BakingPhase:
			break;
		case GameStates.FrostingPhase:
			break;
		case GameStates.DecorPhase:
			break;
		case GameStates.CompletedPhase:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Polled each frame, but a handler only runs when no phase is in progress, because the
	/// handler's own StartPhase blocks repeats.
	/// </summary>
	void Update () {
		if(isTest && PlayArea != null && !phaseInprogress) {
			isTest = false;
			gameState = testGameState;
		}
		
		// Nothing is dispatched until PlayArea has been found, so a session started before the
		// baking scene loads waits here.
		if(PlayArea != null && !phaseInprogress)
		{
			switch(gameState) {
				case GameStates.StartPhase:
							Debug.Log("Start Phase");						
							GameStateStart();
							break;
				case GameStates.DryPhase:
							Debug.Log("Dry Phase");
							GameStateDry();
							break;
				case GameStates.WetPhase:
							Debug.Log("Wet Phase");
							GameStateWet();
							break;
				case GameStates.FlavorPhase:
							Debug.Log("Flavor Phase");
							GameStateFlavor();
							break;
				case GameStates.BakingPhase:
							Debug.Log("Baking Phase");
							GameStateBaking();
							break;
				case GameStates.FrostingPhase:
							Debug.Log("Frosting Phase");
							GameStateFrosting();
							break;
				case GameStates.DecorPhase:
							Debug.Log("Decor Phase");
							GameStateDecor();
							break;
				case GameStates.CompletedPhase:
							Debug.Log("Complete Phase");
							GameStateComplete();
							break;
				default:
							break;
			}
		}
	}

	/// <summary>
	/// Nothing to set up: it starts and ends at once, so the next frame dispatches the following
	/// state.
	/// </summary>
	private void GameStateStart()
	{
		//Manage Start Phase
		StartPhase();
		// No start needed
		Debug.Log("Current State: " + gameState.ToString() + " - Nothing to do moving on");
		EndPhase();
	}
	
	/// <summary>
	/// Starts at 1 and adds 1 for each product item marked USED_CORRECT. Returns -1 with no
	/// product.
	/// </summary>
	public int GetCurrentStarsEarned()
	{
		var numStarsEarned = 1;
		
		var currProduct = Singleton<GameSessionManager>.Instance.currentProduct;
		
		if(currProduct == null)
		{
			Debug.LogError("No valid product available");
			return -1;	
		}
		
		for(var i = 0; i < currProduct.ItemsList.Count; i++)
		{			
			if(Singleton<GameSessionManager>.Instance.itemStates.ContainsKey(currProduct.ItemsList[i].Id) && Singleton<GameSessionManager>.Instance.itemStates[currProduct.ItemsList[i].Id] == ItemStates.USED_CORRECT)
			{
				numStarsEarned = numStarsEarned + 1;
			}
			else
			{
				// The clamp only runs on an item that is not correct, so it only caps a running
				// count that is already above 4. Example: items correct, correct, wrong give
				// 1→2→3, then the clamp leaves 3.
				numStarsEarned = Mathf.Clamp(numStarsEarned, 1, 4);
			}
		}
		
		return numStarsEarned;
	}
	
	/// <summary>
	/// Loads the dry ingredient list, then spawns the dry setup and slides it in. The phase stays
	/// in progress until outside code calls EndPhase.
	/// </summary>
	private void GameStateDry()
	{
		//Manage Start Phase
		StartPhase();
		Singleton<SoundManager>.Instance.PlayVO(VONames.DryPhase);

		// Setup the ingredient Needed
		if(currentProduct != null) {
			// A copy, so removing or adding entries never changes the product's own list.
			currentPhaseIngredientList = new List<string>(currentProduct.BaseItemsDryList);
		}
		else {
			// Placeholder -- Setup the items we need
			currentPhaseIngredientList.Add("sugar");
			// "flour" appears twice so that two flour additions are required. Without a product
			// these entries are appended to whatever list StartSession left.
			currentPhaseIngredientList.Add("flour");
			currentPhaseIngredientList.Add("flour");
			currentPhaseIngredientList.Add("baking_powder");
			currentPhaseIngredientList.Add("salt");
		}

		// The setup is spawned 1500 units to the right and tweened to x = 0 over 2 seconds; the
		// wet setup enters from -1500 on the left.
		if(PlayArea != null)
		{
			// INITIAL SETUP
			DrySetup = NGUITools.AddChild(PlayArea, Resources.Load("Prefabs/V2Baker/DrySetup") as GameObject);
			DrySetup.name = "DrySetup";
			// Init Position x for animation
			DrySetup.transform.localPosition = new Vector3(1500, DrySetup.transform.localPosition.y, DrySetup.transform.localPosition.z);
			// Animate in
			iTween.MoveTo(DrySetup.transform.gameObject,
				iTween.Hash("position", new Vector3(0, DrySetup.transform.localPosition.y, DrySetup.transform.localPosition.z),
				"time", 2f,
				"islocal", true,
				"easeType", "easeInOutBack"));
			DrySetup.SetActive(true);
		}

		Debug.Log ("Current State: " + gameState.ToString() + " - Enabling Dry Setup");
	}
		
	private void GameStateWet()
	{
		//Manage Start Phase
		StartPhase();
		Singleton<SoundManager>.Instance.PlayVO(VONames.WetPhase);

		// Setup our ingredient needed
		if(currentProduct != null) {
			currentPhaseIngredientList = null;
			currentPhaseIngredientList = new List<string>(currentProduct.BaseItemsWetList);
		}
		else {
			currentPhaseIngredientList.Add("egg");
			currentPhaseIngredientList.Add("egg");
			currentPhaseIngredientList.Add("butter");
			currentPhaseIngredientList.Add("milk");
			currentPhaseIngredientList.Add("milk");
		}
		// Spawn our setups
		if(PlayArea != null)
		{
			// INITIAL SETUP
			WetSetup = NGUITools.AddChild(PlayArea, Resources.Load("Prefabs/V2Baker/WetSetup") as GameObject);
			// Counts how many egg and butter pieces to show. Example: egg, egg, butter, milk, milk
			// gives eggCount 2 and butterCount 1.
			int eggCount = currentPhaseIngredientList.FindAll(delegate(string s) {
				return s.Equals("egg");
			}).Count;
			int butterCount = currentPhaseIngredientList.FindAll(delegate(string s) {
				return s.Equals("butter");
			}).Count;
			WetSetup.GetComponent<OneTimeIngredientController>().SetIngredients("egg", eggCount);
			WetSetup.GetComponent<OneTimeIngredientController>().SetIngredients("butter", butterCount);
			WetSetup.name = "WetSetup";
			
			WetSetup.transform.localPosition = new Vector3(-1500, WetSetup.transform.localPosition.y, WetSetup.transform.localPosition.z);
			// Animate In
			iTween.MoveTo(WetSetup.transform.gameObject, iTween.Hash("position",
				new Vector3(0, WetSetup.transform.localPosition.y, WetSetup.transform.localPosition.z),
				"time", 2f,
				"islocal", true,
				"easeType", "easeInOutBack"));
			WetSetup.SetActive(true);
		}
		Debug.Log ("Current State: " + gameState.ToString() + " - Enabling Wet Setup");
	}

	/// <summary>
	/// Starts a callback chain: the dry bowl tweens to x = 350, then iTween calls
	/// GameStateFlavorPourSetup by name on this object. Renaming that method breaks the chain. If
	/// DrySetup is null nothing moves and the phase stays in progress.
	/// </summary>
	private void GameStateFlavor()
	{
		//Manage Start Phase
		StartPhase();
		
		// Start mixing anim
		if(DrySetup != null) {
			//Reference bowl
			GameObject dryBowl = DrySetup.GetComponent<SetupReferenceObjects>().mixingBowl;
			Vector3 currentPos = dryBowl.transform.localPosition;
			// Animate dry bowl into pour position
			iTween.MoveTo(dryBowl.transform.gameObject, iTween.Hash("position", new Vector3(350, currentPos.y, currentPos.z),
				"time", 1.25f, "islocal",
				true, "easeType", "easeInOutBack",
				"oncompletetarget", this.gameObject, "oncomplete", "GameStateFlavorPourSetup"));
		}
	}

	/// <summary>
	/// Called from outside with a pan type string. It arms the dry bowl's tilt pour and sends
	/// cupcakes and cakes to separate setups, each with its own voice line.
	/// </summary>
	public void GameStateFlavorPanPourSetup(string type) {
		GameObject dryBowl = DrySetup.GetComponent<SetupReferenceObjects>().mixingBowl;
		BakingDryMixBowl dry = dryBowl.GetComponentInChildren<BakingDryMixBowl>();
		if(dry != null) {
			dry.pourGyro.enabled = true;
			dry.watchGyroDone = true;
		}

		Debug.Log("Product Type: " + currentProduct.Type);
		// The check is case-sensitive on the product type; any type without "cupcake" takes the
		// cake path.
		if(currentProduct.Type.Contains("cupcake")) {
			// Special set to allow more pouring for cupcakes
			dry.pourGyro.percentageToReach = 400;
			SetupCupCakePour(type, dry, dryBowl);
			Singleton<SoundManager>.Instance.PlayVO(VONames.PourLinerPhase);
		}
		else {
			// Default setup. Set to regular cake to make child
			SetupCakePour(type, dry, dryBowl);
			Singleton<SoundManager>.Instance.PlayVO(VONames.PourPanPhase);
		}
	}
	
	/// <summary>
	/// Moves the bowl to a fixed pour point and shows the cupcake pan. It then picks a batter from
	/// the flavor choices and loads that batter's texture into every cupcake liner.
	/// </summary>
	private void SetupCupCakePour(string type, BakingDryMixBowl dry, GameObject dryBowl) {
		// Setup Pouring Position
		Vector3 currentPos = dryBowl.transform.localPosition;
		iTween.MoveTo(dryBowl.transform.gameObject, iTween.Hash("position", new Vector3(209.3176f, 156.4110f, currentPos.z),
			"time", 0.75f, "islocal",
			true, "easeType", "easeInOutBack"));

		// SetupCupCakeBatter and pour types
		GameObject batterObject = DrySetup.GetComponent<SetupReferenceObjects>().cupcakePanObject;
		batterObject.SetActive(true);

		string resourcePath = IngredientTextureLoader.CupCakeBatterDir;
		// Select the batter and activate the positioned gameobject
		string batter = string.Empty;
		// Flavors are checked in this order and the first match wins, e.g. choices holding both
		// Chocolate and Lemon give "Chocolate".
		if(currentProductItemChoices.Contains("Flavor_Confetti_Cupcake")) {
			batter = "Confetti";
			// The pour object is reparented under the first object the tilt activates, so it
			// appears only while the bowl is tilted.
			dry.normalbatterpour.transform.parent = dry.pourGyro.objectsToActivateWhenTilted[0].transform;
			dry.normalbatterpour.SetActive(true);
		}
		else if(currentProductItemChoices.Contains("Flavor_Chocolate")) {
			batter = "Chocolate";
			dry.brownbatterpour.transform.parent = dry.pourGyro.objectsToActivateWhenTilted[0].transform;
			dry.brownbatterpour.SetActive(true);
		}
		else if(currentProductItemChoices.Contains("Flavor_RedVelvet_Cupcake"))
		{
			batter = "Red";
			dry.redvelbatterpour.transform.parent = dry.pourGyro.objectsToActivateWhenTilted[0].transform;
			dry.redvelbatterpour.SetActive(true);
		}
		else if(currentProductItemChoices.Contains("Flavor_Strawberry"))
		{
			batter = "Strawberry";
			dry.pinkbatterpour.transform.parent = dry.pourGyro.objectsToActivateWhenTilted[0].transform;
			dry.pinkbatterpour.SetActive(true);
		}
		else if(currentProductItemChoices.Contains("Flavor_Lemon")) {
			batter = "Lemon";
			dry.lemonbatterpour.transform.parent = dry.pourGyro.objectsToActivateWhenTilted[0].transform;
			dry.lemonbatterpour.SetActive(true);
		}
		else if(currentProductItemChoices.Contains("Flavor_Vanilla")) {
			dry.normalbatterpour.transform.parent = dry.pourGyro.objectsToActivateWhenTilted[0].transform;
			dry.normalbatterpour.SetActive(true);
			batter = "Vanilla";
		}
		else {
			// The fallback sets the texture name but activates no pour object.
			batter = "Vanilla";
			Debug.LogError("No vaild Color found for pan");
		}
		
		foreach(GameObject objTexture in DrySetup.GetComponent<SetupReferenceObjects>().cupcakeBatterTextures) {
			UITexture tmp = objTexture.GetComponent<UITexture>();
			if(tmp != null) {
				// Path is the cupcake batter folder plus batter, "_" and resolution type, e.g.
				// folder + "Lemon_" + resolution. It is loaded from Resources, not from the asset
				// bundle.
				string completePath = resourcePath + batter + "_" + ResolutionManager.CurrentResolutionType().ToString();
				tmp.mainTexture = Resources.Load<Texture>(completePath);
			}
		}
	}
	
	/// <summary>
	/// Picks the pan shape from the type string and the batter from the flavor choices. It then
	/// loads the pan's back and front textures and a batter texture that matches both.
	/// </summary>
	private void SetupCakePour(string type, BakingDryMixBowl dry, GameObject dryBowl) {
		// Setup Pouring Position
		Vector3 currentPos = dryBowl.transform.localPosition;
		iTween.MoveTo(dryBowl.transform.gameObject, iTween.Hash("position", new Vector3(200f, currentPos.y + 160f, currentPos.z),
			"time", 0.75f, "islocal",
			true, "easeType", "easeInOutBack"));
		
		// SetupBatter and Pan types
		UITexture panBack = DrySetup.GetComponent<SetupReferenceObjects>().panObject.GetComponent<UITexture>();
		panBack.gameObject.SetActive(true);
		UITexture panFront = DrySetup.GetComponent<SetupReferenceObjects>().panObjectFront.GetComponent<UITexture>();
		UITexture batter = DrySetup.GetComponent<SetupReferenceObjects>().panBatterTexture.GetComponent<UITexture>();

		// Select the pan
		string resourcePanPath = IngredientTextureLoader.CakePanDir + "CakePanPurple";
		string resourceBatterPath = IngredientTextureLoader.CakeBatterDir;
		string pan = string.Empty;
		// Pan defaults to Heart when the type names neither a round nor a square pan.
		if(type.Contains("CakePan_Round")) {
			pan = "Round";
		}
		else if(type.Contains("CakePan_Square")) {
			pan = "Square";
		}
		else {
			pan = "Heart";
		}
		// Same first-match order as the cupcake setup, with Blueberry and Orange in place of
		// Confetti and Red Velvet; Strawberry maps to the name "Pink".
		string batterName = string.Empty;
		// Select the batter and activate the positioned gameobject
		if(currentProductItemChoices.Contains("Flavor_Blueberry")) {
			batterName = "BlueBerry";
			dry.bluebatterpour.transform.parent = dry.pourGyro.objectsToActivateWhenTilted[0].transform;
			dry.bluebatterpour.SetActive(true);
		}
		else if(currentProductItemChoices.Contains("Flavor_Chocolate")) {
			batterName = "Chocolate";
			dry.brownbatterpour.transform.parent = dry.pourGyro.objectsToActivateWhenTilted[0].transform;
			dry.brownbatterpour.SetActive(true);
		}
		else if(currentProductItemChoices.Contains("Flavor_Orange"))
		{
			batterName = "Orange";
			dry.orangebatterpour.transform.parent = dry.pourGyro.objectsToActivateWhenTilted[0].transform;
			dry.orangebatterpour.SetActive(true);
		}
		else if(currentProductItemChoices.Contains("Flavor_Strawberry"))
		{
			batterName = "Pink";
			dry.pinkbatterpour.transform.parent = dry.pourGyro.objectsToActivateWhenTilted[0].transform;
			dry.pinkbatterpour.SetActive(true);
		}
		else if(currentProductItemChoices.Contains("Flavor_Lemon")) {
			batterName = "Lemon";
			dry.lemonbatterpour.transform.parent = dry.pourGyro.objectsToActivateWhenTilted[0].transform;
			dry.lemonbatterpour.SetActive(true);
		}
		else if(currentProductItemChoices.Contains("Flavor_Vanilla")) {
			dry.normalbatterpour.transform.parent = dry.pourGyro.objectsToActivateWhenTilted[0].transform;
			dry.normalbatterpour.SetActive(true);
			batterName = "Vanilla";
		}
		else {
			// The fallback uses the BlueBerry textures but activates no pour object.
			batterName = "BlueBerry";
			Debug.LogError("No vaild Color found for pan");
		}

		// Setup pan and batter texture
		panBack.mainTexture = (Texture)Singleton<AssetManager>.instance.GetAssetFromBundle(resourcePanPath + pan + "Back" + "_" +  ResolutionManager.CurrentResolutionType().ToString());
		panFront.mainTexture = (Texture)Singleton<AssetManager>.instance.GetAssetFromBundle(resourcePanPath + pan + "Front" + "_" +  ResolutionManager.CurrentResolutionType().ToString());
		// Batter name combines flavor and pan, e.g. batter folder + "ChocolateBatterRoundPan_" +
		// resolution.
		batter.mainTexture = (Texture)Singleton<AssetManager>.instance.GetAssetFromBundle(resourceBatterPath + batterName + "Batter" + pan + "Pan" + "_" +  ResolutionManager.CurrentResolutionType().ToString());
	}
	
	/// <summary>
	/// Second link in the flavor chain: it lifts the wet bowl 160 units and calls
	/// GameStateFlavorStartPour by name when the tween ends.
	/// </summary>
	private void GameStateFlavorPourSetup() {
		GameObject wetBowl = WetSetup.GetComponent<SetupReferenceObjects>().mixingBowl;
		Vector3 currentPos = wetBowl.transform.localPosition;
		iTween.MoveTo(wetBowl.transform.gameObject, iTween.Hash("position", new Vector3(200f, currentPos.y + 160f, currentPos.z),
			"time", 0.75f, "islocal",
			true, "easeType", "easeInOutBack",
			"oncompletetarget", this.gameObject, "oncomplete", "GameStateFlavorStartPour"));

		Singleton<SoundManager>.Instance.PlayVO(VONames.AddWetToDryPhase);
	}
	
	/// <summary>
	/// Wires the wet bowl's tilt so pouring shrinks the dry fill and fades in the wet fill, then
	/// lets the wet bowl watch for the pour's end.
	/// </summary>
	private void GameStateFlavorStartPour() {
		GyroTilt gyro = WetSetup.GetComponent<SetupReferenceObjects>().mixingBowl.GetComponent<GyroTilt>();
		gyro.objectToScaleDown = DrySetup.GetComponent<SetupReferenceObjects>().mixingBowl.GetComponentInChildren<BakingDryMixBowl>().dryFillobj;
		gyro.targetObjectToFadeIn = DrySetup.GetComponent<SetupReferenceObjects>().mixingBowl.GetComponentInChildren<BakingDryMixBowl>().wetFillobj;
		gyro.enabled = true;
		WetSetup.GetComponent<SetupReferenceObjects>().mixingBowl.GetComponent<BakingWetMixBowl>().watchGyroPourDone = true;
		// Multitouch is turned on for the tilt pour; selecting a flavor turns it off again.
		Input.multiTouchEnabled = true;
	}

	/// <summary>
	/// Shows the flavor grid and starts its selection sequence.
	/// </summary>
	public void GameStateFlavorSelectFlavor() {
		RecipeDisplayCheck.CheckRecipe(currentProduct, IngredientCatalog.IngredientType.FLAVOR);
		Singleton<SoundManager>.Instance.PlayVO(VONames.FlavorPhase);
		
		flavors.SetActive(true);
		flavSeq.InitiateSequence();

		Input.multiTouchEnabled = false;
	}

	/// <summary>
	/// Disables colliders on each direct child of the wet setup's flavors object and on their
	/// children, two levels deep only.
	/// </summary>
	public void GameStateFlavorLockSelection() {
		GameObject wSetup = WetSetup.GetComponent<SetupReferenceObjects>().flavors;
		foreach(Transform child in wSetup.transform) {
			foreach(Transform subchild in child) {
				if(subchild.gameObject.GetComponent<Collider>() != null) {
					subchild.gameObject.GetComponent<Collider>().enabled = false;
				}
			}
			if(child.gameObject.GetComponent<Collider>() != null) {
				child.gameObject.GetComponent<Collider>().enabled = false;
			}
		}
	}

	/// <summary>
	/// Starts mixing in the dry bowl and hides the flavor grid; the equipment-pack voice line plays
	/// only when that purchase is missing.
	/// </summary>
	public void GameStateFlavorMixFlavor() {
		Debug.Log("Start Mix Flavor");
		Singleton<SoundManager>.Instance.PlayVO(VONames.MixWetDryPhase);
		if (!User.Instance.HasIAP("Chef_Equipment_Pack"))
			Singleton<SoundManager>.Instance.PlayVO(VONames.UseTheElectricMixer);
		DrySetup.GetComponent<SetupReferenceObjects>().mixingBowl.GetComponentInChildren<BakingDryMixBowl>().StartMixingMode(true);
		
		// Setup our flavors -- this is in the UIPanel
		GameObject ui = GameObject.Find("UIPanel");
		// The panel is found here by the name "UIPanel", while InitandSetReferences looks it up by
		// tag; the local variable hides the cached field.
		GameObject flavors = ui.GetComponent<UIController>().gridFlavors;
		flavors.GetComponent<FlavorSequence>().HideFlavors();

		Input.multiTouchEnabled = true;
	}

	/// <summary>
	/// Spawns the bake setup, recentres the play area and hides the dry and wet setups. It then
	/// hides the cake or cupcake grid that matches the product type and starts the baking sequence.
	/// </summary>
	private void GameStateBaking()
	{
		//Manage Start Phase
		StartPhase();
		
		if(PlayArea != null)
		{
			// INITIAL SETUP
			BakingSetup = NGUITools.AddChild(PlayArea, Resources.Load("Prefabs/V2Baker/BakingSequence/BakeSetup") as GameObject);
			BakingSetup.name = "BakeSetup";
			BakingSetup.SetActive(true);
		}
		
		PlayArea.transform.localPosition = new Vector3(0, 0, 0);
		
		if(DrySetup != null) {
			DrySetup.SetActive(false);
		}
		
		if(WetSetup != null) {
			WetSetup.SetActive(false);
		}
		
		// Setup our flavors -- this is in the UIPanel
		GameObject ui = GameObject.Find("UIPanel");
		if(ui != null) {
			if(!Singleton<GameSessionManager>.Instance.currentProduct.Type.Contains("cupcake")) {
				ui.GetComponent<UIController>().gridCake.SetActive(false);
			}
			else {
				ui.GetComponent<UIController>().gridCupCake.SetActive(false);
			}
		}

		// Play place in oven VO
		Singleton<SoundManager>.Instance.PlayVO(VONames.PlaceInOvenPhase);
		if (!User.Instance.HasIAP("Chef_Equipment_Pack"))
			Singleton<SoundManager>.Instance.PlayVO(VONames.UseKenOven);
		
		// BakingSetup is only assigned when PlayArea exists, and Update only dispatches in that
		// case.
		BakingSetup.GetComponent<BakingSequence>().InitiateSequence();
	}
	
	/// <summary>
	/// The frosting setup is built on the first entry only; later sessions reuse the same object
	/// and restart its sequence.
	/// </summary>
	private void GameStateFrosting()
	{
		//Manage Start Phase -- Outside first for analytics
		StartPhase();
		
		// Hide baking setup
		if(BakingSetup) BakingSetup.SetActive(false);
		
		// First time loading frosting
		if(FrostingSetup == null) 
		{
			// Load in the setup
			InitializeFrostingSetup();
		}
			
		// Start the Frosting Sequence
		FrostingSetup.SetActive(true);
		frostSeq.InitiateSequence();

		// Play frosting VO
		Singleton<SoundManager>.Instance.PlayVO(VONames.FrostingPhase);
	}
	
	/// <summary>
	/// Stops the frosting sequence component and starts decorating; decSeq comes from
	/// InitandSetReferences.
	/// </summary>
	private void GameStateDecor() {
		//Manage Start Phase -- Outside first for analytics
		StartPhase();
		
		if(FrostingSetup) frostSeq.enabled = false;
		decSeq.InitiateSequence();

		Singleton<SoundManager>.Instance.PlayVO(VONames.DecorPhase);
	}
	
	/// <summary>
	/// Hides decor, starts the win sequence, opens the screenshot menu and stops the session timer
	/// started in StartSession.
	/// </summary>
	private void GameStateComplete ()
	{
		//Manage Start Phase -- Outside first for analytics
		StartPhase();
		
		// Disable Decor Setup
		if(DecorSetup) DecorSetup.SetActive(false);
		
		// Show the win interface
		GameObject.Find("WinSetup").GetComponent<WinSequence>().InitiateSequence();
		MenuManager.LoadMenu(StringConstants.MenuNames.ScreenShotInterface, 1f, null);

		AnalyticTimer.StopTimer(ReadableProductID()+"_Timer");
	}
	
	// Use During The Game Complete
	public void GameScreenshot()
	{
		if (GameObject.Find("ScreenshotInterface(Clone)") != null)
			GameObject.Find("ScreenshotInterface(Clone)").name = "ScreenshotInterface";
		// The rename above lets TakePastryPicture find the interface by its plain name; the
		// coroutine is started by its string name.
		StartCoroutine("TakePastryPicture");
	}

	/// <summary>
	/// Slides the win pop-up away and doubles the pastry's scale, then captures a centred square
	/// and flashes the screen with a shutter sound. After that it hands the PNG to the screenshot
	/// interface and, 3 seconds later, tells the win sequence it is done.
	/// </summary>
	IEnumerator TakePastryPicture() {
		var VictoryPopUp = GameObject.Find("PastryChef_PopUpWin(Clone)");			
		if ((VictoryPopUp != null))
			TweenPosition.Begin(VictoryPopUp, 0.5f, Vector3.up * 1000);

		TweenScale.Begin(GameObject.Find("Game_PastryInGame").gameObject, 0.5f, Vector3.one * 2f);
		yield return new WaitForSeconds (0.4f);
		
		GameObject.Find("ScreenshotInterface").GetComponent<ScreenshotInterface>().RalvovikWaterMark.SetActive(true);
		GameObject.FindObjectOfType<WalletButton>().gameObject.SetActive(false);
		
		Vector3 convertedPosition = new Vector3 (Camera.main.pixelWidth /2f, Camera.main.pixelHeight/2f, 0);
		// Square side is screen height minus 2. Example: a 1920×1080 camera gives centre (960,
		// 540) and side 1078, so the rect is (421, 1, 1078, 1078).
		float convertedWidth = Screen.height - 2;
		Rect rectangleTexture = new Rect (convertedPosition.x - convertedWidth /2, convertedPosition.y - convertedWidth /2, convertedWidth, convertedWidth);
		Texture2D texture = new Texture2D (Mathf.CeilToInt(convertedWidth), Mathf.CeilToInt(convertedWidth), TextureFormat.ARGB32, false);

		yield return new WaitForSeconds (0.1f);
		// ReadPixels has to wait for the end of the frame so it copies a fully rendered image.
		yield return new WaitForEndOfFrame ();
		texture.ReadPixels (rectangleTexture, 0, 0, false);
		texture.Apply();

		yield return new WaitForSeconds (1.0f);
		
		// The flash runs after the capture, so the white mask does not appear in the saved
		// picture.
		TweenAlpha.Begin(GameObject.Find("ScreenMask").gameObject,0.25f, 1.0f );
		yield return new WaitForSeconds (0.15f);
		Singleton<SoundManager>.Instance.PlayFX(SFXNames.CameraShutter, false);
		yield return new WaitForSeconds (0.15f);
		TweenAlpha.Begin(GameObject.Find("ScreenMask").gameObject,0.25f, 0 );
		
		yield return new WaitForSeconds (0.5f);
		byte[] textureBytes = texture.EncodeToPNG();
		
		
		yield return new WaitForSeconds (1f);
		ScreenshotInterface sShotIface = GameObject.Find("ScreenshotInterface").GetComponent<ScreenshotInterface>();
		sShotIface.textureBytesToSave = textureBytes;
		sShotIface.screenShotRect = rectangleTexture;
		sShotIface.SaveButtonPressed ();
		sShotIface.Hide();
		sShotIface.ShowSavedPrompt ();

		yield return new WaitForSeconds (3f);
		GameObject.Find("WinSetup").GetComponent<WinSequence>().ScreenShotComplete();
	}

	/// <summary>
	/// Records the item. It then removes one needed entry per added ingredient from a copy of the
	/// phase list and returns false while that item is still needed. Example: needed flour, flour,
	/// sugar and added flour leave flour, sugar, so it returns false; a second flour returns true.
	/// </summary>
	public bool AddIngredient(string item) {
		currentIngredients.Add(item);
		
		List<string> tmpList = new List<string>(currentPhaseIngredientList);
		foreach(string tmp in currentIngredients) {
			if(tmpList.Contains(tmp)) {
				tmpList.Remove(tmp);
			}
		}
		NotificationCenter.Instance.PostEvent(NotificationNames.IngredientAdded, this, new Dictionary<string, object>(){{"nameId", item}});
		
		// The return is true also for an item the phase never asked for.
		if(tmpList.Contains(item)) {
			return false;
		}
		else {
			Debug.Log("Item was " + item);
			return true;
		}
	}

	public void AddKeyIngredient(string item) {
		currentProductItemChoices.Add(item);
		// The product's item of the chosen kind is now used, right or wrong (the star count and the recipe popup read it).
		Ingredient chosen = IngredientCatalog.Instance.GetByID(item);
		// A correct choice always overwrites. Another product item of the same general type is
		// marked wrong only if it has no state yet, so an earlier correct mark stays.
		foreach (Ingredient ing in currentProduct.ItemsList)
			if (ing.Id == item) itemStates[ing.Id] = ItemStates.USED_CORRECT;
			else if (chosen != null && ing.GeneralType == chosen.GeneralType && !itemStates.ContainsKey(ing.Id)) itemStates[ing.Id] = ItemStates.USED_WRONG;
		NotificationCenter.Instance.PostEvent(NotificationNames.KeyIngredientAdded, this, new Dictionary<string, object>(){{"nameId", item}});
	}

	/// <summary>
	/// True once every needed entry has a matching added ingredient, counted one for one; extra
	/// ingredients do not matter. Example: needed egg, egg with one egg added is false.
	/// </summary>
	public bool IngredientCompleted () {
		List<string> tmpList = new List<string>(currentPhaseIngredientList);
		bool itemInList = false;
		foreach(string tmp in currentIngredients) {
			if(tmpList.Contains(tmp)) {
				tmpList.Remove(tmp);
			}
		}
		if(tmpList.Count > 0) {
			return false;
		}
		else {
			return true;
		}
	}

	//Convert Product ID to Cake or Cupcake
	public string ReadableProductID()
	{
		if (currentProduct != null)
		{
			// Any type containing "cup" gives e.g. "CupCake_7", otherwise "Cake_7"; the result is
			// "Unknown_Product" with no product.
			var readable = (currentProduct.Type.Contains("cup")) ? "CupCake" : "Cake";
			readable += "_" + currentProduct.Id;
			return readable;
		}
		else return "Unknown_Product";
	}
	
	//Quick way to fix product id not appearing if the user opens unibill as this would unload the resources prior to VO inserted into the horizontal menus
	//Problem is that we don't know when the item's sliding animation would end, so we do this always as long as the scroll is destroyed.
	//Bug is discovered inside the play mode only
	public void ReloadProductandIngredientsCatalog()
	{
		// Destroys the catalog and library objects in the scene, then reads each class's Instance
		// to get them again.
		IngredientCatalog _ingredientCatalog = GameObject.FindObjectOfType<IngredientCatalog>();
		if (_ingredientCatalog)
			GameObject.Destroy(_ingredientCatalog.gameObject);
		ProductLibrary _productLibrary = GameObject.FindObjectOfType<ProductLibrary>();
		if (_productLibrary)
			GameObject.Destroy(_productLibrary.gameObject);
		_ingredientCatalog = IngredientCatalog.Instance;
		_productLibrary = ProductLibrary.Instance;
	}
}
