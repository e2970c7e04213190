/*
 * Moves a dryer tool through the same slide-in, arm and slide-out cycle as the brush, and tells
 * the controller the step is complete once the return tween ends. Arming uses the over-target drag
 * helper when one is assigned and the plain drag item otherwise. Each is given the Hide callback
 * name, a duration that depends on isPremium, and this object's UIDragObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class DryerObject : TreatmentObject {
	public bool showEffect;
	private bool bShowing = false;
	
	public override void Show(PetVetGameStepBase sequence){
		base.Show(sequence);
		StartCoroutine(ShowRoutine());
	}

	IEnumerator ShowRoutine(){
		tweenDest = startPos;
		tweenDest.y = PetVetGameManager.Instance.petDisplayObject.transform.localPosition.y;
		MoveToGrid(gameObject, toolEntryPointGrid, toolHoldingGrid);

		yield return new WaitForSeconds(tweenDur);
		bShowing = true;
		if(dragOverCollider != null)
			dragOverCollider.Init(gameObject, "Hide", target, DragItemOverCollider.eOnIntersect.DRAG_TIMED, isPremium ? TreatmentConstants.premiumItemBaseTime : TreatmentConstants.standardItemBaseTime, GetComponent<UIDragObject>());
		else
			dragItem.Init(gameObject, "Hide", isPremium ? TreatmentConstants.premiumItemBaseTime : TreatmentConstants.standardItemBaseTime, GetComponent<UIDragObject>());
		
		GetComponent<Collider>().enabled = true;
		
		ShowFinished();
	}
	
	void Update(){
		if(!bShowing)
			return;
		
		// Premium dryers mirror horizontally: the x scale is -1 when the tool is right of the main
		// camera and 1 otherwise.
		if(isPremium){
			transform.localScale = new Vector3(transform.position.x > Camera.main.transform.position.x ? -1 : 1, 1, 1);
		}
	}
	
	public virtual void Hide(){
		base.Hide();

		StartCoroutine(HideRoutine());
	}
	
	IEnumerator HideRoutine(){
		bShowing = false;
		// The first wait comes before the return tween, and the second covers the tween itself
		// before the step completes.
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
