/*
 * Runs the celebration step before decorating. Init plays the cured sound, turns off the pet's
 * collider, slides in a congratulations label and shows the petting hint. Update waits until the
 * manager reports the pet was petted, then hides the hint and label and brings a next button up
 * from below the bottom-right reference. NextClicked drops the button and shrinks the label. The
 * button tween's completion then calls OnStepComplete, which restores the pet collider and
 * advances the game state.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class PreDecorationSequence : PetVetGameStepBase {
	public GameObject NextStepButton;
	public GameObject congratsLabel;
	public Transform bottomRightReference;
	bool isCurrentStep = false;
	
	public override void OnGameStateChanged(Dictionary<string, object> parms){
		base.OnGameStateChanged(parms);
	}
	
	public override void Init(){
		base.Init();
		Singleton<SoundManager>.Instance.PlayFX(SFXNames.PetCured, false);
		// The pet's collider stays off until OnStepComplete turns it back on.
		PetVetGameManager.Instance.petDisplayObject.GetComponent<Collider>().enabled = false;
		StartCoroutine (DisplayCongrats ());
		PetVetGameManager.Instance.tutorialManager.ShowHint (PetVetTutorialManager.eStep.PETTING, true);
		isCurrentStep = true;
	}

	IEnumerator DisplayCongrats(){
		congratsLabel.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		iTween.MoveTo (congratsLabel, iTween.Hash (
			"position", Vector3.up * 295f,
			"islocal", true,
			"time", 1f,
			"easetype", iTween.EaseType.easeInOutBack
			));
		yield return new WaitForSeconds (3f);
		yield return new WaitForSeconds (0.5f);
	}

	void Update(){
		// The inactive-button check makes this block run only once, because the block itself
		// activates the button.
		if (isCurrentStep && PetVetGameManager.Instance.PetPetted && !NextStepButton.activeInHierarchy) {
			PetVetGameManager.Instance.tutorialManager.ShowHint (PetVetTutorialManager.eStep.PETTING, false);

			// hide congrats
			iTween.MoveTo (congratsLabel, iTween.Hash (
				"position", Vector3.up * 800f,
				"islocal", true,
				"time", 1f,
				"easetype", iTween.EaseType.easeInOutBack
				));

			NextStepButton.SetActive(true);
			NextStepButton.GetComponent<UISprite>().color = Color.white;
			NextStepButton.GetComponent<Collider>().enabled = true;

			// reposition the NextStepButton to the specified reference position
			NextStepButton.transform.localPosition = bottomRightReference.localPosition + Vector3.down * 300;

			// show next arrow button
			iTween.MoveTo(NextStepButton, iTween.Hash(
				"position", new Vector3(NextStepButton.transform.localPosition.x, -300, 0),
				"time", 1f,
				"islocal", true,
				"easetype", iTween.EaseType.easeInOutBack
				));
		}
	}

	public void NextClicked(){
		// Completion is routed by name to OnStepComplete on this object, so the step only ends
		// after the half-second drop to y -500.
		iTween.MoveTo (NextStepButton, iTween.Hash (
			"position", new Vector3 (NextStepButton.transform.localPosition.x, -500, 0), 
			"time", 0.5f,
			"islocal", true,
			"easetype", iTween.EaseType.easeInOutBack,
			"oncomplete", "OnStepComplete",
			"oncompletetarget", gameObject
			));
		iTween.ScaleTo (congratsLabel, iTween.Hash (
			"scale", Vector3.zero,
			"islocal", true,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeInOutBack
			));
		congratsLabel.SetActive (false);
	}
	
	public override void OnStepComplete() {
		base.OnStepComplete ();
		NextStepButton.SetActive (false);
		isCurrentStep = false;
		PetVetGameManager.Instance.petDisplayObject.GetComponent<Collider>().enabled = true;
		PetVetGameManager.Instance.StepGameState();
	}
}
