/*
 * Starts the decoration step. It activates the requirements button, tweens it in to local (345,
 * 316) over one second and shows the decoration picker. HideReqButton tweens the button back up to
 * y 500 but leaves it active.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecorationSequence : PetVetGameStepBase {
	public PropSelectionDisplay decorationDisplay; // Decoration Display
	public GameObject requirementsButton;

	public override void OnGameStateChanged(Dictionary<string, object> parms){
		base.OnGameStateChanged(parms);
	}
	
	public override void Init(){
		base.Init();

		requirementsButton.SetActive(true);
		iTween.MoveTo(requirementsButton, iTween.Hash(
			"position", new Vector3(345, 316, 0),
			"islocal", true,
			"time", 1f,
			"easetype", iTween.EaseType.easeInOutBack
			));

		decorationDisplay.Show();
	}

	public void HideReqButton(){
		iTween.MoveTo(requirementsButton, iTween.Hash(
				"position", new Vector3(345, 500, 0),
				"islocal", true,
				"time", 1f,
				"easetype", iTween.EaseType.easeInOutBack
				));
	}
}
