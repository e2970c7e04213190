/*
 * Tracks the wet ingredients in the mixing bowl. Each added ingredient is recorded with the
 * session and the fill widget grows; once the session reports the ingredients complete, the bowl
 * asks for mixing tools and shows the mixer. Tool choices switch between the whisk and mixer art.
 * After mixing, the bowl rolls off and ends the phase; after a gyro pour, it rolls off and moves
 * the session to flavor selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class BakingWetMixBowl : CSMonoBehaviour {
    public GameControllerV2 gameController;

    //PROD
    public GameObject wetFillobj, wetFillMixCoverobj;
    public GameObject wetMixerObject;

    //COUNTS
    public int butterCount, eggCount, milkCount;

    //GYRO
    public bool watchGyroPourDone;
    public GyroTilt pourGyro;

    /// <summary>
    /// Fill height in widget units. Start sets it to 36, and each addition adds 20 up to a cap of
    /// 112.
    /// </summary>
    private int fillMaxSize = 112;
    private int fillEmptySize = 36;

    //DISPAY TOOLS
    public GameObject userSelectItemWhisk, userSelectItemMixer;
    private bool mixingDoneEffect;
    public bool skipMixing;

    // Use this for initialization
    void Start() {
        wetFillobj.GetComponent<UIWidget>().height = fillEmptySize;
        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.UserSelectedTool, this, UserSelectedToolsHandler);
    }

    private void UserSelectedToolsHandler(Dictionary<string, object> parms) {

        if (parms.ContainsKey("tool")) {

            if ((PastryTools)parms["tool"] == PastryTools.Whisk) { //wisk
                userSelectItemWhisk.SetActive(true);
                userSelectItemMixer.SetActive(false);
            }
            else if ((PastryTools)parms["tool"] == PastryTools.ElectricMixer) {
                userSelectItemWhisk.SetActive(false);
                userSelectItemMixer.SetActive(true);                
            }
        }
	    NotificationCenter.Instance.PostEvent(NotificationNames.SelectToolsCompleted, this, null);        
    }

    // Update is called once per frame
    void Update() {
        // Watches for the pour gyro switching itself off. The flag is cleared first so the
        // roll-off starts only once.
        if (watchGyroPourDone && !pourGyro.enabled) {
            watchGyroPourDone = false;
            SetOffScrenItems();
        }
    }

    public void DonePouringMilk() {
        // Adds every wet-list entry whose name contains "milk" (a case-sensitive match). A list
        // with no such entry adds nothing, and the fill does not grow.
        foreach (string s in GameSessionManager.Instance.currentProduct.BaseItemsWetList) {
            if (s.Contains("milk")) {
                AddToBowlAndCheck(s);
            }
        }
    }

    public void DoneAddingVanilla() {
        foreach (string s in GameSessionManager.Instance.currentProduct.BaseItemsWetList) {
            if (s.Contains("vanilla")) {
                AddToBowlAndCheck(s);
            }
        }
    }

    public void DoneMixing() {
        wetMixerObject.SetActive(false);
        SetAsideItems();
        Debug.Log("Done Mixing");
    }

    //DONE MIXING
    private void SetAsideItems() {

        Vector3 origPos = transform.localPosition;

        //make bowl roll off screen
        iTween.MoveTo(transform.gameObject, iTween.Hash("position", new Vector3(origPos.x + 1050f,
            origPos.y, origPos.z), "time", 1.25f, "delay", 0.55f, "islocal", true, "easeType", "easeInOutBack", "oncompletetarget", gameObject, "oncomplete", "CompletePhase"));

    }

    //DONE POURING
    private void SetOffScrenItems() {

        Vector3 origPos = transform.localPosition;
        // Levels the bowl from its pour tilt before sliding it out to x = 1600. CompletePour then
        // moves the session to flavor selection.
        iTween.RotateTo(transform.gameObject, new Vector3(0, 0, 0), 0.55f);
        SoundManager.Instance.PlayFX(SFXNames.SlideSoft , false);
        iTween.MoveTo(transform.gameObject, iTween.Hash("position", new Vector3(1600, origPos.y, origPos.z), "time" , 1.25f,
            "delay", 0.15f, "islocal", true, "easeType", "easeInOutBack", "oncompletetarget", gameObject, "oncomplete", "CompletePour"));

    }

    public void CompletePour() {
        Debug.Log("Complete Pour");
        GameSessionManager.Instance.GameStateFlavorSelectFlavor();
    }

    public void CompletePhase() {
        Debug.Log("CompletePhase");
        GameSessionManager.Instance.EndPhase();
    }

    public void CompletedRequiredMixCycles() {
        Debug.Log("Completed Needed Mix Cycle");
        // The encouragement plays once per bowl, however often the required cycles are reported.
        if (!mixingDoneEffect) {
            SoundManager.Instance.PlayRandomEncouragement(true);
            mixingDoneEffect = true;
        }
    }

    public void OneMixCycle() {
        Debug.Log("One Mix Cycle");
        if (wetFillMixCoverobj != null) {
            RotateObject temp = wetFillMixCoverobj.GetComponent<RotateObject>();

            // Each cycle speeds up the mix cover's spin by 0.5, and stops adding once the speed
            // reaches 5 or more.
            if (temp != null && temp.speedOfRotation < 5) {
                temp.speedOfRotation += 0.5f;
            }
        }
    }

    //for use with SetAsideProxy
    private void OnDrop(GameObject go) {
        BakingScooper sAP = go.GetComponent<BakingScooper>();

        if (sAP != null) {
        }
    }

    public bool AddToBowlAndCheck(string ingrediant) {
        bool wasSuccessful = false;
        // The fill grows and completion is checked whatever AddIngredient returns. Only the return
        // value reports success.
        wasSuccessful = GameSessionManager.Instance.AddIngredient(ingrediant.ToLower());

        AddingWetToBowl();

        // skipMixing lets a flow record ingredients without entering mixing mode.
        if (GameSessionManager.Instance.IngredientCompleted() && !skipMixing) {
            StartMixingMode();
        }

        return wasSuccessful;
    }

    private void StartMixingMode() {

        SoundManager.Instance.PlayVO(VONames.MixWetDryPhase);
        // Adds a prompt to use the electric mixer for players without the equipment pack.
        if (!User.Instance.HasIAP("Chef_Equipment_Pack")) {
	        SoundManager.Instance.PlayVO(VONames.UseTheElectricMixer);
		}

        wetMixerObject.SetActive(true);
        // Both tool visuals stay hidden until the player picks one, which UserSelectedToolsHandler
        // then shows.
        userSelectItemWhisk.SetActive(false);
        userSelectItemMixer.SetActive(false);

		Dictionary<string, object> tparms = new Dictionary<string, object>
			
		{
			{ "Type", "mixing" }
		};

		NotificationCenter.Instance.PostEvent(NotificationNames.SelectTools, this, tparms);

    }

    private void AddingWetToBowl() {
        // Example: from 36 the heights go 56, 76, 96, then 116 is capped to 112 and the mix cover
        // appears. At 112, further additions do nothing.
        if (fillMaxSize > wetFillobj.GetComponent<UIWidget>().height) {
            int newheight = wetFillobj.GetComponent<UIWidget>().height + 20;
            if (newheight > fillMaxSize) {
                newheight = fillMaxSize;
                wetFillMixCoverobj.SetActive(true);
            }


            // Animates the height after a 0.25 s delay. iTween calls changeFillScale on each
            // update with a float, which is truncated to an int.
            iTween.ValueTo(gameObject, iTween.Hash("from", (float)wetFillobj.GetComponent<UIWidget>().height, 
                "to", (float)newheight, "time", 0.65f, "delay", 0.25f, "islocal", true, "easeType", 
                "easeOutBack", "onupdate", "changeFillScale"));
        }
    }

    void changeFillScale(float newValue) {
        wetFillobj.GetComponent<UIWidget>().height = (int)newValue;
    }

    /// <summary>
    /// Runs both exits, the pour roll-off and the mix roll-off, to skip the rest of the phase.
    /// </summary>
    public void CompleteAndSkip() {
        SetOffScrenItems();
        SetAsideItems();
    }
}
