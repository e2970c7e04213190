/*
 * A draggable single-use ingredient that, when dropped on a mixing bowl, tweens into place, plays
 * its dispenser effect, reports itself to the bowl and then slides off screen. Items whose
 * ScoopeFor contains "Flavor" go to the dry mix bowl and stay in the scene after sliding away. All
 * other items go to the wet mix bowl, with a distance check against the WetSetup bowl as a
 * fallback, and are destroyed once off screen. Each step starts the next through iTween
 * "oncomplete" callbacks named by string, so renaming one of those methods silently breaks the
 * chain. A drop that misses tweens the item back to the local position captured in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingleUseWetItem : UIDragDropItem
{
    /// <summary>
    /// Ingredient ID. Substring checks for "Flavor", "Butter" and "Egg" pick every branch below, so
    /// it must be set before any drag, since Contains on null throws.
    /// </summary>
    public string ScoopeFor = default(string);
    public GameObject dispencerEffect = null;
    public bool EnterExitLeft = false;
    public Transform originalParent = null;
    /// <summary>
    /// Local position read in Start; ResetToStart tweens back to it.
    /// </summary>
    Vector3 startPos;
    GameObject tempHolder = null;
    /// <summary>
    /// Bowl that accepted the drop; ResetToStart clears it after finishing the base release on it.
    /// </summary>
    public BakingWetMixBowl bdmb = null;
    /// <summary>
    /// Holds the result of the bowl's AddToBowlAndCheck; once true, CheckAndComplete sends the item
    /// off screen instead of leaving it in play.
    /// </summary>
    bool isNotNeeded = false;
    /// <summary>
    /// Set when the dispenser effect fires; an egg that is used and later reset is sent off screen
    /// rather than left draggable.
    /// </summary>
    bool isUsed = false;
    public int soundIndexToPlay = 0;
    public string soundListName;
    
    protected override void Start()
        {
            // Captured before base.Start so the reset target is the item's scene-authored
            // position.
            startPos = gameObject.transform.localPosition;
            CheckShouldLock();
            base.Start();
        }

        void CheckShouldLock()
        {
            // Only IDs the catalog knows get a lock controller; unknown IDs add nothing.
            Ingredient ingredient = IngredientCatalog.Instance.GetByID(ScoopeFor);
            if (ingredient != null)
            {
                IngredientLockController lockController = gameObject.AddComponent<IngredientLockController>();
                lockController.CheckFlavorLock(ingredient, 150);
            }
        }

    public override void OnDragDropStart()
    {
        // Only flavor items remember their parent, post the drag-start event and log the content
        // click; ResetToStart restores that parent and posts the matching stop event.
        if (ScoopeFor.Contains("Flavor"))
        {
            originalParent = transform.parent;
            var eventData = new Dictionary<string, object>() { { "object", gameObject } };
            NotificationCenter.Instance.PostEvent(NotificationNames.IngredientDragStart, null, eventData);

            var product = Singleton<GameSessionManager>.Instance.currentProduct;
            Singleton<MyTreasureDataPlugin>.Instance.TD_Event_content_clicked(product.DisplayMsg, product.isFreePlay ? "Free Play" : "Regular", "PastryChef", SceneNames.BakingScene, ScoopeFor, "N/A");
        }
        base.OnDragDropStart();
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        // A null surface resets the item and still falls through to the base release with null.
        if (surface != null)
        {
            if (ScoopeFor.Contains("Flavor"))
            {
                BakingDryMixBowl tempBDMB = surface.GetComponent<BakingDryMixBowl>();
                if (tempBDMB != null)
                {
                    SelectFlavor(tempBDMB.gameObject);
                }
                else
                {
                    ResetToStart();
                }
                // The flavor branch returns without calling the base release, whether or not the
                // drop hit.
                return;
            }
            else
            {
                bdmb = surface.GetComponent<BakingWetMixBowl>();
                if (bdmb != null)
                {
                    // Reparenting to the bowl's parent puts the item in the bowl's local space,
                    // which StartEmptyScopeSeq needs because it adds offsets to the bowl's
                    // localPosition.
                    gameObject.transform.parent = surface.transform.parent;
                    StartEmptyScopeSeq(surface);
                    return;
                }
                else
                {
                    // Fallback for a drop on something other than the bowl: a world-space XY
                    // distance under 10 units from the setup's mixing bowl still counts as a hit.
                    GameObject tempBowlObj = GameObject.Find("WetSetup").GetComponent<SetupReferenceObjects>().mixingBowl;
                    if (tempBowlObj != null)
                    {
                        float dist = Vector2.Distance(new Vector2(tempBowlObj.transform.position.x, tempBowlObj.transform.position.y), new Vector2(gameObject.transform.position.x, gameObject.transform.position.y));
                        if (dist < 10f)
                        {
                            bdmb = tempBowlObj.GetComponent<BakingWetMixBowl>();
                            if (bdmb != null)
                            {
                                gameObject.transform.parent = tempBowlObj.transform.parent;
                                StartEmptyScopeSeq(tempBowlObj);
                                return;
                            }
                        }
                    }
                    // A wet-item miss resets and then reaches the base release below with the
                    // original surface.
                    ResetToStart();
                }
            }
        }
        else
            ResetToStart();

        base.OnDragDropRelease(surface);
    }

    void SelectFlavor(GameObject target)
    {
        // The dry bowl is told first; the tween that follows is only visual.
        target.GetComponent<BakingDryMixBowl>().AddToBowlAndCheck(ScoopeFor);
        tempHolder = target;

        float xTemp = 0;
        // The item lands 0.6 to 0.7 world units above the bowl with no X offset, then
        // DispenceFlavor runs.
        float yTemp = UnityEngine.Random.Range(0.6f, 0.7f);
        Vector3 dropPoint = new Vector3(target.transform.position.x + xTemp, target.transform.position.y + yTemp, target.transform.position.z);
        iTween.MoveTo(gameObject, iTween.Hash("position", dropPoint, "time", 0.75f, "islocal", false, "easeType", "easeOutBack", "oncompletetarget", gameObject, "oncomplete", "DispenceFlavor"));

        var ingredient = IngredientCatalog.Instance.GetByID(ScoopeFor);
        if (ingredient != null)
            IngredientTracker.TrackIngredientUsed(ingredient);
    }

    void DispenceFlavor()
    {
        // Two whisk sounds play 0.3 s apart; isUsed is set only when an effect object exists.
        if (dispencerEffect != null)
        {
            dispencerEffect.SetActive(true);
            isUsed = true;
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.Whisk2, false);
            Singleton<SoundManager>.Instance.PlayDelayedFX(SFXNames.Whisk2, .3f, false);
        }

        iTween.PunchPosition(gameObject, iTween.Hash("amount", new Vector3(0, 0.2f, 0), "time", 0.85f, "islocal", true, "easeType", "easeOutBack"));
        // Shrinking to 0.1 over 1.75 s outlasts the 0.85 s fade, and its completion calls
        // EndFlavors.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.1f, 0.1f, 0), "time", 1.75f, "islocal", true, "easeType", "easeOutBack", "oncompletetarget", gameObject, "oncomplete", "EndFlavors"));
		TweenAlpha.Begin(gameObject, 0.85f, 0f);
    }

    void EndFlavors()
    {
        // Advances the session state before the item slides away.
        Singleton<GameSessionManager>.Instance.GameStateFlavorMixFlavor();
        AnimateObjectOffScreen();
    }

    void StartEmptyScopeSeq(GameObject target)
    {
        tempHolder = target;

        // Offsets are in the bowl's local units: X from -40 to -10 and Y from 100 to 120 by
        // default, Y from 170 to 220 for butter, X from -110 to -90 for eggs. A bowl at (0,0)
        // gives an egg a spot near (-100,110).
        float xTemp = UnityEngine.Random.Range(-40f, -10f);
        float yTemp = UnityEngine.Random.Range(100f, 120f);
        if (ScoopeFor.Contains("Butter"))   yTemp = UnityEngine.Random.Range(170f, 220f);
        if (ScoopeFor.Contains("Egg"))      xTemp = UnityEngine.Random.Range(-110f, -90f);

        // With the collider destroyed, the collider checks in StepTwoShakeDispencerCompleteSeq and
        // CheckAndComplete find none for this item.
        Destroy(gameObject.GetComponent<Collider>());

        Vector3 dropPoint = new Vector3(target.transform.localPosition.x + xTemp, target.transform.localPosition.y + yTemp, target.transform.localPosition.z);

        // Items other than ButterItem also tilt to -20°, and the 1.25 s rotation, not the 0.75 s
        // move, triggers the next step. ButterItem chains from the move alone.
        if (!gameObject.name.Equals("ButterItem"))
        {
            iTween.MoveTo(gameObject, iTween.Hash("position", dropPoint, "time", 0.75f, "islocal", true, "easeType", "easeOutBack"));
            iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 0, -20), "time", 1.25f, "islocal", true, "easeType", "easeInOutBack", "oncompletetarget", gameObject, "oncomplete", "StepOneEmptyScopeSeq"));
        }
        else
        {
            iTween.MoveTo(gameObject, iTween.Hash("position", dropPoint, "time", 0.75f, "islocal", true, "easeType", "easeOutBack", "oncompletetarget", gameObject, "oncomplete", "StepOneEmptyScopeSeq"));
        }
    }

    void StepOneEmptyScopeSeq()
    {
        // The base drop-on-bowl handling is completed only here, after the item has arrived.
        if (bdmb != null)
            base.OnDragDropRelease(bdmb.gameObject);

        if (dispencerEffect != null)
        {
            dispencerEffect.SetActive(true);
            isUsed = true;

            if (gameObject.name == "ButterItem")
            {
				// Butter hides its own sprite so that only the dispenser effect shows.
				gameObject.GetComponent<UIBasicSprite>().enabled = false;
            }
            
            var animator = dispencerEffect.GetComponent<Animator>();
            if (animator && ScoopeFor.Contains("Egg"))
            {
                // Eggs play the crack animation, with the crack sound delayed 0.35 s.
                dispencerEffect.GetComponent<Animator>().SetTrigger ("eggCrack");
                Singleton<SoundManager>.Instance.PlayDelayedFX(SFXNames.EggCrack1, 0.35f, false);
            }
        }

        // Delay before the item rotates back upright and leaves: 1.85 s, or 2.25 s for eggs to
        // leave room for the crack animation.
        var sequenceTime = 1.85f;
        if (ScoopeFor.Contains("Egg")) 
        {
            sequenceTime = 2.25f;
        }

        if (ScoopeFor.Contains("Butter"))
        {
            // Butter reaches StepTwo after a 1.75 s scale; other items reach it after a 0.85 s
            // punch. Both run in parallel with the delayed rotation below.
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 1.75f, "islocal", true, "easeType", "easeOutBack", "oncompletetarget", gameObject, "oncomplete", "StepTwoShakeDispencerCompleteSeq"));
        }
        else
        {
            iTween.PunchPosition(gameObject, iTween.Hash("amount", new Vector3(0, 0.2f, 0), "time", 0.85f, "islocal", true, "easeType", "easeOutBack", "oncompletetarget", gameObject, "oncomplete", "StepTwoShakeDispencerCompleteSeq"));
        }
        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", 0.35f, "delay", sequenceTime, "islocal", true, "easeType", "easeInOutBack", "oncompletetarget", gameObject, "oncomplete", "AnimateObjectOffScreen"));
    }

    void StepTwoShakeDispencerCompleteSeq()
    {
        if (bdmb != null)
        {
            // The bowl's answer is kept in isNotNeeded, and a true answer also disables any
            // remaining collider.
            isNotNeeded = bdmb.AddToBowlAndCheck(ScoopeFor);
            if (isNotNeeded && gameObject.GetComponent<Collider>() != null)
            {
                GetComponent<Collider>().enabled = false;
            }
        }
        else
        {
            Debug.LogError("Scoop see a NULL for the Bowl!???");
        }
    }

    void AnimateObjectOffScreen()
    {
        Singleton<SoundManager>.Instance.PlayFX(SFXNames.SlideSoft ,false);
        Vector3 startScreenOffset = gameObject.transform.localPosition;
        float xPos;
        // The item moves 1050 local units left or right of its current spot over 1.65 s, then
        // DisableItem runs.
        if (EnterExitLeft) xPos = -1050;
        else xPos = 1050;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(startScreenOffset.x + xPos, startScreenOffset.y, startScreenOffset.z), "time", 1.65f, "islocal", true, "easeType", "easeInOutBack", "oncompletetarget", gameObject, "oncomplete", "DisableItem"));
    }

    void DisableItem()
    {
        // Flavor items are kept, so CheckAndComplete can later re-enable them.
        if (!ScoopeFor.Contains("Flavor"))
        {
            Destroy(gameObject);
        }
    }

    void ResetToStart()
    {
        if (bdmb != null)
        {
            // Completes the pending base release on the bowl before forgetting it, so the bowl
            // sees the item leave.
            base.OnDragDropRelease(bdmb.gameObject);
            bdmb = null;
        }

        if (ScoopeFor.Contains("Flavor"))
        {
            transform.parent = originalParent;
            var eventData = new Dictionary<string, object>() { { "object", gameObject } };
            NotificationCenter.Instance.PostEvent(NotificationNames.IngredientDragStop, null, eventData); 
        }
        
        // CheckAndComplete runs only after the 0.75 s return tween.
        iTween.MoveTo(gameObject, iTween.Hash("position", startPos, "time", 0.75f, "islocal", true, "easeType", "easeOutBack", "oncompletetarget", gameObject, "oncomplete", "CheckAndComplete"));
    }

    void CheckAndComplete()
    {
        // An item the bowl no longer needs, or an egg already cracked, is locked and sent off
        // screen.
        if (isNotNeeded || (ScoopeFor.Contains("Egg") && isUsed))
        {
            if (gameObject.GetComponent<Collider>() != null)
            {
                GetComponent<Collider>().enabled = false;
            }
            AnimateObjectOffScreen();
        }
        else if (ScoopeFor.Contains("Flavor"))
        {
            if (gameObject.GetComponent<Collider>() != null)
            {
                GetComponent<Collider>().enabled = true;
            }

            // The flavor item becomes draggable again and its tint resets to white;
            // GetComponentsInChildren includes this object's own sprite.
            GetComponent<UIBasicSprite>().color = Color.white;
            var childBasicSprites = GetComponentsInChildren<UIBasicSprite>();
            if (childBasicSprites != null)
            {
                for (int i = 0; i < childBasicSprites.Length; i++)
                {
                    childBasicSprites[i].color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Calls AddToBowlAndCheck repeatedly until the bowl reports true, then finishes through
    /// CheckAndComplete. bdmb must be set, and the loop only ends when the bowl eventually returns
    /// true.
    /// </summary>
    public void CompleteAndSkip()
    {
        while (!isNotNeeded)
        {
            isNotNeeded = bdmb.AddToBowlAndCheck(ScoopeFor);
        }
        CheckAndComplete();
    }

    void OnTriggerEnter(Collider other)
    {
    }
}
