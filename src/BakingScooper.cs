using UnityEngine;
using System.Collections;

/// <summary>
/// Drag item for a scoop, jar or shaker that empties into the dry bowl and then returns or leaves
/// the screen.
/// </summary>
public class BakingScooper : UIDragDropItem
{
    // SCOOPER.cs


    // Name of the thing we are scooping
    public string ScoopeFor;

    // object to fADE out
    public GameObject scoopeFiller;

    // disp[encer effect for salt and jar objects
    public GameObject dispencerEffect;
    /// <summary>
    /// Picks the side AnimateObjectOffScreen leaves by: true moves 1050 left, false 1050 right.
    /// </summary>
    public bool EnterExitLeft;

    // put the scooper back in this location when done

    private Vector3 startPos;

    // the target we hit and started on
    private GameObject tempHolder;

    /// <summary>
    /// Set on a successful drop and cleared in ResetToStart; the pour steps use it between those
    /// two points.
    /// </summary>
    public BakingDryMixBowl bdmb;

    // check to see if we are not needed anymore
    private bool isNotNeeded;

    // Flour Pouring prefab
    public GameObject FlourPouringPrefab;
    public GameObject particlePivot;

    public GameObject targetPivot;
	/// <summary>
	/// isPouring and isDragging block a new drag until CheckAndComplete clears both.
	/// </summary>
	private bool isPouring;
    private bool isDragging;

    protected override void Start()
    {

        // Taken before base.Start so the return spot is the placed position.
        startPos = gameObject.transform.localPosition;

        base.Start();

        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.DisableGameInput, this, DisableInGameInputHandler);
    }

    private void DisableInGameInputHandler(System.Collections.Generic.Dictionary<string, object> parms)
    {
        
    }



    public override void OnDragDropStart()
    {
		// Prevent from Dragging
		if (!isPouring && !isDragging)
		{
		    // The flag is set before the base start so a second press during this drag is ignored.
		    isDragging = true;
        base.OnDragDropStart();
		}
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        // A null surface sends the item home.
        if (surface != null)	// CAN BE NULL IF ITS AN INGREDIENT SUBSTITUTION
        {	
			// Items without a filler pour on any bowl drop; items with one pour only after they
			// have picked up contents.
			if (scoopeFiller == null) // fillter
			{
				bdmb = surface.GetComponent<BakingDryMixBowl>();
				if (bdmb != null)
				{
					// give it some juice to walk past scene boundry
					gameObject.transform.parent = surface.transform.parent;

					StartEmptyScopeSeq(surface);
					return;
				}
				else
				{
					// When the hit surface is not the bowl, a drop within 5 world units of the
					// scene's bowl still counts.
					GameObject passedTarget = GameObject.Find("DrySetup").GetComponent<SetupReferenceObjects>().mixingBowl;

					if (passedTarget != null)
					{

                        if (Vector2.Distance(new Vector2(passedTarget.transform.position.x, passedTarget.transform.position.y), new Vector2(gameObject.transform.position.x, gameObject.transform.position.y)) < 5f)
                        {
                            // try to see if its a dry bowl again
                            bdmb = passedTarget.GetComponent<BakingDryMixBowl>();
                            if (bdmb != null)
                            {
                                // give it some juice to walk past scene boundry
                                gameObject.transform.parent = passedTarget.transform.parent;

                                StartEmptyScopeSeq(passedTarget);
                                return;
                            }
                        }
					}

					// Any other drop sends the item home.
					ResetToStart();
				}
			}
			else if (scoopeFiller.activeSelf) // dispenser
			{
				bdmb = surface.GetComponent<BakingDryMixBowl>();
				if (bdmb != null)
				{
					// give it some juice to walk past scene boundry
					gameObject.transform.parent = surface.transform.parent;
					
					StartEmptyScopeSeq(surface);
					return;
				}
				else
				{
					// just in case its hitting the mixer bowload instead of the visible bowl, check the  
					GameObject passedTarget = GameObject.Find("DrySetup").GetComponent<SetupReferenceObjects>().mixingBowl;
					
					if (passedTarget != null)
					{
						
                        if (Vector2.Distance(new Vector2(passedTarget.transform.position.x, passedTarget.transform.position.y), new Vector2(gameObject.transform.position.x, gameObject.transform.position.y)) < 5f)
                        {
                            // try to see if its a dry bowl again
                            bdmb = passedTarget.GetComponent<BakingDryMixBowl>();
                            if (bdmb != null)
                            {
                                // give it some juice to walk past scene boundry
                                gameObject.transform.parent = passedTarget.transform.parent;

                                StartEmptyScopeSeq(passedTarget);
                                return;
                            }
                        }
					}

					ResetToStart();
				}
			}
			else	// fluid 
			{
				// A filler that is empty returns without pouring.
				ResetToStart();	// give it the scoopetoEmpty 
			}
        }
		else
		{
			ResetToStart();	// dispenser
		}

        // Reached only on the ResetToStart paths; successful pours return early and call the base
        // later in StepOneEmptyScopeSeq.
        base.OnDragDropRelease(surface);
    }

    // Scooper Drop
    // Scoop has been told to empty
    private void StartEmptyScopeSeq(GameObject target)
    {

		// Blocks new drags and disables the collider for the whole pour until CheckAndComplete.
		isPouring = true;

		GetComponent<Collider>().enabled = false;

		tempHolder = target;

		// field handling
		// check to make sure we are not trying to scoop from a crappy low end mĺocation
		// lets estimate and try to fake this effect.

		// pick some random numbers
		float randomXOffset = Random.Range(-10f,40f);
		float randomHeightSafetyOfEstimatedLocationGuess = Random.Range(150f,200f);

		// see if its a scooper
		Vector3 destinationTarget;

		// Code of location consistency
		// distanceCheck is in place of hardlooking for each kind of filler

		// Used to determind we were not trying to getting a wrongly estimated location
		// widget 86 is equal to the salt dispencer and possibly flour

		float distCheck = Vector2.Distance(new Vector2(0f,target.transform.localPosition.y), new Vector2 (0f,gameObject.transform.localPosition.y));

		// When the item is within 100 in height of the bowl it is lifted 150 to 200 above it;
		// otherwise it keeps its own height.
		if (distCheck < 100f) // when i measured the height, it has to be at least 180f to clear the dispencers button
		{
			// start scoope / empty sequence
			destinationTarget =  new Vector3 (target.transform.localPosition.x + randomXOffset, 
			 target.transform.localPosition.y + randomHeightSafetyOfEstimatedLocationGuess  , 
			 target.transform.localPosition.z);
		}
		else
		{
			// start scoope / empty sequence
			destinationTarget =  new Vector3 (target.transform.localPosition.x + randomXOffset, 
			 gameObject.transform.localPosition.y   , 
			 target.transform.localPosition.z);
		}

        

		// A set targetPivot overrides the estimate and moves in world space with only plus or
		// minus 0.1 of jitter.
		if (targetPivot) // overrides
		{
            randomXOffset = Random.Range(-0.1f, 0.1f);
			iTween.MoveTo(gameObject, iTween.Hash(
				"position",new Vector3(targetPivot.transform.position.x + randomXOffset,targetPivot.transform.position.y,targetPivot.transform.position.z),
				"time", 0.75f,
				"islocal", false,
				"easeType","easeOutBack"
				));
		}
		else
		{

			iTween.MoveTo(gameObject, iTween.Hash(
				"position",destinationTarget,
				"time", 0.75f,
				"islocal", true,
				"easeType","easeOutBack"
				));

		}

		// this is a logic section.
		// if we have the fluid, then flip it straight left
        if (scoopeFiller != null)
        {
            // Filled scoops tilt to 56 degrees and dispensers to 146; both reach step one after
            // 1.25 s.
            iTween.RotateTo(gameObject, iTween.Hash(
				"rotation", new Vector3(0f, 0f, 56f),
                "time", 1.25f,
                "islocal", true,
                "easeType", "easeInOutBack",
                "oncompletetarget", gameObject,
                "oncomplete", "StepOneEmptyScopeSeq"
        ));
        }
        else
        {
            iTween.RotateTo(gameObject, iTween.Hash(
                "rotation", new Vector3(0f, 0f,146f),
                "time", 1.25f,
                "islocal", true,
                "easeType","easeInOutBack",
                "oncompletetarget", gameObject,
                "oncomplete", "StepOneEmptyScopeSeq"
        ));
        }

		if (scoopeFiller)
		{
			StartCoroutine (fadeOutContent ());
		}

    }

	IEnumerator fadeOutContent() 
	{
		float fadeSpeed = 3f;
		UIBasicSprite myTexture = scoopeFiller.GetComponent<UIBasicSprite> ();

		// The wait matches the 1.25 s tilt so the contents fade after the tip, at about 3 per
		// second toward zero, snapping to 0 at 0.1.
		yield return new WaitForSeconds(1.25f);

		while (myTexture.alpha > 0)
		{
			myTexture.alpha = Mathf.Lerp(myTexture.alpha,0,Time.deltaTime * fadeSpeed);
			
			if (myTexture.alpha <= 0.1f)
			{
				myTexture.alpha = 0;
				break;
			} 
			else 
			{
				yield return null;
			}
		}
	}

    private IEnumerator delayCollider(float time)
    {
        GetComponent<Collider>().enabled = false;
        yield return new WaitForSeconds(time);
        GetComponent<Collider>().enabled = true;
    }
    
    #region Sequences
    private void StepOneEmptyScopeSeq()
    {
        // if all goes well, then finish
        if (bdmb != null)
        {
            // cant use ondrop because its an extension and we are calling it directly
            base.OnDragDropRelease(bdmb.gameObject);
        }

        if (scoopeFiller != null) // flourAndSugarSetup
        {
            float time = 1.25f;

            if (FlourPouringPrefab)
            {
                // The pour effect is added two levels up, so it stays when the scoop moves away.
                GameObject go = NGUITools.AddChild(transform.parent.parent.gameObject, FlourPouringPrefab);
                go.transform.position = particlePivot.transform.position;
                go.transform.eulerAngles = FlourPouringPrefab.transform.eulerAngles;
            }

            GetComponent<Collider>().enabled = false;

            // A move to its own position acts only as a 1.25 s timer that calls
            // StepTwoEmptyScopeSeq.
            iTween.MoveTo(scoopeFiller, iTween.Hash(
                "position", scoopeFiller.transform.position,
                "time", time,
                "islocal", false,
                "easeType", "easeOutBack",
                "oncompletetarget",gameObject,
                "oncomplete","StepTwoEmptyScopeSeq"
            ));

            Singleton<SoundManager>.Instance.PlayDelayedFX(SFXNames.RollingDough1, 0.1f);

            // The delay equals that timer, so the scoop levels and heads home as the contents are
            // added.
            iTween.RotateTo(gameObject, iTween.Hash(
                "rotation", new Vector3(0f,0f, 0f),
                "time", 0.35f,
                "delay", time,
                "islocal", true,
                "easeType", "easeInOutBack",
                "oncompletetarget", gameObject,
                "oncomplete", "ResetToStart"
            ));
        }
        else // dispensers
        {
            if (dispencerEffect != null)
            {
                dispencerEffect.SetActive(true);

                // Salt gets two crack sounds 0.2 s apart.
                if (ScoopeFor.Contains("Salt"))
                {
                    Singleton<SoundManager>.Instance.PlayFX(SFXNames.EggCrack4);
                    Singleton<SoundManager>.Instance.PlayDelayedFX(SFXNames.EggCrack4, 0.2f);
                }

                Animator myAnim = dispencerEffect.GetComponent<Animator>();
                if (myAnim)
                {
                    dispencerEffect.GetComponent<Animator>().SetTrigger("eggCrack");
                }
            }

            // punch Stretch
            iTween.PunchPosition(gameObject, iTween.Hash(
                "amount", new Vector3(0, 0.2f, 0),
                "time", 0.85f,
                "islocal", true,
                "easeType", "easeOutBack",
                "oncompletetarget", gameObject,
                "oncomplete", "StepTwoShakeDispencerCompleteSeq"
            ));

            iTween.RotateTo(gameObject, iTween.Hash(
                "rotation", new Vector3(0f, 0f, 0f),
                "time", 0.35f,
                "delay", 0.85f,
                "islocal", true,
                "easeType", "easeInOutBack",
                "oncompletetarget", gameObject,
                "oncomplete", "ResetToStart"
            ));
        }
    }     

	private void StepTwoEmptyScopeSeq()
	{	
		if (bdmb != null)
		{
            // A true result means this ingredient is done; CheckAndComplete then sends the item
            // off screen.
            isNotNeeded = bdmb.AddToBowlAndCheck(ScoopeFor);
		}
		else 
		{
			Debug.LogError ("Scoop sees a NULL for the Bowl!???");
		}
        // The filler is reset to full alpha and put back under the scoop so the next scoop shows
        // it again.
        scoopeFiller.SetActive(false);

        scoopeFiller.GetComponent<UIBasicSprite>().alpha = 1.0f;
        scoopeFiller.gameObject.transform.parent = gameObject.transform;
        scoopeFiller.transform.localPosition = new Vector3(0, 0, 0);
        scoopeFiller.transform.localRotation = Quaternion.identity;

    }

	private void StepTwoShakeDispencerCompleteSeq()
	{	
		if (bdmb != null)
		{
            isNotNeeded = bdmb.AddToBowlAndCheck(ScoopeFor);
        }
		else 
		{
			Debug.LogError ("Scoop see a NULL for the Bowl!???");
		}
	}
    #endregion

    #region Helpers // cleaning up
    private void AnimateObjectOffScreen()
    {
		// fill or filler switch
		Vector3 tempPos;
	
		GameObject puppeteerObj;

		if (scoopeFiller != null)
		{
			// Scoops move their parent holder; dispensers move themselves.
			tempPos = gameObject.transform.parent.gameObject.transform.localPosition;
			puppeteerObj = gameObject.transform.parent.gameObject;
		}
		else
		{
			tempPos = gameObject.transform.localPosition;
			puppeteerObj = gameObject;
		}
	
        float horizontialTransition;
        if (EnterExitLeft)
        {
            horizontialTransition = -1050;
        }
        else
        {
            horizontialTransition = 1050;
        }

        // move off screen in a nice smooth curve
        iTween.MoveTo(puppeteerObj, iTween.Hash(
            "position", new Vector3(tempPos.x + horizontialTransition, tempPos.y, tempPos.z),
            "time", 1.65f,
            "islocal", true,
            "easeType", "easeInOutBack",
            "oncompletetarget", gameObject,
            "oncomplete", "DestroyThisObject"
        ));
    }

    public void DestroyThisObject()
    {
        // kludge for backup section

        if (transform.parent.gameObject.name != "DrySetup" && transform.parent.gameObject.name != "WetSetup")
        {
            Destroy(transform.parent.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void ResetToStart()
    {
        Debug.Log("ResetToStart");

        if (bdmb != null)
        {
            bdmb = null;
        }

        // got to turn this of so it doesnt hang out
        if (dispencerEffect != null)
        {
            dispencerEffect.SetActive(false);
        }
        
        // slow it down and reset to start
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", startPos,
            "time", 0.75f,
            "islocal", true,
            "easeType", "easeOutBack",
            "oncompletetarget", gameObject,
            "oncomplete", "CheckAndComplete"
        ));
    }

    IEnumerator ResetCollider()
	{
		yield return new WaitForSeconds(0.75f);
		 GetComponent<BoxCollider>().enabled = true;
	}

    private void CheckAndComplete()
    {
        Debug.Log("Check Complete");
        // When done the collider stays off so the leaving item takes no input.
        if (isNotNeeded)
        {
			GetComponent<Collider> ().enabled = false;

            Singleton<SoundManager>.Instance.PlayFX(SFXNames.SlideSoft);

			AnimateObjectOffScreen ();
        }
        else
        {
            isPouring = false;
            isDragging = false;
			GetComponent<Collider>().enabled = true;
        }
    }
    #endregion

    private void OnTriggerEnter(Collider other)
    {
        if (scoopeFiller != null)
        {
            // Only a trigger whose name holds ScoopeFor fills an empty scoop.
            if (other.gameObject.transform.name.Contains(ScoopeFor) && !scoopeFiller.activeSelf)
            {
                // make hole visible
                scoopeFiller.SetActive(true);
            }
        }
    }


    #region for testing phase only
    public void CompleteAndSkip()
    {
        // changed to only repeat if not ok
        isNotNeeded = bdmb.AddToBowlAndCheck(ScoopeFor);

        // A second add runs when the first does not finish the ingredient.
        if (!isNotNeeded)
        {
            bdmb.AddToBowlAndCheck(ScoopeFor);
        }

        CheckAndComplete();
    }
    #endregion

}
