/*
 * Moves a brush tool through a show, brush and hide cycle. Show starts a coroutine that slides the
 * tool in and waits one tween duration. It then arms the drag helper and enables the collider.
 * bShowing gates Update, so brushing only reacts after that point. Hide stops the sound and the
 * shedding, returns the tool to startPos and tells the controller the step is complete.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BrushObject : TreatmentObject {
	private bool bShowing = false;
	private bool bIsPlayingSound;
	private Vector3 lastPos;
	
	public override void Show(PetVetGameStepBase sequence){
		base.Show(sequence);
		StartCoroutine(ShowRoutine());
	}
	
	IEnumerator ShowRoutine(){
		tweenDest = startPos;
		tweenDest.y = PetVetGameManager.Instance.petDisplayObject.transform.localPosition.y;
		MoveToGrid(gameObject, toolEntryPointGrid, toolHoldingGrid);
		
		yield return new WaitForSeconds(tweenDur);
		
		ShowTutorial();
		bShowing = true;
		// The timed drag helper gets the name of the Hide method and a duration that depends on
		// isPremium.
		dragOverCollider.Init(gameObject, "Hide", target, DragItemOverCollider.eOnIntersect.DRAG_TIMED, isPremium ? TreatmentConstants.premiumItemBaseTime : TreatmentConstants.standardItemBaseTime);
		
		GetComponent<Collider>().enabled = true;
		
		ShowFinished();
	}
	
	void Update(){
		if(!bShowing)
			return;
		
		// lastPos only updates while brushing, so holding still over the pet or leaving it falls
		// through to stop the sound.
		if(lastPos != transform.localPosition && dragOverCollider.IsIntersectingTarget()){
			// The flag starts the brush sound once per stroke rather than every frame.
			if(!bIsPlayingSound){
				Singleton<SoundManager>.Instance.PlayFX(SFXNames.Brush, true);
				bIsPlayingSound = true;
			}
			PetVetGameManager.Instance.petDisplayObject.Shed(true);
			lastPos = transform.localPosition;
			return;
		}
		if(bIsPlayingSound){
			Singleton<SoundManager>.Instance.StopFX(SFXNames.Brush);
			bIsPlayingSound = false;
		}
	}
	
	public virtual void Hide(){
		if(bIsPlayingSound){
			Singleton<SoundManager>.Instance.StopFX(SFXNames.Brush);
			bIsPlayingSound = false;
		}
		
		PetVetGameManager.Instance.petDisplayObject.Shed(false);
		base.Hide();
		StartCoroutine(HideRoutine());
	}
	

	IEnumerator HideRoutine(){
		bShowing = false;
		yield return new WaitForSeconds(tweenDur);
		
		iTween.MoveTo (gameObject, iTween.Hash(
			"position", this.startPos,
			"time", tweenDur,
			"delay", 0f,
			"islocal", true,
			"easeType", "easeOutBack"
			));
		
		yield return new WaitForSeconds(tweenDur);
		
		controller.OnStepComplete();
		HideFinished();
	}
}
