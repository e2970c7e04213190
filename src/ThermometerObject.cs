/*
 * Thermometer tool. Show slides it in over 0.75 s, initialises the drag item for a timed drop on
 * the target with a premium or standard base time, starts the tutorial hint and enables input.
 * Hide, called by the drag item, slides it back to its start position and reports completion to
 * the controller.
 */
using UnityEngine;
using System.Collections;

public class ThermometerObject : TreatmentObject {

	#region implemented abstract members of TreatmentObject

	public override void Show (PetVetGameStepBase sequence)
	{
		base.Show (sequence);
		
		StartCoroutine(ShowRoutine());
	}

	private IEnumerator ShowRoutine()
	{
		tweenDest = startPos;
		tweenDest.y = 0;
		
		iTween.MoveTo(this.gameObject, iTween.Hash("position", tweenDest, "time", 0.75f, "delay", 0f, "islocal", true, "easeType", "easeOutBack"));
		
		yield return new WaitForSeconds(tweenDur);

		// dragOverCollider is set in Awake only when dragItem is a DragItemOverCollider; otherwise
		// it is null here and the call throws.
		dragOverCollider.Init(this.gameObject, "Hide", target, DragItemOverCollider.eOnIntersect.DROP_TIMED, isPremium ? TreatmentConstants.premiumItemBaseTime : TreatmentConstants.standardItemBaseTime);

        ShowTutorial();

        GetComponent<Collider>().enabled = true;

        ShowFinished();
    }

	public override void Hide ()
	{
        base.Hide();

        StartCoroutine(HideRoutine());
    }

	private IEnumerator HideRoutine()
	{
		// Waits one tween length before moving, then again for the move to finish.
		yield return new WaitForSeconds(tweenDur);

		iTween.MoveTo(this.gameObject, iTween.Hash("position", startPos, "time", tweenDur, "delay", 0f, "islocal", true, "easeType", "easeOutBack"));

		yield return new WaitForSeconds(tweenDur);

		controller.OnStepComplete();

        HideFinished();
    }
	#endregion
}
