/*
 * Drives the medicine bottle: it tweens in, is dragged onto its target, then waits for a device
 * tilt before pouring pills. Releasing over the target turns on the gyro and listens for
 * GyroState; a rotation report pours the pills, and the rotation tween's completion calls Hide.
 * Releasing elsewhere replays the entry tween. Hide ends by telling the controller, which must be
 * a MedicationSequence, that medicine was applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MedicationObject : TreatmentObject 
{
    public ParticleSystem PillEffect;
    public UITexture tiltObject;
    public Transform BottleLocation;
    float effectLength = .25f;
	
    public override void Awake()
    {
        base.Awake();    

        PillEffect.Stop();
    }
    
    
    public override void Show (PetVetGameStepBase sequence)
    {
       
        base.Show(sequence);
        
        StartCoroutine(ShowRoutine());
    }
    
    /// <summary>
    /// The collider is enabled only after the tween wait, so the bottle can be grabbed only once it
    /// has arrived.
    /// </summary>
    IEnumerator ShowRoutine()
    {
        //Tween to target position	
        tweenDest = new Vector3( -400 ,-125,0);
        iTween.MoveTo(gameObject, iTween.Hash("position", tweenDest, "time", 0.75f, "delay", 0.0f, "islocal", true, "easeType", "easeOutBack" ) );
        yield return new WaitForSeconds(tweenDur);	
        ShowTutorial();
     
        //Enable drag over collider

        dragOverCollider.objectToIntersect = target;
        GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// Used when the drag begins on a pill in the list: the bottle jumps to the drag source and
    /// takes over the current touch. The OnPress messages start it as if it had been pressed, so
    /// the same gesture continues on the bottle.
    /// </summary>
    public void SnapToMouse(PetVetGameStepBase sequence, Transform dragSource)
    {
        base.Show(sequence);
        ShowTutorial();
        dragOverCollider.objectToIntersect = target;
        transform.position = dragSource.position;
        UICamera.currentTouch.dragged = gameObject;
        UICamera.currentTouch.pressed = gameObject;
        GetComponent<DragItemOverCollider>().SendMessage("OnPress", true);
        OnPress(true);
        GetComponent<Collider>().enabled = true;
    }

	void OnPress(bool val)
	{
		// On release, the drag-over collider decides: intersecting the target starts the tilt
		// phase, otherwise Reset sends the bottle back to its waiting spot.
		if(!val) //letting go
		{
            
           
			if(dragOverCollider.IsIntersectingTarget())
			{
				GetComponent<GyroTiltController>().ToggleGyro(true);
				// Disabling the collider here stops further presses while the bottle waits for the
				// tilt.
				GetComponent<Collider>().enabled = false;	
				
				NotificationCenter.Instance.SubscribeToEvent(NotificationNames.GyroState, this, GyroWasTilted);
				
				MoveAboveTheHead();	
				ShowTiltIndicator();
				
			}
			else
			{
                
				Reset();
			}
		}
		else
		{
            
			StopTutorial();
		}
			
	}
	
	void Reset()
	{
		GetComponent<Collider>().enabled = false;
		
		StartCoroutine( ShowRoutine() );
	}
	
	void GyroWasTilted(Dictionary<string, object> parms)
	{
		// Only a report with isRotating true pours, and the gyro is switched off before pouring.
		if(parms.ContainsKey("isRotating"))
		{
			bool isRotating = (bool)parms["isRotating"];
			if(isRotating)
			{
				GetComponent<GyroTiltController>().ToggleGyro(false);
				DumpMeds();			
			}
			
		}	
	}
	
	void MoveAboveTheHead()
	{
        Vector3 origPos = gameObject.transform.localPosition;
        
		//calculate screen pos above the head
		Vector3 pos = new Vector3(-60, BottleLocation.localPosition.y, origPos.z);
		Debug.Log("Screen.height = " + Screen.height / 2 + "   r= " + (Screen.height / 2 - (Screen.height / 5)));
		iTween.MoveTo(gameObject, iTween.Hash("position", pos, "time",0.75f, "delay", 0.0f, "islocal", true, "easeType", "easeOutBack" ) );
	}
	
	void DumpMeds()
	{
        Singleton<SoundManager>.Instance.PlayFX(SFXNames.PetCured, false);
        GetComponent<Collider>().enabled = false;
       
        float randomYOffset = Random.Range(150f, 250f);
        Vector3 movePos = gameObject.transform.localPosition + new Vector3(0, randomYOffset, 0);
        Debug.Log("movePos = " + movePos);
        // The bottle rotates to -80 degrees on z over 1.25 s, and iTween then calls Hide on this
        // GameObject through oncomplete.
        iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, 0, -80), "time", 1.25f, "islocal", true, "easeType", "easeInOutBack", "oncompletetarget", gameObject, "oncomplete", "Hide"));
        PillEffect.Play(true);
		
		HideTiltIndicator();

	}
	
	void ShowTiltIndicator()
	{
		tiltObject.gameObject.SetActive(true);
		tiltObject.flip = UIBasicSprite.Flip.Nothing;	
		tiltObject.gameObject.GetComponent<TweenRotation>().to = new Vector3(0, 0, -55);	
	}
	void HideTiltIndicator()
	{
		tiltObject.gameObject.SetActive(false);	
	}
	
	public virtual void Hide()
	{
        base.Hide();
        StartCoroutine(HideRoutine());
    }
    /// <summary>
    /// Waits one tween duration while the pills keep falling, then stops the particles, returns to
    /// startPos and reports to MedicationSequence.
    /// </summary>
    IEnumerator HideRoutine()
    {
        yield return new WaitForSeconds(tweenDur);
        PillEffect.Stop();

        //Tween to target position	
        iTween.MoveTo(gameObject, iTween.Hash("position", startPos, "time", tweenDur, "delay", 0.0f, "islocal", true, "easeType", "easeOutBack"));
        (controller as MedicationSequence).MedicineApplied();

    }
}
