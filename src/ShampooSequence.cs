/*
 * Runs the shampoo step. Picking a shampoo from a selection list sets the bubble prefab and
 * attaches a TextureInputListener to the pet's Animator/Body. Each touch position reported by the
 * listener becomes a bubble unless one already sits within minDistForSpawn. The fill meter tracks
 * bubbles against the pet's numBubblesToCover, and reaching that count completes the step, hands
 * the bubble list to RinseSequence and advances the game state.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShampooSequence : PetVetGameStepBase 
{
    public GameObject bubblePrefab;
    public GameObject[] bubblePrefabs;
    
    TextureInputListener textureInput;
	public GenericItemSelectionDisplay shampooSelection;
	
	public RinseSequence rinseSequenceRef;
    public FillMeter fillMeter;
    bool isPlayingSound;
    
    List<GameObject> bubbles;
    float minDistForSpawn = 25;
	
	public override void Init()
	{
		base.Init();
		
		PetVetGameManager.Instance.PlayPetSound(true);
		
		shampooSelection.Show();
		shampooSelection.onHide = ShampooSelected;
	}
    /// <summary>
    /// Does not call the base handler; when the current step number equals Step, it replays Init's
    /// pet sound and shampoo list.
    /// </summary>
    public override void OnGameStateChanged(Dictionary<string, object> parms)
    {
        if (PetVetGameManager.Instance.CurrentGameStepNumber == Step)
        {
            PetVetGameManager.Instance.PlayPetSound(true);

            shampooSelection.Show();
            shampooSelection.onHide = ShampooSelected;
        }
    }
	
	void ShampooSelected(string style)
	{
		// Setting i to count ends the loop at the first prefab whose name equals style; with no
		// match, bubblePrefab keeps its previous value.
		for(int i = 0, count = bubblePrefabs.Length; i < count; i++)
		{
			if(bubblePrefabs[i].name.Equals(style))
			{
				bubblePrefab = bubblePrefabs[i];
				i = count;
			}
		}
		
		StartShampooing();
		
	}

	public void StartShampooing()
	{
        // The pet's collider stays off while bubbles are painted and is turned back on in
        // OnStepComplete.
        PetVetGameManager.Instance.petDisplayObject.GetComponent<Collider>().enabled = false;
        PetVetGameManager.Instance.tutorialManager.ShowHint(PetVetTutorialManager.eStep.SHAMPOO, true, PetVetGameManager.Instance.petDisplayObject.transform.position);
        textureInput = PetVetGameManager.Instance.petDisplayObject.transform.FindChild("Animator").FindChild("Body").gameObject.AddComponent<TextureInputListener>();

        textureInput.touchingCallback = TextureDraggedOver;
        textureInput.touchStopCallback = OnTouchStop;

        // A fresh list for each run; OnStepComplete passes this same list object to RinseSequence,
        // which removes entries as they are rinsed.
        bubbles = new List<GameObject>();

        fillMeter.gameObject.SetActive(true);
        fillMeter.bIsChecking = true;
    }
    
    public void TextureDraggedOver(Vector3 pos)
    {
        // The hint is dismissed on the first touch, while no bubble exists yet.
        if(bubbles.Count==0)
        {
            PetVetGameManager.Instance.tutorialManager.ShowHint(PetVetTutorialManager.eStep.SHAMPOO, false);
        }
        
        if(!isPlayingSound)
        {
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.Shampoo, true);
            isPlayingSound = true;
        }
    	// Bubbles are children of this object and are compared by localPosition, so the point is
    	// converted to local space and 25 is a local-space distance.
    	pos = this.transform.InverseTransformPoint(pos);
		
    	bool canSpawn = true;
    	
        //Prevent spawning too close to existing bubble    
        for(int i = 0; i < bubbles.Count; i++)
        {
            if(Vector3.Distance(pos, bubbles[i].transform.localPosition) < minDistForSpawn)
                canSpawn = false;                
        }
        
    	if(canSpawn)
    	{
    	    GameObject g = Instantiate(bubblePrefab);
        	g.transform.parent = this.gameObject.transform;
        	g.transform.localScale = Vector3.one;
         	g.transform.localPosition = pos;
        	g.gameObject.SetActive(true);
        	g.GetComponent<Collider>().enabled = false;
            bubbles.Add(g);
            int bubblesToCover = PetVetGameManager.Instance.petDisplayObject.numBubblesToCover;
            // With numBubblesToCover 40, the tenth bubble sets currFill to 10/40 = 0.25, and the
            // fortieth completes the step.
            fillMeter.currFill = (float)bubbles.Count/(float)bubblesToCover ;
            if(bubbles.Count>=bubblesToCover)
            {
                fillMeter.bIsChecking = false ;
                OnStepComplete();
            }
            
        }
    }
    
    public void OnTouchStop()
    {
        Singleton<SoundManager>.Instance.StopFX(SFXNames.Shampoo);
        isPlayingSound = false;
    }
    
    public override void OnStepComplete()
    {
        base.OnStepComplete();
        textureInput.enabled = false;
        PetVetGameManager.Instance.petDisplayObject.GetComponent<Collider>().enabled = true;
        rinseSequenceRef.bubbles = bubbles;
        PetVetGameManager.Instance.StepGameState();
        OnTouchStop();
        fillMeter.gameObject.SetActive(false);
        


    }




}
