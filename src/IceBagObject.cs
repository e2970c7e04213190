/*
 * Ice bag treatment tool. Show slides it into view and sets its drag item to finish on a timed
 * drop over the target, using a premium or standard base time, then enables input. When the drag
 * item calls Hide, the bag slides back and reports step completion to the controller that Show
 * stored.
 */
using UnityEngine;
using System.Collections;

public class IceBagObject : TreatmentObject
{

	#region implemented abstract members of TreatmentObject

	public override void Show (PetVetGameStepBase sequence)
	{
		base.Show (sequence);
		
		StartCoroutine(ShowRoutine());
	}

	private IEnumerator ShowRoutine()
	{
		// The destination is the starting local position with y set to 0.
		tweenDest = startPos;
		tweenDest.y = 0;
		
		iTween.MoveTo(this.gameObject, iTween.Hash("position", tweenDest, "time", 0.75f, "delay", 0f, "islocal", true, "easeType", "easeOutBack"));
		
		// Waits tweenDur (0.75 s by default, matching the move) before enabling input.
		yield return new WaitForSeconds(tweenDur);

        // Any other drag item type skips Init and logs an error, but the rest of the routine still
        // runs.
        if (dragItem is DragItemOverCollider)
        {
            (dragItem as DragItemOverCollider).Init(this.gameObject, "Hide", target, DragItemOverCollider.eOnIntersect.DROP_TIMED, isPremium ? TreatmentConstants.premiumItemBaseTime : TreatmentConstants.standardItemBaseTime);
        }
        else
        {
            Debug.LogError(this.name + " requires DragItemOverCollider object as DragItem.");
        }

        dragItem.intersectSound = SFXNames.IcePack;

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
		// Pauses one tween length before returning to startPos, then waits for that move to end
		// before reporting completion.
		yield return new WaitForSeconds(tweenDur);

		iTween.MoveTo(this.gameObject, iTween.Hash("position", startPos, "time", tweenDur, "delay", 0f, "islocal", true, "easeType", "easeOutBack"));

		yield return new WaitForSeconds(tweenDur);

		controller.OnStepComplete();

        HideFinished();
    }
	#endregion
}
