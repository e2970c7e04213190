/*
 * Runs the brushing step. Init opens the tool selector for brushes and listens for ToolSelected.
 * The handler finds the brush whose GameObject name equals the sent toolType, aims it at the pet
 * and shows it. OnStepComplete waits half a second before it unsubscribes and advances the game
 * state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BrushSequence : PetVetGameStepBase {
	public List<BrushObject> brushes; // brush options
	
	public override void OnGameStateChanged(Dictionary<string, object> parms){
		base.OnGameStateChanged(parms);
	}
	
	public override void Init(){
		base.Init();
		
		ShowBrushSelection();
		NotificationCenter.Instance.SubscribeToEvent(PetVetNotificationNames.ToolSelected, this, OnToolSelectionHandler);
	}
	
	private void ShowBrushSelection() {
		PetVetGameManager.Instance.toolSelector.Show("Brush");
	}

	public override void OnStepComplete (){
		// The delay goes through Invoke by method name, so renaming StepComplete would stop the
		// step from advancing.
		Invoke ("StepComplete", 0.5f);
	}

	void StepComplete(){
		base.OnStepComplete();

		NotificationCenter.Instance.UnsubscribeFromEvent(this, PetVetNotificationNames.ToolSelected);
		PetVetGameManager.Instance.StepGameState();
	}

	// getting events back from tool selector
	private void OnToolSelectionHandler(Dictionary<string, object> parms) {
		// Without toolType the handler only logs, and the selector stays open.
		if(parms.ContainsKey("toolType")){
			string selection = (string) parms["toolType"];
			
			BrushObject brush = brushes.Find(x => x.gameObject.name.Equals(selection));			
			brush.target = PetVetGameManager.Instance.petDisplayObject.gameObject;
			brush.Show(this);
			
			PetVetGameManager.Instance.toolSelector.Hide();
		} else {
			Debug.LogError("TREATMENTSEQUENCE: Received notification of Tool Selected but no toolType was included");
		}
	}
}
