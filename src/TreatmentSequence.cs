/*
 * Runs the treatment step. Unless Skip is set, Init opens the bandage list, and choosing a style
 * starts the bandage area that matches the current pain point, with OnStepComplete as its finish
 * callback. Tool-selector notifications show an ice bag or a thermometer depending on the current
 * treatment type. OnStepComplete silences the pet, drops the notification subscription and
 * advances the game state.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreatmentSequence : PetVetGameStepBase 
{
    
    public StethoscopeObject stethoscope;
	public List<IceBagObject> iceBags;
	
	public IceBagObject icePack;
	
	public List<ThermometerObject> thermometers;
	
	public GenericItemSelectionDisplay bandageSelection;
	public GenericItemSelectionDisplay IcePackSelection;

    Texture IceTex;
   
    public override void OnGameStateChanged(Dictionary<string, object> parms)
    {
        base.OnGameStateChanged(parms);
        
       
    }
    
    public override void Init()
    {
        base.Init();   
        if(!Skip)
        {
            ShowBandageSelection();
        }
        
    }
    
    void ShowBandageSelection()
	{
		bandageSelection.Show();
		bandageSelection.onHide = BandageSelected;
	}
	void BandageSelected(string style)
	{
		if(PetVetGameManager.Instance.currentPainPoint != null)
		{
			foreach(BandageArea area in PetVetGameManager.Instance.petDisplayObject.bandageAreas)
			{
				// currentPainPoint is compared after a cast to ePainPosition; with no pain point
				// set, no area starts but the bandage voice line still plays.
				if(area.painPoint == (PetVetGameManager.ePainPosition)PetVetGameManager.Instance.currentPainPoint)
				{
					area.Init(OnStepComplete, style);
					// Only the first matching area is started, so area second area with the same pain
					// point is ignored.
					break;
				}
			}
			
		}
		
		Singleton<SoundManager>.Instance.PlayVO(PetVetVONames.GetBandageStart());
	}
	void ShowIcePackSelection()
	{
        Debug.Log("ShowIcePackSelection Ice callback");
		Destroy(this.stethoscope.gameObject);
		PetVetGameManager.Instance.toolSelector.Show("Ice");
		NotificationCenter.Instance.SubscribeToEvent(PetVetNotificationNames.ToolSelected, this, OnToolSelectionHandler);
		
		// IcePackSelected only stores the texture, which is applied when the ice bag is shown in
		// OnToolSelectionHandler.
		IcePackSelection.onHidePassTexture = IcePackSelected;
	}


    void IcePackSelected(Texture tex)
    {   
        IceTex = tex;
        Debug.Log("Ice callback");
   
    }	
	
	void ShowStethoscope()
	{
		stethoscope.target = PetVetGameManager.Instance.petDisplayObject.chestObject;
		
		stethoscope.Show(this);
	}
	void ShowThermometerSelection()
	{
		Destroy(this.stethoscope.gameObject);
		PetVetGameManager.Instance.toolSelector.Show("Thermometer");
		NotificationCenter.Instance.SubscribeToEvent(PetVetNotificationNames.ToolSelected, this, OnToolSelectionHandler);	
	}
    
    public override void OnStepComplete()
    {
        base.OnStepComplete();
        PetVetGameManager.Instance.PlayPetSound(false);   
        NotificationCenter.Instance.UnsubscribeFromEvent(this, PetVetNotificationNames.ToolSelected);
        PetVetGameManager.Instance.StepGameState();
    }

	public void OnToolSelectionHandler(Dictionary<string, object> parms)
	{
		if(parms.ContainsKey("toolType"))
		{
			string selection = (string)parms["toolType"];
			
			TreatmentObject tool;
			// The ice branch ignores the selection name and always shows the bag named "Large",
			// aimed at the pet's back and textured with IceTex.
			if(PetVetGameManager.Instance.currentTreatmentType == PetVetGameManager.eTreatmentType.ICE_PACK)
			{
				tool = iceBags.Find(x=>x.gameObject.name.Equals("Large"));
				tool.target = PetVetGameManager.Instance.petDisplayObject.backObject;
               
				tool.GetComponent<UITexture>().mainTexture = IceTex;
				tool.Show(this); 
				
				PetVetGameManager.Instance.toolSelector.Hide();
				return;
			}	
			else if(PetVetGameManager.Instance.currentTreatmentType == PetVetGameManager.eTreatmentType.THERMOMETER)
			{ 
				// The thermometer branch uses the selected name, so toolType must match one
				// thermometer's GameObject name; the thermometer is aimed at the pet's head.
				tool = thermometers.Find(x=>x.gameObject.name.Equals(selection));
				tool.target = PetVetGameManager.Instance.petDisplayObject.headObject;
				
				tool.Show(this);  
				
				// Both branches hide the selector; for any other treatment type the handler does
				// nothing and the selector stays open.
				PetVetGameManager.Instance.toolSelector.Hide();	
				return;
			}		
		
		}
		else
		{   
			Debug.LogError("TREATMENTSEQUENCE: Received notification of Tool Selected but no toolType was included");
		}
	}

}
