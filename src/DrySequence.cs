/*
 * Runs the drying step. Init opens the tool selector filtered to "Dryer" and listens for
 * ToolSelected notifications. The handler shows the dryer whose GameObject name matches the chosen
 * toolType, aimed at the pet. OnStepComplete drops the subscription and advances the game state.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrySequence : PetVetGameStepBase 
{
    public List<DryerObject> dryers;
    
    public override void OnGameStateChanged(Dictionary<string, object> parms)
    {
        
        base.OnGameStateChanged(parms);
    }
    public override void Init()
    {
        base.Init();
        ShowDryerSelection();
        NotificationCenter.Instance.SubscribeToEvent(PetVetNotificationNames.ToolSelected, this, OnToolSelectionHandler);
    }
    void ShowDryerSelection()
	{
		PetVetGameManager.Instance.toolSelector.Show("Dryer");
	}
    public override void OnStepComplete()
    {
        base.OnStepComplete();
        // Unsubscribing before StepGameState keeps later tool selections from reaching this step's
        // handler.
        NotificationCenter.Instance.UnsubscribeFromEvent(this, PetVetNotificationNames.ToolSelected);
        PetVetGameManager.Instance.StepGameState();
    }
    
    private void OnToolSelectionHandler(Dictionary<string, object> parms)
	{
		if(parms.ContainsKey("toolType"))
		{
			string selection = (string)parms["toolType"];
			
			// toolType must equal one dryer's GameObject name, because List.Find returns null when
			// none matches.
			DryerObject t = dryers.Find(x=>x.gameObject.name.Equals(selection));
			t.target = PetVetGameManager.Instance.petDisplayObject.gameObject;
			t.Show(this);   
			PetVetGameManager.Instance.toolSelector.Hide();
		}
		else
		{   
			Debug.LogError("TREATMENTSEQUENCE: Received notification of Tool Selected but no toolType was included");
		}
	}
}
