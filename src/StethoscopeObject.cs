/*
 * Stethoscope tool that must be held over its target for a timed check. Show slides it in,
 * initialises the drag item in TIMED mode and enables input. Update turns a pulse effect and
 * looping sound on while the item intersects the target, and off when it leaves. Releasing before
 * Hide stops the timer and springs the tool back through Reset, so the check restarts from zero.
 * Hide slides the tool away, clears isRunning and reports completion to the controller.
 */
using UnityEngine;
using System.Collections;

public class StethoscopeObject : TreatmentObject {

    public GameObject pulseEffect;
    /// <summary>
    /// Gates Update; true from Show until HideRoutine finishes.
    /// </summary>
    bool isRunning = false;

    #region implemented abstract members of TreatmentObject

    public override void Show(PetVetGameStepBase sequence)
	{
        base.Show(sequence);

        isRunning = true;

        StartCoroutine(ShowRoutine());
    }

    private IEnumerator ShowRoutine()
	{
        tweenDest = startPos;
        tweenDest.y = 0;
		
		iTween.MoveTo(this.gameObject, iTween.Hash("position", tweenDest, "time", tweenDur, "delay", 0f, "islocal", true, "easeType", "easeOutBack"));

		yield return new WaitForSeconds(tweenDur);

		var petDisplay = PetVetGameManager.Instance.petDisplayObject;

		dragOverCollider.Init(this.gameObject, "Hide", target, DragItemOverCollider.eOnIntersect.TIMED, isPremium ? TreatmentConstants.premiumItemBaseTime : TreatmentConstants.standardItemBaseTime);

		GetComponent<Collider>().enabled = true;

        ShowTutorial();

        ShowFinished();
    }
    
    private void Update()
    {
        if (!isRunning)
        {
            // After hiding, this turns the effect and sound off once; later frames only return.
            if (pulseEffect.activeSelf)
            {
                Singleton<SoundManager>.Instance.StopFX(SFXNames.Stethoscope);
                pulseEffect.SetActive(false);
            }

            return;
        }

        bool isInPlace = dragOverCollider.IsIntersectingTarget();

        if (isRunning && isInPlace)
        {
            // Starts the sound only on the frame the effect turns on, so the loop is not restarted
            // every frame.
            if (!pulseEffect.activeSelf)
            {
                Singleton<SoundManager>.Instance.PlayFX(SFXNames.Stethoscope, true);
                pulseEffect.SetActive(true);
            }
        }
        else if (isRunning && !isInPlace)
        {
            Singleton<SoundManager>.Instance.StopFX(SFXNames.Stethoscope);
            pulseEffect.SetActive(false);
        }
    }

    void OnPress(bool val)
    {
        dragOverCollider.bIsChecking = val;

        // Hide sets isHiding, so a release after the timed check has completed does not trigger a
        // reset.
        if (!val && !isHiding)
        {
            dragOverCollider.StopTimer();
            StartCoroutine(Reset());
        }

        if (val)
        {
            StopTutorial();
        }
    }

    private IEnumerator Reset()
    {
        // Clearing elapsed time means the hold must start over; the collider stays off until the
        // spring-back finishes.
        dragOverCollider.dragElapsedTime = 0f;
        GetComponent<Collider>().enabled = false;
        tweenDest = startPos;
        tweenDest.y = 0;

        iTween.MoveTo(this.gameObject, iTween.Hash("position", tweenDest, "time", tweenDur, "delay", 0f, "islocal", true, "easeType", iTween.EaseType.spring));

        yield return new WaitForSeconds(tweenDur);

        ShowTutorial();

        dragOverCollider.CheckOverlap();

        GetComponent<Collider>().enabled = true;
    }

    public override void Hide()
	{
        base.Hide();

		StartCoroutine (HideRoutine ());
	}

	private IEnumerator HideRoutine()
	{
		yield return new WaitForSeconds(tweenDur);

		iTween.MoveTo(this.gameObject, iTween.Hash("position", startPos, "time", tweenDur, "delay", 0f, "islocal", true, "easeType", "easeOutBack"));

		yield return new WaitForSeconds(tweenDur);

        // Cleared after the move back so the next Update turns the pulse and sound off.
        isRunning = false;

		controller.OnStepComplete ();

        HideFinished();
    }
	#endregion
}
