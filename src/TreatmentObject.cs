/*
 * Base class for drag-to-treat tools. Awake records the starting local position, keeps the
 * collider off until a subclass's show routine enables it, caches the drag item when it is a
 * DragItemOverCollider, and finds the two tool grids by name. Subclasses call Show to store the
 * controller and wire the meter, and ShowFinished and HideFinished to toggle the meter. Hide stops
 * hints and blocks input. Pressing sets the drag item's checking flag and cancels the delayed
 * tutorial sparkle.
 */
using UnityEngine;
using System.Collections;

public class TreatmentObject : CSMonoBehaviour {

	public bool isPremium = false;
	public DragItem dragItem = null; //can be null
	protected DragItemOverCollider dragOverCollider = null;
	public GameObject target;
	public DragIntersectMeter treatmentMeter;

	protected Vector3 startPos;
	protected PetVetGameStepBase controller;

	public bool showTutorial = true;

	/// <summary>
	/// Set by Hide and not cleared in this class.
	/// </summary>
	protected bool isHiding = false;

    protected UIGrid toolHoldingGrid;
    protected UIGrid toolEntryPointGrid;

    protected Transform toolParent;

    GameObject tool;

    protected Vector3 tweenDest = Vector3.zero;
    /// <summary>
    /// Default 0.75 s; subclasses may change it, which affects all later moves that read it.
    /// </summary>
    protected float tweenDur = 0.75f;

    #region implemented abstract members of MonoBehaviour

    public virtual void Awake()
	{
		startPos = transform.localPosition;
		GetComponent<Collider>().enabled = false;
		if ( dragItem is DragItemOverCollider )
		{
			dragOverCollider = (dragItem as DragItemOverCollider);
		}

        toolHoldingGrid = GameObject.Find("ToolHoldingGrid").GetComponent<UIGrid>();
        toolEntryPointGrid = GameObject.Find("ToolEntryPointGrid").GetComponent<UIGrid>();


    }

	public virtual void Show(PetVetGameStepBase sequence)
	{
		this.controller = sequence;
		if (treatmentMeter != null)
		{
			treatmentMeter.dragControl = this.dragItem;
		}
	}

	protected void ShowFinished()
	{
		if (treatmentMeter != null)
		{
			treatmentMeter.gameObject.SetActive(true);
		}
	}

	void OnPress(bool val)
	{
		// Unity object truth test: false when dragItem is unassigned or destroyed.
		if(dragItem)
		{
			dragItem.bIsChecking = val;
		}

		if (val)
		{
			StopTutorial();
		}
	}

	public virtual void Hide ()
	{
		StopTutorial();
		isHiding = true;
		GetComponent<Collider>().enabled = false;
	}

	protected void HideFinished()
	{
		if (treatmentMeter != null)
		{
			treatmentMeter.gameObject.SetActive(false);
		}
	}

    public void ShowTutorial()
    {
		if (showTutorial)
		{
			// Started by name so that StopTutorial can stop it by the same name.
			StartCoroutine("DelayTutorialShow");
		}
    }

    public void StopTutorial()
    {
        StopCoroutine("DelayTutorialShow");
        PetVetGameManager.Instance.tutorialManager.HideSparkle();
    }

    private IEnumerator DelayTutorialShow()
    {
        // If StopTutorial runs within this second, the sparkle never appears.
        yield return new WaitForSeconds(1); //wait for the drag to begin

		var offSet = new Vector3(0f, 0.5f, 0f);

       // With a DragItemOverCollider, the sparkle runs from its intersection collider to the
       // target; otherwise it marks the target alone.
       if (dragOverCollider != null)
       {
			var sparkleOrigin = dragOverCollider.intersectionCollider.gameObject.transform.position;
			var sparkleDest = target.transform.position;

        	PetVetGameManager.Instance.tutorialManager.ShowSparklePointToPoint(sparkleOrigin, sparkleDest, offSet);
        }
       else
			PetVetGameManager.Instance.tutorialManager.ShowSparklePointToPoint(target.transform.position, target.transform.position, offSet);
    }

    /// <summary>
    /// Reparents the object to the holding grid at that grid's position, then to the entry grid,
    /// and tweens it toward the entry grid's position. When the tween finishes, MoveComplete
    /// restores the parent remembered here.
    /// </summary>
    protected void MoveToGrid(GameObject objectToMove, UIGrid toGrid, UIGrid fromGrid)
    {
        //remember the parent
        toolParent = objectToMove.transform.parent;
        // toolParent and tool are shared with MoveComplete, so a second call before the tween ends
        // overwrites them.
        tool = objectToMove;

        //remove from parent grid
        objectToMove.transform.parent = toolHoldingGrid.transform;
        objectToMove.transform.position = toolHoldingGrid.transform.position;

        //add to new parent
        objectToMove.transform.parent = toolEntryPointGrid.transform;

        iTween.MoveTo(objectToMove, iTween.Hash("position", toolEntryPointGrid.transform.position, "time", 0.75f, "delay", 0f, "islocal", true, "easeType", "easeOutBack", "onComplete", "MoveComplete"));

    }

    /// <summary>
    /// Invoked by name through iTween's onComplete.
    /// </summary>
    private void MoveComplete()
    {
        tool.transform.parent = toolParent;
    }
    #endregion
}
