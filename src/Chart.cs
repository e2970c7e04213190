/*
 * Drives the pet's chart panel. Init fills it from the game manager's current pet, requirement
 * props, saved chart data and current step. It marks each diagnosis or treatment item healthy,
 * unhealthy or still to play, and attaches a glow and a finish button to the next item. Steps
 * after ChartDiagnosis use the treatment page, reached by sliding the diagnosis page away.
 * CloseChart slides the chart off, then StepComplete writes every item's state back to the game
 * manager and tells the sequence to advance.
 */
using UnityEngine;
using System.Collections.Generic;



public class Chart :MonoBehaviour {


    public Texture Requirement1;
    public Texture Requirement2;
    public GameObject glowPrefab;
    GameObject glow;

    public GameObject FinishButtonPrefab;
    public GameObject closeButton;
    GameObject FinishButton;

    public static bool? XResultT;
    public static bool? TResult;
    public static bool? SResult;

    public GameObject diagnosisPage;
    public GameObject treatmentPage;
    bool isNextPage;

    public GameObject nextPageButton;

    public ChartSequence Sequence;

    public UIBasicSprite PetImage;
    public UILabel Name;

    /// <summary>
    /// Read from the game manager on each access, so it follows whatever pet is current at that
    /// moment.
    /// </summary>
    public PetData Pet{get{return PetVetGameManager.Instance.currentPet;}}
    /// <summary>
    /// Every ChartItem in the scene. Start fills it, and UpdateSection, UpdateTreetmentSection and
    /// SetPlayNext refill it before their lookups. LoadChartData, UpdateReqSection and
    /// SaveChartData use whatever it holds at the time.
    /// </summary>
    List<ChartItem> chartItems;

    void Awake()
    {
        // Awake runs before Init, so a chart opened past the diagnosis step starts on the
        // treatment page before any SetPage call.
        if (PetVetGameManager.Instance.currentGameStep.steps > PetVetGameManager.GameSteps.ChartDiagnosis)
        {
            diagnosisPage.SetActive(false);
            treatmentPage.SetActive(true);
        }
    }

    void Start () {

    chartItems = new List<ChartItem>(FindObjectsOfType<ChartItem>());
    // Hidden until the ChartDiagnosis branch of Init or a later page turn changes it.
    nextPageButton.SetActive(false);

	}

	void SetPetInfo ()
	{
		PetData petData = PetVetGameManager.Instance.currentPet;
		Name.text = petData.petName;
		// Only this pet gets a display name different from its petName.
		if( petData.petName == "Strawberry" ){
			Name.text = "Strawberry Bear";
		}
	}

    public void Init()
    {
        // Starts on the sad texture; the treatment, grooming and later branches swap in the happy
        // one.
        PetImage.mainTexture = Pet.Sad;
        Requirement1 = Singleton<AssetManager>.Instance.GetAssetFromBundle(PetVetGameManager.Instance.req1.GetTexturePath()) as Texture;
        Requirement2 = Singleton<AssetManager>.Instance.GetAssetFromBundle(PetVetGameManager.Instance.req2.GetTexturePath()) as Texture;
        intro(0);
        SetPetInfo();
        // Restores saved item states first; the step branches below then overwrite the sections
        // they handle through SetState.
        LoadChartData();

        GameStep  stepThermo = PetVetGameManager.Instance.gameSteps.Find(gs => gs.steps == PetVetGameManager.GameSteps.ChartDiagnosis);
        GameStep stepPills = PetVetGameManager.Instance.gameSteps.Find(gs => gs.steps == PetVetGameManager.GameSteps.VitaminPills);

        // When the step number is below 2, every item is reset to Unplayed and Xray gets the glow.
        // Otherwise the branch for the current step restores earlier results and marks the next
        // item. Lookups by section take the first matching item.
        if(PetVetGameManager.Instance.CurrentGameStepNumber < 2)
        {
            SetPlayNext(ChartItem.ChartItemSection.Xray);
            foreach (ChartItem item in chartItems)
            {
                item.SetState(ChartItem.ChartItemState.Unplayed);

            }
        }
        else if(PetVetGameManager.Instance.currentGameStep.steps == PetVetGameManager.GameSteps.ChartXray)
        {
            SetPage();

            SetPlayNext(ChartItem.ChartItemSection.Thermometer);
			// A true InitState flag shows its diagnosis section as unhealthy; a false one shows it
			// as healthy.
			UpdateSection(PetVetGameManager.XrayInitState == false, ChartItem.ChartItemSection.Xray );
        }
        else if(PetVetGameManager.Instance.currentGameStep.steps == PetVetGameManager.GameSteps.ChartThermometer)
        {
            SetPage();
            SetPlayNext(ChartItem.ChartItemSection.Stethoscope);
			UpdateSection(PetVetGameManager.XrayInitState == false, ChartItem.ChartItemSection.Xray );
			UpdateSection(PetVetGameManager.ThermometerInitState == false, ChartItem.ChartItemSection.Thermometer );

        }
        else if(PetVetGameManager.Instance.currentGameStep.steps == PetVetGameManager.GameSteps.ChartDiagnosis)
        {
			SetPage();
            // All three diagnosis results are shown and no item glows; the next-page button takes
            // the player on instead.
            nextPageButton.SetActive(true);
			UpdateSection(PetVetGameManager.XrayInitState == false, ChartItem.ChartItemSection.Xray );
			UpdateSection(PetVetGameManager.ThermometerInitState == false, ChartItem.ChartItemSection.Thermometer );
			UpdateSection(PetVetGameManager.StethescopeInitState == false, ChartItem.ChartItemSection.Stethoscope );
        }
        else if(PetVetGameManager.Instance.currentGameStep.steps == PetVetGameManager.GameSteps.ChartBandage)
        {
			SetPage();
            // Bandage is shown healthy and GetNextTreetment's pick glows. Ice and Pills show as
            // unhealthy and unplayed when their flag is set, or are hidden as healthy otherwise.
            SetPlayNext(GetNextTreetment());
			UpdateSection( true, ChartItem.ChartItemSection.Bandage );
			UpdateTreetmentSection( PetVetGameManager.ThermometerInitState == false, ChartItem.ChartItemSection.Ice );
			UpdateTreetmentSection( PetVetGameManager.StethescopeInitState == false, ChartItem.ChartItemSection.Pills );
        }
        else if(PetVetGameManager.Instance.currentGameStep.steps == PetVetGameManager.GameSteps.ChartIce)
        {
			SetPage();

            SetPlayNext(GetNextTreetment());
			UpdateSection( true, ChartItem.ChartItemSection.Bandage );
			UpdateSection( true, ChartItem.ChartItemSection.Ice );
			UpdateTreetmentSection( PetVetGameManager.StethescopeInitState == false, ChartItem.ChartItemSection.Pills );

        }
        else if(PetVetGameManager.Instance.currentGameStep.steps == PetVetGameManager.GameSteps.ChartTreatment)
        {
			SetPage();

            SetPlayNext(ChartItem.ChartItemSection.Groom);
            PetImage.mainTexture = Pet.Happy;
			SetAllItemsBeforeGrooming();

        }
        else if(PetVetGameManager.Instance.currentGameStep.steps == PetVetGameManager.GameSteps.ChartGrooming)
        {
			SetAllItemsBeforeGrooming();
            PetImage.mainTexture = Pet.Happy;
			UpdateSection( true, ChartItem.ChartItemSection.Groom );

            
        }
        else if (PetVetGameManager.Instance.currentGameStep.steps > PetVetGameManager.GameSteps.ChartGrooming)
        {
			SetAllItemsBeforeGrooming();
				
            PetImage.mainTexture = Pet.Happy;
            UpdateSection(true, ChartItem.ChartItemSection.Groom);
			// Requirement items show met or unmet from the game manager's flags. UpdateReqSection
			// relies on chartItems having just been refreshed by SetAllItemsBeforeGrooming and
			// UpdateSection.
			UpdateReqSection( PetVetGameManager.req1InitState, ChartItem.ChartItemSection.req1 );
			UpdateReqSection( PetVetGameManager.req2InitState, ChartItem.ChartItemSection.req2 );
            // The close button appears only in this branch.
            closeButton.SetActive(true);

        }
    }

    /// <summary>
    /// Tweens the chart to local y 0 with zero x and y rotation from wherever it sits. It moves
    /// over 0.75 s and rotates over 1 s, both after the given delay.
    /// </summary>
    void intro(float delay)
    {
        iTween.MoveTo(gameObject, iTween.Hash(
            "islocal", true,
            "y", 0,
            "time", 0.75f,
            "delay", delay,
            "easeType", "easeInOutQuad"));

        iTween.RotateTo(gameObject, iTween.Hash(
            "islocal", true,
            "x", 0,
            "y", 0,
            "time", 1.0f,
            "delay", delay,
            "easeType", "easeInOutQuad"));

    }



    /// <summary>
    /// Slides the chart down to local y -1000 while tilting it. The move tween runs on this object,
    /// so its onComplete calls StepComplete here.
    /// </summary>
    public void CloseChart()
    {
        iTween.MoveTo(gameObject, iTween.Hash(
            "islocal", true,
            "y", -1000,
            "time", 0.75f,
            "easeType", "easeInOutQuad",
            "onComplete","StepComplete"));

        iTween.RotateTo(gameObject, iTween.Hash(
            "islocal", true,
            "x", -90,
            "y", -60,
            "time", 0.75f,
            "easeType", "easeInOutQuad"));
    }

    void StepComplete()
    {
        // Saves before notifying the sequence so the stored states exist before the next step
        // begins.
        SaveChartData();
        Sequence.OnStepComplete();
    }

	/// <summary>
	/// Refreshes chartItems from the scene, then sets the first item of the section to Healthy when
	/// value is true and to Unhealthy otherwise.
	/// </summary>
	void UpdateSection( bool value, ChartItem.ChartItemSection section ){

		chartItems = new List<ChartItem>(FindObjectsOfType<ChartItem>());
		ChartItem item = chartItems.Find(x => x.ChertSection == section);

        if (section != ChartItem.ChartItemSection.req1 || section != ChartItem.ChartItemSection.req2)
        {
            if (value)
            {
                item.SetState(ChartItem.ChartItemState.Healthy);
            }
            else
            {
                item.SetState(ChartItem.ChartItemState.Unhealthy);
            }
        }

    }

	/// <summary>
	/// Like UpdateSection but for treatment items: true hides the item as healthy, false marks it
	/// unhealthy and still to play.
	/// </summary>
	void UpdateTreetmentSection( bool value, ChartItem.ChartItemSection section ){

		chartItems = new List<ChartItem>(FindObjectsOfType<ChartItem>());
		ChartItem item = chartItems.Find(x => x.ChertSection == section);

        if (section != ChartItem.ChartItemSection.req1 || section != ChartItem.ChartItemSection.req2)
        {
            if (value)
            {
                item.SetState(ChartItem.ChartItemState.HealthyHide);
            }
            else
            {
                item.SetState(ChartItem.ChartItemState.UnhealthyUnplayed);
            }
        }
    }
	/// <summary>
	/// Sets a requirement item to Met or Unmet, searching chartItems as last filled rather than
	/// rescanning the scene.
	/// </summary>
	void UpdateReqSection( bool value, ChartItem.ChartItemSection section ){

		ChartItem item = chartItems.Find(x => x.ChertSection == section);
		if (value)
		{
			item.SetState(ChartItem.ChartItemState.Met);
		}
		else
		{
			item.SetState(ChartItem.ChartItemState.Unmet);
		}
	}

    /// <summary>
    /// Copies each saved state straight into the matching item's itemState without calling
    /// SetState. Saved sections with no item in the scene are skipped, and items with no saved
    /// entry keep their current state.
    /// </summary>
    void LoadChartData()
    {
        foreach (ChartData data in PetVetGameManager.Instance.chartData)
        {
            ChartItem item = chartItems.Find(x => x.ChertSection == data.section);
            if (item != null)
            {
                item.itemState = data.state;
            }
        }
    }

    void SaveChartData()
    {
        // Replaces the stored list rather than merging, so afterward it holds one entry per item
        // in chartItems.
        PetVetGameManager.Instance.chartData.Clear();
        foreach (ChartItem item in chartItems)
        {
            {
                ChartData data = new ChartData();
                data.section = item.ChertSection;
            data.state = item.itemState;
            PetVetGameManager.Instance.chartData.Add(data);
            }
        }
    }

    #region Next button

    /// <summary>
    /// Parents a new glow and a new finish button under the section's item, each reset to the
    /// item's local origin at unit scale. The button's objectToMessage is set to this chart's
    /// GameObject.
    /// </summary>
    void SetPlayNext(ChartItem.ChartItemSection section)
    {
        chartItems = new List<ChartItem>(FindObjectsOfType<ChartItem>());
        ChartItem item = chartItems.Find(x => x.ChertSection == section);
        

        glow = Instantiate(glowPrefab, item.transform);
        glow.transform.localScale = Vector3.one;
        glow.transform.localPosition = Vector3.zero;
        glow.transform.localRotation = Quaternion.Euler(Vector3.zero);

        FinishButton = Instantiate(FinishButtonPrefab, item.transform);
        FinishButton.transform.localScale = Vector3.one;
        FinishButton.transform.localPosition = Vector3.zero;
        FinishButton.transform.localRotation = Quaternion.Euler(Vector3.zero);

        FinishButton.GetComponent<MessageOnClick>().objectToMessage = gameObject;

    }

    /// <summary>
    /// Picks a treatment in the order Bandage, Ice, Pills. For example, XrayInitState false and
    /// ThermometerInitState true gives Ice. With both flags false it falls through to Pills,
    /// whatever the stethoscope flag is.
    /// </summary>
    ChartItem.ChartItemSection  GetNextTreetment()
    {
        if (PetVetGameManager.XrayInitState)
        {
            return ChartItem.ChartItemSection.Bandage;
        }
        if(PetVetGameManager.ThermometerInitState)
        {
            return ChartItem.ChartItemSection.Ice;
        }
        return ChartItem.ChartItemSection.Pills;
    }

    /// <summary>
    /// Marks all three treatments healthy for the grooming steps and later.
    /// </summary>
    void SetAllItemsBeforeGrooming()
    {
        UpdateSection(true, ChartItem.ChartItemSection.Bandage);
        UpdateSection(true, ChartItem.ChartItemSection.Ice);
        UpdateSection(true, ChartItem.ChartItemSection.Pills);
    }      


    #endregion

    #region Page Turn
    /// <summary>
    /// Steps after ChartDiagnosis turn to the treatment page. Earlier steps show only the
    /// diagnosis page.
    /// </summary>
    void SetPage()
    {
        if (PetVetGameManager.Instance.currentGameStep.steps > PetVetGameManager.GameSteps.ChartDiagnosis)
        {
            NextPage();
        }
        else
        {
            diagnosisPage.SetActive(true);
            treatmentPage.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the treatment page at once and slides the diagnosis page to local y -1000 over 1.75 s.
    /// The tween runs on the diagnosis page, so oncompletetarget sends the callback to this chart,
    /// where PageTransitionComplete deactivates that page.
    /// </summary>
    public void NextPage()
    {
        isNextPage = true;
        
        treatmentPage.SetActive(true);
        nextPageButton.SetActive(false);
        TreatementPageSetupOnNextPage();
        
        iTween.MoveTo(diagnosisPage, iTween.Hash(
            "islocal", true,
            "y", -1000,
            "time", 1.75f,
            "easeType", "easeInOutQuad",
            "oncompletetarget", gameObject,
            "oncomplete", "PageTransitionComplete"));
    }

    void PageTransitionComplete()
    {
        diagnosisPage.SetActive(false);

    }

    /// <summary>
    /// Pairs each diagnosis flag with its treatment: Xray with Bandage, Thermometer with Ice,
    /// Stethoscope with Pills.
    /// </summary>
    void TreatementPageSetupOnNextPage()
    {
        SetPlayNext(GetNextTreetment());
		UpdateTreetmentSection( PetVetGameManager.XrayInitState == false, ChartItem.ChartItemSection.Bandage );
        UpdateTreetmentSection(PetVetGameManager.ThermometerInitState == false, ChartItem.ChartItemSection.Ice);
        UpdateTreetmentSection(PetVetGameManager.StethescopeInitState == false, ChartItem.ChartItemSection.Pills);
    }
    #endregion


}
