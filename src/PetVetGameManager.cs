/*
 * Runs one vet session. Awake assigns fixed order numbers to the inspector-configured steps and
 * builds the background. BeginGameSession then loads the pet, rolls which diagnoses are positive
 * and slides the pet in, and each StepGameState call picks and initializes the next step by its
 * order number. Positive diagnoses live in static flags that GetNextTreatmentStep clears one by
 * one, so each treatment runs once before the flow jumps to the treatment chart. When no further
 * step exists or the state is COMPLETION, a photo of the pet is taken, saved and previewed, and
 * the pet or task is recorded as played or completed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Pairs a step kind with the controller that runs it; StepOrder is overwritten in Awake by
/// SetStepsOrder, and the flow finds steps by that number.
/// </summary>
[Serializable]
public class GameStep
{
    public PetVetGameStepBase stepController;
    public int StepOrder;
    public PetVetGameManager.GameSteps steps;
}

[Serializable]
public class ChartData
{
    public ChartItem.ChartItemSection section;
    public ChartItem.ChartItemState state;
}

public class PetVetGameManager : CSMonoBehaviour
{
   
    /// <summary>
    /// The enum's own integer values are not the play order; SetStepsOrder gives each kind its
    /// position, e.g. Popup 19 before Dressup 20, and ChartGrooming and ChartDressup get no number
    /// there.
    /// </summary>
    public enum GameSteps
    {
      ChartFirst,XRay,
      ChartXray,Thermosmeter,
      ChartThermometer,Stethoscope,
      ChartDiagnosis,Bandage,
      ChartBandage,Ice,
      ChartIce,VitaminPills,
      ChartTreatment,
      Shampoo,Rinse,
      Dry,Brush,Petting,
      ChartGrooming,
      Dressup,ChartDressup,Popup
    }


    public enum eGameState
    {
        NONE,

        PG,
        DIAGNOSIS,
        TREATMENT,
        // treatment, specialize tools
        MEDICINE,
        SHAMPOO,
        RINSE,
        DRY,
        BRUSH,

        PRE_DECORATE,
        DECORATE,
        COMPLETION,
        MAX
    }
    public enum ePainPosition
    {
        HEAD,
        L_ARM,
        R_ARM,
        L_LEG,
        R_LEG,
        PAW,
        TAIL,
        CHEST,
        BACK,
        MAX
    }
    public enum eTreatmentType
    {
        THERMOMETER,
        BANDAGE_PAW,
        BANDAGE_TAIL,
        STETHOSCOPE,

        // for dogs only
        ICE_PACK,

        MAX
    }

    private static PetVetGameManager instance;

    public List<PetProp> SelectedDecoration = new List<PetProp>();
    public int taskId = -1;

    public bool bOverridePosition = false;
    public eTreatmentType currentTreatmentType;
    public eGameState currentGameState;
    public int CurrentGameStepNumber;
    public PetVetToolSelector toolSelector;
    public PetData currentPet;
    public string currentPetName;
    public PetDisplayObject petDisplayObject;
    public ePainPosition? currentPainPoint;
    public PetController petController;
    public GameObject playAreaRoot;
    public GameObject UIRoot;
    
    public PetVetTutorialManager tutorialManager;
    /// <summary>
    /// Positive diagnosis findings set by RandomizeDiagnosis; being static they are shared by every
    /// instance, and GetNextTreatmentStep clears each one as its treatment is scheduled.
    /// </summary>
    public static bool XrayInitState = false;
    public static bool ThermometerInitState = false;
    public static bool StethescopeInitState = false;

    /// <summary>
    /// Whether each required decoration is among SelectedDecoration, as last computed by
    /// SetRequirementsMet.
    /// </summary>
    public static bool req1InitState = false;
    public static bool req2InitState = false;
    public static bool req1State = false;
    public static bool req2State = false;
    public PetProp req1;
    public PetProp req2;
    public GameSteps customStep;

    public List<GameStep> gameSteps;
    private GameObject IAPStore;
    public GameStep currentGameStep;
    public List<ChartData> chartData = new List<ChartData>();

	// Tool actions
	private PetVetToolItem toolSelected;
	public bool toolIsSelected = false;

    public float timeSceneStarted;

    public int adRemainingForItems = 2;

    void Awake()
    {
        timeSceneStarted = Time.time;
        
        //setup the game object
        SubscribeToEvents();
		// SetStepsOrder must run before the loop below copies each assigned order into its
		// controller's Step; the background is built from the hand-off pet data, which may still
		// be null here and then gets a random pet of its own.
		SetStepsOrder();
        //now building pet at start
        SetBackground(SceneDataTransfer.Instance.petData);

        if(gameSteps!=null)
         {
             for (int i = 0,iCount = gameSteps.Count; i < iCount; i++)
             {
                gameSteps[i].stepController.Step = gameSteps[i].StepOrder;
             }
         }
    }

    public bool isPetManiaTask
    {
        get
        {
            // A taskId of -1 means a regular session; any other value is a task id taken from the
            // hand-off data.
            return (taskId != -1);
        }
    }
    public static PetVetGameManager Instance
    {
        get
        {
            // Uses an instance already in the scene if there is one; otherwise creates a
            // GameManager object that survives scene loads.
            if (instance == null)
            {
                PetVetGameManager TempInstance = FindObjectOfType<PetVetGameManager>();
                if (TempInstance == null)
                {
                    //------ No instance of Singleton exists -> create one:
                    GameObject singletonObject = new GameObject("GameManager");
                    DontDestroyOnLoad(singletonObject);
                    instance = singletonObject.AddComponent<PetVetGameManager>();
                }
                else
                    instance = TempInstance;
            }
            return instance;
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    private void SubscribeToEvents()
	{
		NotificationCenter.Instance.SubscribeToEvent(PetVetNotificationNames.ToolSelected, this, OnToolSelectionHandler);
	}

	// tool selector items are sending their data as params, we need to start keeping track of what 
	// the player has selected, and send notifications if a pet requires specific items to be used
	private void OnToolSelectionHandler(Dictionary<string, object> parms)
	{
		// The tool is read from the "PetVetToolItem" key and kept in toolSelected; a notification
		// without it only logs an error and leaves the previous selection.
		if (parms.ContainsKey("PetVetToolItem"))
		{
			toolSelected = (PetVetToolItem)parms["PetVetToolItem"];
            Debug.Log("toolSelected = " + toolSelected.toolType.ToString());
		}
		else
		{
			Debug.LogError("PetVetManager: Received notification of Tool Selected but no toolType was included");
		}
	}
        
    // the timing on the pet and game fade in needs to be delayed a little bit so that it alerts
    // the user that they're about to play a game
    public void BeginGameSession()
    {
        StartCoroutine(BeginSessionRoutine());
    }

    IEnumerator BeginSessionRoutine()
    {
        //get pet and gamestep from sceneData
        currentPet = SceneDataTransfer.Instance.petData;
        req1 = SceneDataTransfer.Instance.req1;
        req2 = SceneDataTransfer.Instance.req2;

        taskId = SceneDataTransfer.Instance.taskId;
        customStep = SceneDataTransfer.Instance.customStep;
        // SceneDataTransfer is destroyed right after its fields are copied, so every hand-off
        // value must be read above this line.
        SceneDataTransfer.Instance.Destroy();

        // Without hand-off data the pet is always "Herberto" and the two required decorations come
        // from one random draw of two different props.
        if (currentPet == null)
        {
            List<PetData> petData = PetDataCatalog.Instance.petData;
            int num = UnityEngine.Random.Range(0, petData.Count);
            currentPet = petData.Find(x => x.petName == "Herberto");

            // The first two entries of GetRandomDecoration's list become the two requirements.
            List<PetProp> reqs = PetPropCatalog.GetRandomDecoration();
            req1 = reqs[0];
            req2 = reqs[1];
        }
        // Diagnosis flags are rolled before the pet is built, so the steps already know which
        // treatments are needed.
        RandomizeDiagnosis();
		GameObject prefab = PetVetAssetLoaderUtility.GetDisplayPrefab(currentPet.petName);

		GameObject petInstance = GameObject.Instantiate(prefab, playAreaRoot.transform);
		// The pet starts 1500 local units to the right of the play area's origin and is tweened to
		// it over one second with a bounce.
		petInstance.transform.localPosition = Vector3.zero + new Vector3(1500, 0, 0);
		petInstance.transform.localScale = prefab.transform.localScale;
		
		petDisplayObject = petInstance.GetComponent<PetDisplayObject>();      
        
        petController = petInstance.GetComponent<PetController>();
        petController.Init();
        
        iTween.MoveTo(petInstance, iTween.Hash(
        "position", new Vector3(0, 0, 0),
        "time", 1f,
        "delay", 0f,
        "islocal", true,
        "easeType", iTween.EaseType.easeOutBounce));
        
        // Waits out the one-second move so the first step starts once the pet has arrived.
        yield return new WaitForSeconds(1f);
       
        //Load PET Step if this is a Pet Mania Tasks;
        Testing = false;
        // Task sessions jump straight to the handed-over step and set Testing, which turns off the
        // treatment branches in StepGameState; regular sessions advance one order from
        // CurrentGameStepNumber, so from 0 that is ChartFirst (1).
        if (isPetManiaTask)
        {
            Testing = true;
            GoToGameStep(customStep);
        }
        else
        {
            StepGameState();
        }
    }
    
    public  bool Testing = false;
    public GameSteps testingCurrentGameStep;

    public void StepGameState()
    {
        GameStep l_nextstep;

        GameStep l_bandageStep = gameSteps.Find(gs => gs.steps == GameSteps.Bandage);
        GameStep l_iceStep = gameSteps.Find(gs => gs.steps == GameSteps.Ice);
        GameStep l_chartDiagnosisStep = gameSteps.Find(gs => gs.steps == GameSteps.ChartDiagnosis);
        GameStep l_vitaminsStep = gameSteps.Find(gs => gs.steps == GameSteps.VitaminPills);
        
        //If I already played
        if(CurrentGameStepNumber>0)
        {
            // Reports the step just finished; skipped on the first call, when
            // CurrentGameStepNumber is still 0.
            Singleton<MyTreasureDataPlugin>.Instance.TD_Event_challenge_complete(currentPet.petName, isPetManiaTask ? "Free Play" : "Regular", "PetVet", currentGameStep.steps.ToString());
        }

        // else running the static pipeline
        if (CurrentGameStepNumber == l_bandageStep.StepOrder && !TreatmentDone() && !Testing)
        {
            // While treatments remain, finishing Bandage (order 8) always leads to its chart,
            // ChartBandage (9), and the next call then schedules the next treatment.
            CurrentGameStepNumber = CurrentGameStepNumber + 1;
            l_nextstep = gameSteps.Find(gs => gs.StepOrder == CurrentGameStepNumber);
            currentGameStep = l_nextstep;
        }
        else if (CurrentGameStepNumber == l_iceStep.StepOrder && !TreatmentDone() && !Testing)
        {
            // Likewise Ice (10) leads to ChartIce (11).
            CurrentGameStepNumber = CurrentGameStepNumber + 1;
            l_nextstep = gameSteps.Find(gs => gs.StepOrder == CurrentGameStepNumber);
            currentGameStep = l_nextstep;
        }
        //Moving to the Treatment order
        else if (CurrentGameStepNumber >= l_chartDiagnosisStep.StepOrder && !TreatmentDone() && !Testing)
        {
            // From ChartDiagnosis (7) on, with treatments remaining, GetNextTreatmentStep picks
            // the step and updates CurrentGameStepNumber and currentGameStep itself. Example: with
            // the X-ray and stethoscope flags set, 7 goes to Bandage 8, then ChartBandage 9, then
            // VitaminPills 12.
            l_nextstep = GetNextTreatmentStep();
        }

        //When we need to Go to the Chart choice
        else if(CurrentGameStepNumber <= l_vitaminsStep.StepOrder && CurrentGameStepNumber >l_chartDiagnosisStep.StepOrder )
        {
            // Once treatments are done, or in task sessions, any position from 8 to 12 jumps to
            // ChartTreatment (13); e.g. after VitaminPills 12 above, the next call lands on 13.
            l_nextstep = gameSteps.Find(gs => gs.steps == GameSteps.ChartTreatment); 
            CurrentGameStepNumber = l_nextstep.StepOrder;
            currentGameStep = l_nextstep;
        }
        
         else
        {//going static order
                // Otherwise steps advance by one order number; past the last one Find returns
                // null, which sets currentGameStep to null and triggers the completion block
                // below.
                CurrentGameStepNumber = CurrentGameStepNumber + 1;
                l_nextstep = gameSteps.Find(gs => gs.StepOrder == CurrentGameStepNumber);
                currentGameStep = l_nextstep;
        }
        
        if(l_nextstep!=null)
        {
            l_nextstep.stepController.Init();
        }
        
        
        // Completion path: sound, screenshot menu and photo; then task sessions complete the task
        // only when both decoration requirements are met and otherwise call PetCompleted, while
        // regular sessions go through CheckPetCompleted.
        if (currentGameState == eGameState.COMPLETION || l_nextstep == null)
		{
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.Gliss);
            MenuManager.LoadMenu("ScreenshotInterface");
            GameScreenshot();

            if (isPetManiaTask && CheckRequirementsMet())
                PetManiaTasksController.CompleteTask(taskId);
            else if (isPetManiaTask)
                PetManiaTasksController.PetCompleted(taskId);
            else
                CheckPetCompleted();
        }

        // Skipped when the flow ran off the end, since currentGameStep is null then.
        if (currentGameStep != null)
        {
            petController.GamaeStepChanged();
            Singleton<SoundManager>.Instance.PlayVO(PetVetVONames.StepDialogues());
        }
    }

	public void GameScreenshot()
    {
		// Renames a cloned screenshot menu to the plain name that TakePetPicture looks up with
		// GameObject.Find.
		if(GameObject.Find("ScreenshotInterface(Clone)") != null)
		{
			GameObject.Find("ScreenshotInterface(Clone)").name = "ScreenshotInterface" ;
		}
        StartCoroutine(TakePetPicture());
    }
	
	IEnumerator TakePetPicture()
    {		
        // Poses the pet at the first frame of the blink on layer 1 and holds it for one frame
        // before stopping the animator.
        if (petController.PetAnimator != null)
        {
            petController.PetAnimator.Stop();
            petController.PetAnimator.Play("Eyes_Blink", 1, 0f);
            yield return 0;
            petController.PetAnimator.Stop();
        }
		
		var sShotIface = GameObject.Find("ScreenshotInterface").GetComponent<ScreenshotInterface>();
        // Zooms the game view to twice its size over half a second before capture.
        TweenScale.Begin(GameObject.Find("Game_PVInGame").gameObject, 0.5f, Vector3.one * 2);
        yield return new WaitForSeconds(0.4f);
        sShotIface.RalvovikWaterMark.SetActive(true);
		
		GameObject.FindObjectOfType<WalletButton>().gameObject.SetActive(false);

        // The capture is a square of side Screen.height - 2 centred on the camera; e.g. a
        // 1920x1080 camera gives a 1078-pixel square starting at (421, 1).
        Vector3 convertedPosition = new Vector3(Camera.main.pixelWidth/2, Camera.main.pixelHeight/2, 0);	
		float convertedWidth = Screen.height - 2;
		
        Rect rectangleTexture = new Rect(convertedPosition.x - convertedWidth/2, convertedPosition.y - convertedWidth/2, convertedWidth, convertedWidth);

        Texture2D texture = new Texture2D(Mathf.CeilToInt(convertedWidth), Mathf.CeilToInt(convertedWidth), TextureFormat.ARGB32, false);
		
		yield return new WaitForSeconds(0.1f);
        // ReadPixels copies from the current render target, so it waits for the end of the frame,
        // when rendering is finished.
        yield return new WaitForEndOfFrame();
        texture.ReadPixels(rectangleTexture, 0, 0, false);
        texture.Apply();
		
		yield return new WaitForSeconds(1.0f);

        // Flash effect: the screen mask fades in over 0.25 s, the shutter sound plays, then the
        // mask fades out over 0.5 s.
        TweenAlpha.Begin(GameObject.Find("ScreenMask").gameObject, 0.25f, 1f);

        yield return new WaitForSeconds(0.15f);
        
		Singleton<SoundManager>.Instance.PlayFX(SFXNames.CameraShutter);

        yield return new WaitForSeconds(0.35f);

        TweenAlpha.Begin(GameObject.Find("ScreenMask").gameObject, 0.5f, 0f);

        yield return new WaitForSeconds(0.5f);
		
        byte[] textureBytes = texture.EncodeToPNG();

        yield return new WaitForSeconds(1f);

        // The PNG bytes and capture rectangle are handed to the screenshot interface, which saves
        // them as a vet-career picture.
        sShotIface.textureBytesToSave = textureBytes;
        sShotIface.screenShotRect = rectangleTexture;
        sShotIface.careerType = Constants.eCareer.VET;
        sShotIface.SaveButtonPressed();
        sShotIface.Hide();
        sShotIface.ShowSavedPrompt();

        if (petController.PetAnimator != null)
        {
            petController.PetAnimator.Play("Eyes_Blink", 1);
        }


        // The preview stays up for three seconds before the completion popup is loaded from
        // Resources and placed at the centre of the PopupMenuPanel.
        photoPreview.ShowPhoto(texture);
        yield return new WaitForSeconds(3f);

        string prefabPath = "Prefabs/PetVet/Menus/" + PetVetStringConstants.CompletionPopup;
		GameObject menuToLoad = (GameObject)Resources.Load(prefabPath);
		GameObject menuToInstantiate = InGameManager.Instance().GameInstantiate(menuToLoad);
		menuToInstantiate.transform.parent = GameObject.FindGameObjectWithTag("PopupMenuPanel").transform;
		menuToInstantiate.transform.localPosition = Vector3.zero;
    }

    public void PlayPetSound(bool isHappy)
    {
        // Picks the happy or sad sound for the current pet.
        Singleton<SoundManager>.Instance.PlayFX(SFXNames.GetPetSound(currentPet, isHappy), false);
    }
    
    public PetVetGameStepBase GetCurrentSequence()
    {
        // Looks up the step whose order equals CurrentGameStepNumber and returns its controller.
        GameStep l_gameStep = gameSteps.Find(gs => gs.StepOrder == (CurrentGameStepNumber));
        return l_gameStep.stepController;
    }

    void RandomizeDiagnosis()
    {
        // Each finding is positive with probability one half.
        bool xrayFinding = UnityEngine.Random.value > 0.5f;
        bool thermometerFinding = UnityEngine.Random.value > 0.5f;
        bool stethoscopeFinding = UnityEngine.Random.value > 0.5f;

        XrayInitState = xrayFinding;
        ThermometerInitState = thermometerFinding;
        StethescopeInitState = stethoscopeFinding;

        if (!XrayInitState && !ThermometerInitState && !StethescopeInitState)
        {
            // If all three came out negative (one time in eight), exactly one is forced on:
            // Range(1, 4) yields 1, 2 or 3, so at least one treatment is always needed.
            int num = UnityEngine.Random.Range(1, 4);
            XrayInitState = num == 1 ? true : false;
            ThermometerInitState = num == 2 ? true : false;
            StethescopeInitState = num == 3 ? true : false;
        }
    }
    

    // check diagnosis state only for treatment step
    // ie. don't do this as soon as we've done diganoisis, because we don't know when the player will choose to do the shower/groom
    GameStep GetNextTreatmentStep()
    {
        GameStep l_nextStep = null;
        // Fixed priority: an X-ray finding leads to Bandage, thermometer to Ice, stethoscope to
        // VitaminPills. Clearing the flag is what makes each treatment run only once and lets
        // TreatmentDone become true.
        if (XrayInitState)
        {
            l_nextStep = gameSteps.Find(gs=> gs.steps == GameSteps.Bandage);
            XrayInitState = false;
            CurrentGameStepNumber = l_nextStep.StepOrder;
            currentGameStep = l_nextStep;
            return l_nextStep;
        }
        else if (ThermometerInitState)
        {
            l_nextStep = gameSteps.Find(gs=> gs.steps == GameSteps.Ice);
            ThermometerInitState = false;
            CurrentGameStepNumber = l_nextStep.StepOrder;
            currentGameStep = l_nextStep;
            return l_nextStep;
        }
        else if (StethescopeInitState)
        {
            l_nextStep =  gameSteps.Find(gs=> gs.steps == GameSteps.VitaminPills);
            StethescopeInitState = false;
            CurrentGameStepNumber = l_nextStep.StepOrder;
            currentGameStep = l_nextStep;
            return l_nextStep;
        }
        return null;
    }
    bool TreatmentDone()
    {
        Debug.Log("TreatmentDone state = " + XrayInitState + "  " + ThermometerInitState
               + "  " + StethescopeInitState);
        
        // True once every finding has been consumed by GetNextTreatmentStep.
        if(XrayInitState == false &&  ThermometerInitState == false && StethescopeInitState == false)
         {
             return true;
         }
         return false;
    }

    public void SetRequirementsMet()
    {
        Debug.Log(" check req = ");
        // A requirement counts as met when any selected decoration has the same FileName; both
        // flags are recomputed on every call, so a requirement no longer selected goes back to
        // false.
        PetProp prop1 = SelectedDecoration.Find(x => x.FileName == req1.FileName);
        if (prop1 != null)
        {
            req1InitState = true;
        }
        else
        {
            req1InitState = false;
        }
        
        PetProp prop2 = SelectedDecoration.Find(x => x.FileName == req2.FileName);
        if (prop2 != null)
        {
            req2InitState = true;
        }
        else
        {
            req2InitState = false;
        }
    }

    public bool CheckRequirementsMet()
    {
        // Both requirements must be met; one alone is not enough.
        if (req1InitState == true && req2InitState == true)
        {
            return true;
        }
        return false;
    }

    private void CheckPetCompleted()
    {
        // Every session marks the pet as played; only a regular session that met both requirements
        // also marks it complete.
        if (CheckRequirementsMet() && !isPetManiaTask)
        {
            PetVetUserData.Instance.MarkPetComplete(currentPet);
            PetVetUserData.Instance.MarkPetPlayed(currentPet);
        }
        else
        {
            PetVetUserData.Instance.MarkPetPlayed(currentPet);
        }

    }
    

	/// <summary>
    /// this is a hack for the moment to order the steps where they appear in the time line, but the steps are all
    /// now defined by the PetVetGameManager.GameSteps instead of their integer values
    /// </summary>
	private void SetStepsOrder()
	{
		// Each step kind gets a fixed place in the timeline; these numbers, not the list order or
		// the enum values, are what StepGameState and GetNextTreatmentStep navigate by.
		foreach(GameStep gameStep in gameSteps)
		{
			if(gameStep.steps == PetVetGameManager.GameSteps.ChartFirst)
			{
				gameStep.StepOrder = 1;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.XRay)
			{
				gameStep.StepOrder = 2;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.ChartXray)
			{
				gameStep.StepOrder = 3;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.Thermosmeter)
			{
				gameStep.StepOrder = 4;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.ChartThermometer)
			{
				gameStep.StepOrder = 5;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.Stethoscope)
			{
				gameStep.StepOrder = 6;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.ChartDiagnosis)
			{
				gameStep.StepOrder = 7;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.Bandage)
			{
				gameStep.StepOrder = 8;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.ChartBandage)
			{
				gameStep.StepOrder = 9;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.Ice)
			{
				gameStep.StepOrder = 10;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.ChartIce)
			{
				gameStep.StepOrder = 11;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.VitaminPills)
			{
				gameStep.StepOrder = 12;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.ChartTreatment)
			{
				gameStep.StepOrder = 13;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.Shampoo)
			{
				gameStep.StepOrder = 14;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.Rinse)
			{
				gameStep.StepOrder = 15;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.Dry)
			{
				gameStep.StepOrder = 16;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.Brush)
			{
				gameStep.StepOrder = 17;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.Petting)
			{
				gameStep.StepOrder = 18;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.Popup)
			{
				gameStep.StepOrder = 19;
			}
			if(gameStep.steps == PetVetGameManager.GameSteps.Dressup)
			{
				gameStep.StepOrder = 20;
			}
		}
	}

	private void SetBackground(PetData pet)
	{
		// With no pet given, a random catalog pet picks the background.
		if(pet == null)
		{
			 List<PetData> petData = PetDataCatalog.Instance.petData;
            int num = UnityEngine.Random.Range(0, petData.Count );
			pet = petData[num];
		}
        
		// Fantasy pets get the fantasy background plus a VFX object under UIRoot; others get the
		// normal background only.
		if(pet.isFantasy)
        { 
			GameObject bgFantasy = (GameObject)Singleton<AssetManager>.Instance.GetAssetFromBundle("petvet/office/BGFantasy");
			GameObject newBg = GameObject.Instantiate(bgFantasy, GameObject.FindGameObjectWithTag("BackgroundPanel").transform);
            newBg.transform.localScale = Vector3.one;
            newBg.GetComponent<BackgroundController>().SetWindow();
			
			GameObject bgVFX = (GameObject) Singleton<AssetManager>.Instance.GetAssetFromBundle("petvet/office/BGVFX");
            GameObject newBgVFX = GameObject.Instantiate(bgVFX, UIRoot.transform);
            newBgVFX.transform.localScale = Vector3.one;
			Renderer[] l_renderers = newBgVFX.transform.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in l_renderers)
            {
                // Compares the first 10 characters, i.e. shader names starting with "Particles/";
                // each such material's shader is replaced by the one Shader.Find returns for the
                // same name, and a miss leaves it unchanged with a log line.
                if (String.Compare(renderer.sharedMaterial.shader.name, 0, "Particles/", 0, 10) == 0)
                {
                    Shader newShader = Shader.Find(renderer.sharedMaterial.shader.name);

                    if (newShader)
                    {
                        Debug.Log(renderer.sharedMaterial.shader.name + " found " + newShader.name);
                        renderer.sharedMaterial.shader = newShader;
                    }
                    else
                    {
                        Debug.Log(renderer.sharedMaterial.shader.name + " found no matching shader");
                    }
                }
            }
        }
		else
		{
			GameObject bgNormal = (GameObject)Singleton<AssetManager>.Instance.GetAssetFromBundle("petvet/office/BGNormal");
			GameObject bgGO = GameObject.Instantiate(bgNormal, GameObject.FindGameObjectWithTag("BackgroundPanel").transform);
            bgGO.transform.localScale = Vector3.one;
        }
	}

    void GoToGameStep(GameSteps nextStep)
    {
        // Jumps straight to a step kind, bypassing the branching, analytics, completion check and
        // voice line of StepGameState.
        GameStep l_nextstep = gameSteps.Find(gs => gs.steps == nextStep);
        CurrentGameStepNumber = l_nextstep.StepOrder;
        currentGameStep = l_nextstep;
        l_nextstep.stepController.Init();
        petController.GamaeStepChanged();
    }

    public PhotoPreview photoPreview;
    public bool PetPetted = false;
}
