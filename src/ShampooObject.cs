/*
 * A shampoo tool that lays bubbles wherever its bubblePoint passes over something on layerMask.
 * Once the show tween ends, Update casts a 2D ray every frame. It spawns a bubble into the
 * ShampooGenericSequence's list unless the hit is already a bubble or an existing bubble lies
 * within minDistForSpawn. Drag messages loop the shampoo sound, and Hide stops sound, spawning and
 * input before tweening back to startPos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShampooObject : TreatmentObject 
{
    public string style;
    public Transform bubblePoint;
    public LayerMask layerMask;
    public GameObject bubblePrefab;

    ShampooGenericSequence sequence;
    bool bShowing;
    bool bIsPlayingSound;
    float minDistForSpawn = .07f;
    
    
    /// <summary>
    /// Caches the start position and the two tool grids by name, and keeps the collider off until
    /// ShowRoutine enables it.
    /// </summary>
    public virtual void Awake()
    {
        startPos = transform.localPosition;
		
		GetComponent<Collider>().enabled = false;
		
		if(dragItem is DragItemOverCollider)
            dragOverCollider = dragItem as DragItemOverCollider;
		
		toolHoldingGrid = GameObject.Find("ToolHoldingGrid").GetComponent<UIGrid>();
		toolEntryPointGrid = GameObject.Find("ToolEntryPointGrid").GetComponent<UIGrid>();
    }
    public override void Show (PetVetGameStepBase sequence)
    {
       
        base.Show(sequence);
        
        // Show must receive a ShampooGenericSequence, since the as cast gives null otherwise and
        // Update reads sequence.bubbles.
        this.sequence = sequence as ShampooGenericSequence;
        
        StartCoroutine(ShowRoutine());
    }
    
    IEnumerator ShowRoutine()
    {
        
		
		
		//Tween to target position	
		tweenDest = startPos;
        tweenDest.y = PetVetGameManager.Instance.petDisplayObject.transform.localPosition.y;
		MoveToGrid(transform.gameObject, toolEntryPointGrid, toolHoldingGrid);
        yield return new WaitForSeconds(tweenDur);
        // bShowing gates Update, OnDrag and OnDragEnd, so nothing spawns or sounds before the tool
        // has arrived.
        bShowing = true;
        //Enable drag over collider
        
        GetComponent<Collider>().enabled = true;
    }
    void Update()
    {
        if(!bShowing)
            return;
        
       RaycastHit2D rayHit = Physics2D.Raycast(bubblePoint.position, Vector3.forward, Mathf.Infinity, layerMask);
       
    	if(rayHit)
     	{
     	    bool canSpawn = true;
    	    if(sequence.bubbles.Contains(rayHit.collider.gameObject))
    	        canSpawn = false;
    	        
    	    //Prevent spawning too close to existing bubble    
    	    Vector3 newScreenPos = bubblePoint.transform.position - Vector3.forward * bubblePoint.position.z; //Flatten to 2d space because we are taking raycast through 3d space
    	    for(int i = 0; i < sequence.bubbles.Count; i++)
    	    {
    	        // The candidate point and each bubble, placed at z 0 by CreateBubble, share z 0,
    	        // so the 0.07 world-unit check is a flat 2D distance.
    	        if(Vector3.Distance(newScreenPos, sequence.bubbles[i].transform.position) < minDistForSpawn)
    	            canSpawn = false;                
    	    }
    	    
        	if(canSpawn)
     	        CreateBubble(rayHit);
        	    
        }
    }
    
    void CreateBubble(RaycastHit2D hit)
    {

    	GameObject g = Instantiate(bubblePrefab);
        // Spawns at bubblePoint with z zeroed, the same point the spacing check used.
        g.transform.position = bubblePoint.transform.position - Vector3.forward * bubblePoint.position.z;
        
    	g.transform.parent = sequence.gameObject.transform;
    	g.transform.localScale = Vector3.one;
    	g.gameObject.SetActive(true);
    	g.GetComponent<Collider>().enabled = false;
        sequence.bubbles.Add(g);
        sequence.OnBubbleCreated();
    }

    public virtual void Hide()
    {
		
		bShowing = false;
		
		GetComponent<Collider>().enabled = false;
		GetComponent<UIDragObject>().enabled = false;
        // Stops the looped shampoo sound only if OnDrag started it, keeping the flag in step with
        // SoundManager.
        if(bIsPlayingSound)
        {
            Singleton<SoundManager>.Instance.StopFX(SFXNames.Shampoo);
            bIsPlayingSound = false;
        }
        PetVetGameManager.Instance.petDisplayObject.Shed(false);
        base.Hide();
        StartCoroutine(HideRoutine());       
    }
    IEnumerator HideRoutine()
	{
		yield return new WaitForSeconds(tweenDur);
		//Tween to target position	
		iTween.MoveTo(gameObject, iTween.Hash("position", startPos, "time", tweenDur, "delay", 0f, "islocal", true, "easeType", "easeOutBack" ) );
		yield return new WaitForSeconds(tweenDur);
	}
	
	public void OnDrag(object data)
	{
        if(!bShowing)
            return;
        // OnDrag arrives repeatedly during a drag, and the flag keeps the looped sound from being
        // started more than once.
        if(!bIsPlayingSound)
        {
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.Shampoo, true);
            bIsPlayingSound = true;
          
        }
           	
	}
	void OnDragEnd()
	{
        if(!bShowing)
            return;
        if(bIsPlayingSound)
        {
            Singleton<SoundManager>.Instance.StopFX(SFXNames.Shampoo);
            bIsPlayingSound = false;
        }
	}
}
