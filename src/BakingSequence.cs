/*
 * Runs the oven step of a baking session. InitiateSequence dims the close-up oven view, asks the
 * tool selector for baking tools and starts listening for the player's choice.
 * UserSelectedToolsHandler turns the chosen oven (Over or SuperOver) into a timer length, a target
 * window for the gauge, and tween durations for the batter and baked goods, then shows the
 * temperature gauge. Update waits for the player to release the gauge needle inside that window,
 * snaps the needle, and starts the bake animations, the glow and the popup countdown. It locks the
 * gauge one frame later, and the popup's countdown ends the phase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BakingSequence : CSMonoBehaviour {

    //BAKING STUFF
    //backgrounds
    public GameObject background;
	public GameObject backgroundAlt, backgroundforeground;
    public GameObject ovenDoor;
    public GameObject ovenGlow;
    public GameObject ovenGlowBig;
	/// <summary>
	/// Set by the tool handler to ovenGlow or ovenGlowBig. GlowAnimation shows it, so it must be
	/// set before Update starts the bake.
	/// </summary>
	public GameObject glowToUse;

	public GameObject temperatureGauges, overNormalArrow, overSuperNormalArrow;

    public Transform actualGauge;

    /// <summary>
    /// Step 0 waits for a valid gauge release, step 1 disables the rotator and step 2 is idle. The
    /// bounds are exclusive Z angles in degrees. While both are zero no angle can pass, so the bake
    /// cannot start until a tool sets them.
    /// </summary>
    public int currentStep,tempGaugeLowerBound, tempGaugeUpperBound;

    /// <summary>
    /// Z angle the needle is snapped to once a release lands inside the window.
    /// </summary>
    private int perfectRotValue;

    //DYNAMIIC BAKE OBJECTS
    public GameObject objectToBake;
    public GameObject initialBakeObjectToHide;
    public GameObject ovenPopUp;
    
    //CUPCAKE
    public List<GameObject> cupcakes;
    public List<GameObject> cupcakeBatters;
    
    //CAKE
    public GameObject cakeBaked;
    public GameObject cakeBatter;
    
    public List<GameObject> bakedGoodsType;
    
    //OVen Door
    public TweenFillSprites smallBakeEffect;
    public TweenFillSprites largeBakeEffect;

    /// <summary>
    /// Seconds for each oven. They also set OvenPopUp.ovenTime, and Update tells the ovens apart by
    /// comparing ovenTime with these values, so the two must stay distinct whole numbers.
    /// </summary>
    private float ovenBaseSlowTimer = 15;
    private float ovenBaseFastTimer = 5;

    public void InitiateSequence(){

	    background = GameObject.Find("backgroundBack");
	    backgroundAlt = GameObject.Find("backgroundBackAlternate");
	    backgroundforeground = GameObject.Find("backgroundforeground");

		// Owners of the equipment pack, or of all pastry chef content, see the upgraded oven art
		// from the start. Everyone else gets the standard oven, and the large bake effect is
		// hidden.
		if(User.Instance.HasIAP("Chef_Equipment_Pack") || User.Instance.HasAllPastryChef())
		{
			backgroundAlt.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("Textures/PastryChef/backgrounds/" + ResolutionManager.CurrentResolutionType().ToString() +"/Kitchen_Background_Close_Oven5000_" + ResolutionManager.CurrentResolutionType().ToString());
			ovenDoor.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("Textures/PastryChef/Supplies and Ingredients/"+ ResolutionManager.CurrentResolutionType().ToString() +"/Oven5000_Door_Closed_" + ResolutionManager.CurrentResolutionType().ToString());
		}
		else {
			backgroundAlt.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("Textures/PastryChef/backgrounds/" + ResolutionManager.CurrentResolutionType().ToString() +"/Kitchen_Background_Close_" + ResolutionManager.CurrentResolutionType().ToString());
			ovenDoor.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("Textures/PastryChef/Supplies and Ingredients/"+ ResolutionManager.CurrentResolutionType().ToString() +"/Oven_Door_Closed_" + ResolutionManager.CurrentResolutionType().ToString());
			largeBakeEffect.gameObject.SetActive(false);

		}

        // Darkens the background and door to about 20% gray while the player picks a tool.
        // UserSelectedToolsHandler tweens both back to white.
        TweenColor.Begin(backgroundAlt, 0.25f, new Color(0.19607843f, 0.19607843f, 0.19607843f));
        TweenColor.Begin(ovenDoor, 0.25f, new Color(0.19607843f, 0.19607843f, 0.19607843f));

		// The "Type" entry tells the tool selector which set of tools to offer.
		Dictionary<string, object> tparms = new Dictionary<string, object>
			
		{
			{ "Type", "baking" }
		};
		NotificationCenter.Instance.PostEvent(NotificationNames.SelectTools, this, tparms);

        //for depth
        TweenAlpha.Begin(backgroundAlt,1,1);
        TweenAlpha.Begin(background, 1, 0);
		if(backgroundforeground!=null)TweenAlpha.Begin(backgroundforeground, 1, 0);

        ovenDoor.SetActive(true);
        TweenAlpha.Begin(ovenDoor, 1, 1);

        // Index 1 holds the cupcake tray and index 0 every other product, so the list needs at
        // least two entries.
        if (GameSessionManager.Instance.currentProduct.Type == "cupcake") {
            bakedGoodsType[1].SetActive(true);
        }
        else {
            bakedGoodsType[0].SetActive(true);
        }

        // The subscription happens here, so the handler only reacts to tool choices made after the
        // sequence starts.
        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.UserSelectedTool, this, UserSelectedToolsHandler);

    }


    /// <summary>
    /// Each branch writes the oven timer, gauge window, glow and tween durations that Update reads
    /// later, so a tool must be chosen before a release counts. Any other tool, or no "tool" key,
    /// leaves these values untouched but still completes tool selection and shows the gauge.
    /// </summary>
    private void UserSelectedToolsHandler(Dictionary<string, object> parms) {
		TweenColor.Begin(backgroundAlt, 0.2f, new Color(1f, 1f, 1f));
		TweenColor.Begin(ovenDoor, 0.2f, new Color(1f, 1f, 1f));

        if (parms.ContainsKey("tool")) {
            if ((PastryTools)parms["tool"] == PastryTools.Over) {
                
				// Choosing the standard oven swaps back to its art even when the upgraded art was
				// shown at the start.
				backgroundAlt.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("Textures/PastryChef/backgrounds/" + ResolutionManager.CurrentResolutionType().ToString() +"/Kitchen_Background_Close_" + ResolutionManager.CurrentResolutionType().ToString());
				ovenDoor.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("Textures/PastryChef/Supplies and Ingredients/"+ ResolutionManager.CurrentResolutionType().ToString() +"/Oven_Door_Closed_" + ResolutionManager.CurrentResolutionType().ToString());

                // 15f.ToString() gives "15", so ovenTime becomes 15 and matches ovenBaseSlowTimer
                // in Update.
                ovenPopUp.GetComponent<OvenPopUp>().ovenTime = int.Parse(ovenBaseSlowTimer.ToString());
                // The glow fades in over 15 - 7.5 = 7.5 s. GlowAnimation keeps it active for twice
                // that, 15 s, which matches the bake time.
                ovenGlow.GetComponent<TweenAlpha>().duration = ovenBaseSlowTimer - 7.5f;
                ovenGlow.GetComponent<TweenAlpha>().to = 0.6f;

                overNormalArrow.SetActive(true);
                // The needle must come to rest strictly between 150 and 180 degrees, and it is
                // then snapped to 156.
                tempGaugeLowerBound = 150;
                tempGaugeUpperBound = 180;
                perfectRotValue = 156;

                glowToUse = ovenGlow;

                // The batter fades over 14 s, so it is gone just before the 15 s timer ends.
                cakeBatter.GetComponent<TweenAlpha>().duration = ovenBaseSlowTimer - 1;

                cakeBaked.GetComponent<TweenAlpha>().duration = ovenBaseSlowTimer - 2;
                cakeBaked.GetComponent<TweenScale>().duration = ovenBaseSlowTimer - 4;
                cakeBaked.GetComponent<TweenScale>().duration = ovenBaseSlowTimer - 5;

                foreach (GameObject tobj in cupcakeBatters) {
                    tobj.GetComponent<TweenAlpha>().duration = ovenBaseSlowTimer - 1;
                    tobj.GetComponent<TweenPosition>().duration = ovenBaseSlowTimer - 1;
                    tobj.GetComponent<TweenScale>().duration = ovenBaseSlowTimer - 1;
                }

                foreach (GameObject tobj in cupcakes) {
                    tobj.GetComponent<TweenAlpha>().duration = ovenBaseSlowTimer - 1;
                    tobj.GetComponent<TweenPosition>().duration = ovenBaseSlowTimer - 1;
                }

                SoundManager.Instance.PlayVO(VONames.SetTimer35Phase);
				largeBakeEffect.gameObject.SetActive(false);

            }
            else if ((PastryTools)parms["tool"] == PastryTools.SuperOver) {
                
				backgroundAlt.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("Textures/PastryChef/backgrounds/" + ResolutionManager.CurrentResolutionType().ToString() +"/Kitchen_Background_Close_Oven5000_" + ResolutionManager.CurrentResolutionType().ToString());
				ovenDoor.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("Textures/PastryChef/Supplies and Ingredients/"+ ResolutionManager.CurrentResolutionType().ToString() +"/Oven5000_Door_Closed_" + ResolutionManager.CurrentResolutionType().ToString());

                ovenPopUp.GetComponent<OvenPopUp>().ovenTime = int.Parse(ovenBaseFastTimer.ToString());
                // 5 - 1.5 gives a 3.5 s fade, so GlowAnimation keeps the big glow up for 7 s.
                ovenGlowBig.GetComponent<TweenAlpha>().duration = ovenBaseFastTimer - 1.5f;                
                ovenGlowBig.GetComponent<TweenAlpha>().to = 0.8f;

                // The window is 260 to 280 degrees. Unity reports localEulerAngles.z in the 0 to
                // 360 range, so the -90 snap is the same orientation as 270.
                tempGaugeLowerBound = 260;
                tempGaugeUpperBound = 280;                
                perfectRotValue = -90;

                overSuperNormalArrow.SetActive(true);
                glowToUse = ovenGlowBig;
				largeBakeEffect.gameObject.SetActive(true);

                // Only the fast oven sets the batter's position tween duration. The slow oven
                // leaves whatever duration is already on that component.
                cakeBatter.GetComponent<TweenPosition>().duration = ovenBaseFastTimer;
                cakeBatter.GetComponent<TweenAlpha>().duration = ovenBaseFastTimer - 1;

                cakeBaked.GetComponent<TweenAlpha>().duration = ovenBaseFastTimer - 1;
                cakeBaked.GetComponent<TweenScale>().duration = ovenBaseFastTimer - 1;
                cakeBaked.GetComponent<TweenScale>().duration = ovenBaseFastTimer - 1;

                foreach (GameObject tobj in cupcakeBatters) {
                    tobj.GetComponent<TweenAlpha>().duration = ovenBaseFastTimer - 1;
                    tobj.GetComponent<TweenPosition>().duration = ovenBaseFastTimer - 1;
                    tobj.GetComponent<TweenScale>().duration = ovenBaseFastTimer - 1;
                }

                foreach (GameObject tobj in cupcakes) {
                    tobj.GetComponent<TweenAlpha>().duration = ovenBaseFastTimer - 1;
                    tobj.GetComponent<TweenPosition>().duration = ovenBaseFastTimer - 1;
                }

                SoundManager.Instance.PlayVO(VONames.SetTimer15Phase);

            }
		}
		// Posted on every call, even when no recognised tool was chosen.
		NotificationCenter.Instance.PostEvent(NotificationNames.SelectToolsCompleted, this, null);
		temperatureGauges.SetActive(true);

    }

    void Update() {
        switch (currentStep) { 
        case 0:
            // Example: with the standard oven, a needle released at 170 degrees passes both
            // checks, while one released at 185 waits for another drag.
            if (actualGauge.localEulerAngles.z < tempGaugeUpperBound) {
                if (actualGauge.localEulerAngles.z > tempGaugeLowerBound) {
                    // Requiring the rotator to be idle means only a release counts, not a needle
                    // sweeping through the window while being dragged.
                    if (!actualGauge.GetComponent<InputRotator>().bDragging) { //like a "first mouse up" 
                        // Advancing the step first makes this block run only once. Case 1 then
                        // disables the rotator on the next frame.
                        currentStep++;

                        actualGauge.GetComponent<InputRotator>().StopFlashRevertColor();
                        actualGauge.localEulerAngles = new Vector3(actualGauge.localEulerAngles.x, actualGauge.localEulerAngles.y, perfectRotValue);

                        overNormalArrow.SetActive(false);
                        overSuperNormalArrow.SetActive(false);
                        // Shrinks the gauge and moves it aside so it stays visible during the
                        // bake.
                        iTween.ScaleTo(temperatureGauges, iTween.Hash("scale", new Vector3(0.6f, 0.6f, 0.6f), "time", 1f, "islocal", true, "easeType", "easeOutBack"));                        
                        iTween.MoveTo(temperatureGauges, iTween.Hash("position", new Vector3(273.2442f, 61.37331f, 0), "time", 1f, "islocal", true, "easeType", "easeOutBack"));

                        // ovenTime is an int compared with the float timers, and 15 == 15f holds.
                        // If ovenTime matches neither timer, the needle gets no bake sweep and no
                        // bake effect starts, but the popup, sound and food tweens still run.
                        if (ovenPopUp.GetComponent<OvenPopUp>().ovenTime == ovenBaseSlowTimer) {                            
                            smallBakeEffect.Begin(ovenBaseSlowTimer);
                            // The needle is reset to 165 degrees and swept by iTween.RotateBy,
                            // which reads its amount as a fraction of a full turn. 0.542 × 360 ≈
                            // 195 degrees over the 15 s bake, so the needle tracks the timer.
                            actualGauge.transform.rotation = Quaternion.Euler(actualGauge.transform.rotation.eulerAngles.x, actualGauge.transform.rotation.eulerAngles.y, 165);
                            iTween.RotateBy(actualGauge.gameObject, iTween.Hash("amount", new Vector3(0, 0, 0.542f), "time",
                                float.Parse(ovenPopUp.GetComponent<OvenPopUp>().ovenTime.ToString()), "islocal", true, "easeType", "linear"));
                        }
                        else if (ovenPopUp.GetComponent<OvenPopUp>().ovenTime == ovenBaseFastTimer) {                            
                        	largeBakeEffect.gameObject.SetActive(true);
                        	largeBakeEffect.Begin(ovenBaseFastTimer);
                            // Fast oven: the needle starts at 270 degrees and turns 0.253 × 360 ≈
                            // 91 degrees over 5 s.
                            actualGauge.transform.rotation = Quaternion.Euler(actualGauge.transform.rotation.eulerAngles.x, actualGauge.transform.rotation.eulerAngles.y, 270);
                            iTween.RotateBy(actualGauge.gameObject, iTween.Hash("amount", new Vector3(0, 0, 0.253f), "time",
                                float.Parse(ovenPopUp.GetComponent<OvenPopUp>().ovenTime.ToString()), "islocal", true, "easeType", "linear"));
                        }

                        // Activating the popup lets its Start run, which shows it and begins the
                        // countdown that ends the phase.
                        ovenPopUp.gameObject.SetActive(true);

                        // Looping tick sound. OvenPopUp stops all audio when its countdown
                        // finishes.
                        SoundManager.Instance.PlayFX(SFXNames.TimerTickLoop , true);




                        // The tool handler only set these tweens' durations. Enabling them here
                        // makes the batter and baked goods change in step with the timer.
                        if (GameSessionManager.Instance.currentProduct.Type == "cupcake") {
                            foreach (GameObject tobj in cupcakes) {
                                tobj.GetComponent<TweenAlpha>().enabled = true;
                                tobj.GetComponent<TweenPosition>().enabled = true;
                            }

                            foreach (GameObject tobj in cupcakeBatters) {
                                tobj.GetComponent<TweenAlpha>().enabled = true;
                                tobj.GetComponent<TweenPosition>().enabled = true;
                            }

                            StartCoroutine(GlowAnimation());                            
                        }
                        else {
                            cakeBaked.GetComponent<TweenAlpha>().enabled = true;
                            cakeBaked.GetComponent<TweenPosition>().enabled = true;
                            cakeBaked.GetComponent<TweenScale>().enabled = true;
                        
                            cakeBatter.GetComponent<TweenPosition>().enabled = true;
                            cakeBatter.GetComponent<TweenAlpha>().enabled = true;

                            StartCoroutine(GlowAnimation());                            
                        }
                    }
                }
            }
            break;
        case 1:            
            currentStep++;
            InputRotator rotator = temperatureGauges.GetComponentInChildren<InputRotator>();
            // Locks the gauge so the needle cannot be dragged during the bake. The null check is
            // there because the rotator is looked up among the gauge's children.
            if (rotator != null) rotator.enabled = false;
            
            break;
        // Final state, in which Update does nothing further.
        case 2:
            break;
        }


    }

    
    /// <summary>
    /// Keeps the chosen glow active for twice its alpha tween duration (15 s for the slow oven, 7 s
    /// for the fast one), then hides it.
    /// </summary>
    IEnumerator GlowAnimation() {
        glowToUse.SetActive(true);
		yield return new WaitForSeconds(glowToUse.GetComponent<TweenAlpha>().duration * 2);
        glowToUse.SetActive(false);
    }    
        
}
