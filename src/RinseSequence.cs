/*
 * Runs the rinse step on the bubble list handed over by ShampooSequence. Init wires each bubble's
 * onRinse and enables its collider, then brings in the shower head. Each rinsed bubble is removed
 * and destroyed. Once none remain, the shower head hides, and that in turn calls OnStepComplete.
 */
using System.Collections.Generic;
using UnityEngine;

public class RinseSequence : PetVetGameStepBase 
{
    public List<GameObject> bubbles;
    
    public ShowerHead showerhead;
    
    public override void OnGameStateChanged(Dictionary<string, object> parms)
    {
        base.OnGameStateChanged(parms);
    }
    public override void Init()
    {
        base.Init();
        if(bubbles == null)
        {
            Debug.LogError("RINSESEQUENCE: Did not receive a list of bubble objects from ShampooSequence");
            return;
        }
            
        for(int i = 0; i < bubbles.Count; i++)
        {
            bubbles[i].GetComponent<BubbleScript>().onRinse = BubbleRinsed;
            bubbles[i].GetComponent<Collider>().enabled = true;
        }
        
        showerhead.Show(this);
        
    }
    public override void OnStepComplete()
    {
        base.OnStepComplete();
      
        
        PetVetGameManager.Instance.StepGameState();
    }
    
    void BubbleRinsed(GameObject bubble)
    {
        Debug.Log(" BubbleRinsed RinseSequence ");
        // The Contains check ignores bubbles already removed or never in the list.
        if(bubbles.Contains(bubble))
        {
            bubbles.Remove(bubble);
            Destroy(bubble);
            
            if(bubbles.Count == 0)
                showerhead.Hide();
        }
    }


}
