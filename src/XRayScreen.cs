/*
 * X-ray screen tool that scans the pet. Show points the two cutout shaders at the pet's sad
 * texture and X-ray texture. After a one-second wait, the screen moves onto the pet, slides to
 * local x -340, reveals the pain point and makes it the drag target for a TIMED check. Hide moves
 * the screen back, stops the scan and pet sounds, and waits three move lengths. It then restores
 * both textures' shaders, deactivates itself and reports completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XRayScreen : TreatmentObject
{
	public CutoutShaderInterface showCutout;
	public CutoutShaderInterface hideCutout;

	private bool bComplete = false;

    private bool isPlayingSFX = false;

    public override void Show(PetVetGameStepBase sequence)
    {
        base.Show(sequence);

		showCutout.Init(PetVetGameManager.Instance.petDisplayObject.sadTexture);
		hideCutout.Init(PetVetGameManager.Instance.petDisplayObject.xRayView.GetTexture());

        StartCoroutine(ShowRoutine());
    }

    
    private IEnumerator ShowRoutine()
    {
		yield return new WaitForSeconds(1);

		// Sets the shared tween length to 1 s for this move and the later ones, including
		// HideRoutine.
		tweenDur = 1.0f;

		var petDisplay = PetVetGameManager.Instance.petDisplayObject;

		petDisplay.xRayView.ShowPainPoint(false);

		var dest = petDisplay.transform.position; 
		
		// islocal is false, so this move targets the pet's world position; the next move uses
		// local coordinates.
		iTween.MoveTo(this.gameObject, iTween.Hash("position", dest, "time", tweenDur, "delay", 0f, "islocal", false, "easeType", iTween.EaseType.easeOutBack));
		
		// Allows 0.15 s past the move before the next one starts.
		yield return new WaitForSeconds(tweenDur + .15f);

        Vector3 dest2 = dest;

        dest2.x = -340;

		iTween.MoveTo(this.gameObject, iTween.Hash("position", dest2, "time", tweenDur, "delay", 0f, "islocal", true, "easeType", "easeOutBack"));

		yield return new WaitForSeconds(tweenDur);

		petDisplay.xRayView.ShowPainPoint(true);

		// The target is known only once the pain point is shown, so Init must come after this.
		target = petDisplay.xRayView.GetPainPoint();

		dragOverCollider.Init(this.gameObject, "Hide", target, DragItemOverCollider.eOnIntersect.TIMED, isPremium ? TreatmentConstants.premiumItemBaseTime : TreatmentConstants.standardItemBaseTime);

		GetComponent<Collider>().enabled = true;

        ShowFinished();
    }

    public override void Hide()
    {
		base.Hide();

		StartCoroutine(HideRoutine());
    }

    private IEnumerator HideRoutine()
    {
		yield return new WaitForSeconds(tweenDur);
        iTween.MoveTo(this.gameObject, iTween.Hash("position", startPos, "time", tweenDur, "delay", 0f, "islocal", true, "easeType", "easeOutBack"));

		Singleton<SoundManager>.Instance.StopFX(SFXNames.XRayScan);
		PetVetGameManager.Instance.PlayPetSound(false);

        yield return new WaitForSeconds(tweenDur * 3);

		bComplete = true;

        yield return new WaitForEndOfFrame();

		ResetShaders();

		controller.OnStepComplete();
		HideFinished();
    }

	private void ResetShaders()
	{
		// bComplete is set just before this call in HideRoutine, so shaders are restored and the
		// object deactivated only after a hide.
		if (bComplete)
		{
			showCutout.Reset();
			hideCutout.Reset();

			gameObject.SetActive(false);
		}
	}
}
