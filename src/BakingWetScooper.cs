/*
 * A drag-and-drop ingredient tool for the wet-mix step. When dropped on the mixing bowl, or within
 * 10 units of it, it moves beside the bowl and plays a pour sequence; any other drop tweens it
 * back to where it started. Items whose ScoopeFor contains "milk" turn on a gyro tilt, and Update
 * waits for the gyro to switch itself off before the item slides away and tells the bowl the milk
 * is done. Items containing "vanilla" tip over the bowl through a chain of iTween oncomplete
 * callbacks: StepOneEmptyScopeSeq, then a step-two method, then ResetToStart. The bowl reference
 * bdmb is set on drop and cleared in ResetToStart; isNotNeeded decides in CheckAndComplete whether
 * the returned item leaves the screen.
 */
using UnityEngine;


public class BakingWetScooper : UIDragDropItem
{
	public string ScoopeFor;
	public GameObject scoopeFiller;
	public GameObject dispencerEffect;
	public bool EnterExitLeft;

    /// <summary>
    /// Local position captured in Start; ResetToStart tweens back to it.
    /// </summary>
    Vector3 startPos;
    /// <summary>
    /// Bowl object the current pour aims at; StepOneEmptyScopeSeq places the filler relative to its
    /// local position.
    /// </summary>
    GameObject tempHolder;

    public BakingWetMixBowl bdmb;
    /// <summary>
    /// Becomes true once the bowl reports this ingredient is no longer needed; CheckAndComplete
    /// then sends the item off screen instead of leaving it for reuse.
    /// </summary>
    bool isNotNeeded;

    public GyroTilt milkGyro;
    /// <summary>
    /// Armed by StartEmptyMilkSeq and cleared on the first frame the gyro is found disabled, so
    /// EndEmptyMilkSeq runs only once per pour.
    /// </summary>
    bool watchGyroDone;

    protected override void Start()
    {
        startPos = gameObject.transform.localPosition;
        base.Start();
    }

    void Update()
    {
        if (watchGyroDone && milkGyro.enabled == false)
        {
            watchGyroDone = false;
            EndEmptyMilkSeq();
        }
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        if (surface!=null)
        {
            
            // The surface under the pointer is tried first as the bowl.
            bdmb = surface.GetComponent<BakingWetMixBowl>();
            if (bdmb!=null)
            {
                // Reparenting next to the bowl makes the bowl's local coordinates valid targets
                // for the tweens that follow.
                this.gameObject.transform.parent = surface.transform.parent;
                if(ScoopeFor.Contains("milk"))
                {
                    milkGyro.enabled = true;
                    StartEmptyMilkSeq(surface);
                }
                else if (ScoopeFor.Contains("vanilla"))
                {
                    StartEmptyScopeSeq(surface);
                }
                // Returning here skips the base release; each pour sequence calls
                // base.OnDragDropRelease with the bowl itself later.
                return;
            }
            else
            {
                // Fallback when the surface is not the bowl: the bowl from WetSetup counts if its
                // world x,y is under 10 units from this item, with z ignored. For example, bowl at
                // (0,0) and item at (6,8) gives a distance of exactly 10, which is not under 10,
                // so the item resets.
                GameObject tS = GameObject.Find("WetSetup");
                GameObject mB = tS.GetComponent<SetupReferenceObjects>().mixingBowl;
                if (mB != null)
                {
                    if (Vector2.Distance(new Vector2(mB.transform.position.x, mB.transform.position.y), new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y)) < 10)
                    {
                        bdmb = mB.GetComponent<BakingWetMixBowl>();
                        if (bdmb != null)
                        {
                            this.gameObject.transform.parent = mB.transform.parent;
                            if (ScoopeFor.Contains("milk"))
                            {
                                milkGyro.enabled = true;
                                StartEmptyMilkSeq(mB);
                            }
                            else if (ScoopeFor.Contains("vanilla"))
                            {
                                StartEmptyScopeSeq(mB);
                            }
                            return;
                        }
                        else
                        {
                            ResetToStart();
                        }
                    }
                    else
                    {
                        ResetToStart();
                    }
                }
                else
                {
                    ResetToStart();
                }
            }
        }
        else
        {
            ResetToStart();
        }
        // Reached only by failed drops, after ResetToStart has started the return tween.
        base.OnDragDropRelease(surface);
    }

    /// <summary>
    /// Places the carton 175 right of and 200 above the bowl's local position, e.g. bowl at
    /// (100,50) gives (275,250), then arms the Update watch. Destroying the collider stops the item
    /// being dragged again.
    /// </summary>
    void StartEmptyMilkSeq(GameObject target)
    {
        
        tempHolder = target;
        float xr = 175f;
        float yr = 200f;
        Vector3 nPos;

        nPos = new Vector3(target.transform.localPosition.x + xr, target.transform.localPosition.y + yr, target.transform.localPosition.z);
        

        iTween.MoveTo(this.gameObject, iTween.Hash("position", nPos, "time", 0.75f, "islocal", true, "easeType", "easeOutBack"));
        milkGyro.percentageToReach = 200;
        watchGyroDone = true;

        Destroy(gameObject.GetComponent<Collider>());
        if (bdmb != null)
        {
            // Completes the base drag handling against the bowl, since OnDragDropRelease returned
            // early.
            base.OnDragDropRelease(bdmb.gameObject);
        }
    }

    /// <summary>
    /// Slides the item 800 units right of where it is now and tells the bowl the milk pour is
    /// finished.
    /// </summary>
    void EndEmptyMilkSeq()
    {
        float xr = 175f;
        float yr = 200f;
        Vector3 nPos;

        nPos = new Vector3(this.gameObject.transform.localPosition.x + 800, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);

        Singleton<SoundManager>.Instance.PlayFX(SFXNames.SlideFast, false);
        iTween.MoveTo(this.gameObject, iTween.Hash("position", nPos, "time", 0.75f, "islocal", true, "easeType", "easeOutBack"));
        bdmb.DonePouringMilk();
    }

    /// <summary>
    /// Aims at a random point 230 to 240 above the bowl and up to 10 either side, then tips the
    /// item 56 degrees if it carries a filler or 175 degrees if not. StepOneEmptyScopeSeq runs once
    /// the 1.25 s rotation ends.
    /// </summary>
    void StartEmptyScopeSeq(GameObject target)
    {
        tempHolder = target;
        float xr = Random.Range(-10f, 10f);
        float yr = Random.Range(230f, 240f);
        Vector3 nPos;

        nPos = new Vector3(target.transform.localPosition.x+xr, target.transform.localPosition.y+yr, target.transform.localPosition.z);

        Destroy(gameObject.GetComponent<Collider>());
        iTween.MoveTo(this.gameObject, iTween.Hash("position", nPos, "time", 0.75f, "islocal", true, "easeType", "easeOutBack"));

        if (scoopeFiller != null)
        {
            iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 56f), "time", 1.25f, "islocal", true, "easeType", "easeInOutBack", "oncompletetarget", this.gameObject, "oncomplete", "StepOneEmptyScopeSeq"));
        }
        else
        {
            iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 175f), "time", 1.25f, "islocal", true, "easeType", "easeInOutBack", "oncompletetarget", this.gameObject, "oncomplete", "StepOneEmptyScopeSeq"));
        }
    }
    

    /// <summary>
    /// Filler branch: the filler moves to the bowl plus (50,50) over 0.65 s, which triggers
    /// StepTwoEmptyScopeSeq. At the same time, the item rights itself after a 0.65 s delay and then
    /// calls ResetToStart.
    /// </summary>
    void StepOneEmptyScopeSeq()
    {
        if(bdmb!=null)
        {
            base.OnDragDropRelease(bdmb.gameObject);
        }

        if (scoopeFiller!=null)
        {
            iTween.MoveTo(scoopeFiller, iTween.Hash("position", new Vector3(tempHolder.transform.localPosition.x + 50, tempHolder.transform.localPosition.y + 50, tempHolder.transform.localPosition.z), "time", 0.65f, "islocal", true, "easeType", "easeOutBack", "oncompletetarget", this.gameObject, "oncomplete", "StepTwoEmptyScopeSeq"));
            iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", 0.35f, "delay", 0.65f, "islocal", true, "easeType", "easeInOutBack", "oncompletetarget", this.gameObject, "oncomplete", "ResetToStart"));
        }
        else
        {
            //for other fillers
            if (dispencerEffect != null)
            {
                dispencerEffect.SetActive(true);
                Animator anim = dispencerEffect.GetComponent<Animator>();
                Singleton<SoundManager>.Instance.PlayFX(SFXNames.Whisk2, false);
                Singleton<SoundManager>.Instance.PlayDelayedFX(SFXNames.Whisk2, 0.3f, false);
                if (anim)
                    dispencerEffect.GetComponent<Animator>().SetTrigger("eggCrack");

            }
                
            iTween.PunchPosition(this.gameObject, iTween.Hash("amount", new Vector3(0f, 0.2f, 0f), "time", 0.85f, "islocal", true, "easeType", "easeOutBack", "oncompletetarget", this.gameObject, "oncomplete", "StepTwoShakeDispencerCompleteSeq"));
            
            iTween.RotateTo(this.gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", 0.35f, "delay", 1.85f, "islocal", true, "easeType", "easeInOutBack", "oncompletetarget", this.gameObject, "oncomplete", "ResetToStart"));
        }
    }

    /// <summary>
    /// Adds one portion to the bowl and records whether the bowl still needs more. The filler is
    /// then hidden and parked at the scoop's origin, so OnTriggerEnter can show it again on the
    /// next scoop.
    /// </summary>
    void StepTwoEmptyScopeSeq()
    {
        if (bdmb != null)
        {
            isNotNeeded = bdmb.AddToBowlAndCheck(ScoopeFor);
            if(isNotNeeded)
            {
                if (gameObject.GetComponent<Collider>() != null)
                {
                    GetComponent<Collider>().enabled = false;
                }
            }

        }
        else
        {
            Debug.LogError("Scoop see a NULL for the Bowl!???");
        }
        scoopeFiller.SetActive(false);
        scoopeFiller.gameObject.transform.parent = this.gameObject.transform;
        scoopeFiller.transform.localPosition = new Vector3(0f, 0f, 0f);
        scoopeFiller.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// A dispenser pours only once: after DoneAddingVanilla, isNotNeeded is forced true so the item
    /// exits when it returns.
    /// </summary>
    void StepTwoShakeDispencerCompleteSeq()
    {
        if (bdmb != null)
        {
            bdmb.DoneAddingVanilla();
            isNotNeeded = true;
            if (isNotNeeded)
            {
                if (gameObject.GetComponent<Collider>() != null)
                {
                    GetComponent<Collider>().enabled = false;
                }
            }
        }
        else
        {
            Debug.LogError("Scoop see a NULL for the Bowl!???");
        }
    }
    
	/// <summary>
	/// With a filler the parent object is moved, otherwise this object. It travels 1050 units left
	/// or right depending on EnterExitLeft, and only this object is destroyed afterwards.
	/// </summary>
	void AnimateObjectOffScreen()
	{
        Vector3 p;
        GameObject g;
		if(scoopeFiller!=null)
		{
			p = this.gameObject.transform.parent.gameObject.transform.localPosition;
            g = this.gameObject.transform.parent.gameObject;
		}
		else
		{
			p = this.gameObject.transform.localPosition;
            g = this.gameObject;
		}
		float xr; 
		if(EnterExitLeft)
		{
			xr = -1050f;
		}
		else
		{
			xr = 1050f;
		}


        iTween.MoveTo(g, iTween.Hash("position", new Vector3(p.x + xr, p.y, p.z), "time", 1.65f, "islocal", true, "easeType", "easeInOutBack", "oncompletetarget", this.gameObject, "oncomplete", "DestroyThisObject"));

	}

    void DestroyThisObject()
    {
        Destroy(this.gameObject);
    }

	/// <summary>
	/// Releases the base drag against the bowl and clears bdmb before tweening home;
	/// CheckAndComplete runs when the item arrives.
	/// </summary>
	void ResetToStart()
	{
        if (bdmb!=null)
        {
            base.OnDragDropRelease(bdmb.gameObject);
            bdmb = null;
        }

		iTween.MoveTo(this.gameObject, iTween.Hash("position", startPos, "time", 0.75f, "islocal", true, "easeType", "easeOutBack", "oncompletetarget", this.gameObject, "oncomplete", "CheckAndComplete"));
	}

    /// <summary>
    /// Needs bdmb to be set. It keeps adding ScoopeFor until AddToBowlAndCheck returns true, then
    /// completes as if the item had returned.
    /// </summary>
    public void CompleteAndSkip()
    {
        if(ScoopeFor.Contains("milk"))
        {
            bdmb.DonePouringMilk();
        }
        while (!isNotNeeded)
        {
            isNotNeeded = bdmb.AddToBowlAndCheck(ScoopeFor);
        }
        CheckAndComplete();
    }

	void CheckAndComplete()
	{
        // Egg items exit on every return, whatever isNotNeeded holds.
        if (isNotNeeded || ScoopeFor.Contains("Egg"))
        {
            if (gameObject.GetComponent<Collider>() != null)
            {
                GetComponent<Collider>().enabled = false;
            }
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.SlideSoft, false);
            AnimateObjectOffScreen();
        }
	}

    void OnTriggerEnter(Collider other)
    {
        // Scooping: touching an object whose name contains ScoopeFor shows the hidden filler.
        if (scoopeFiller != null && other.gameObject.transform.name.Contains(ScoopeFor) && !scoopeFiller.activeSelf)
        {
            scoopeFiller.SetActive(true);
        }
    }
}
