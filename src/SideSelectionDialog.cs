/*
 * A side dialog that slides on and off screen with iTween. It records a choice either when an item
 * is tapped or, when mustDragChoice is set, when an item is dropped on a target. A tap sets
 * lastSel to choiceType and slides the dialog away. A drop raycasts along the UI camera ray and
 * destroys the dragged item when any other hit object's name contains Draggable. Show and Hide
 * only start the slide; bShowing changes, and the object is deactivated, in the completion
 * callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SideSelectionDialog : BaseDialog, InputListener
{

    public Vector3 onScreenPosition;
    public Vector3 offScreenPosition;
    public float onScreenPositionRatio;
    public float offScreenPositionRatio;

    	
	private GameObject[] items;

    public bool mustDragChoice;
    public bool nonImportantChoice;

    public UIGrid gridToPopulate;
    public UIScrollView scrollView;

    public GameObject containerTexture;
    public bool draggableDecorator;
	
	// the flag for the variable dialogue (non-mix modifier dialoge)
	public bool variableDialogue;
	// the name of the local variable to be set after the dialogue
	public string variableDialogueVariable;

    public string choiceType;
    public string choiceTypeIteration;
    public string choiceIteration;
    

    public override void Start()
    {

        // Stretches the container art for 3:2 and 4:3 screens; other ratios keep the prefab's
        // scale.
        if (ResolutionManager.CalculatedAspectRatio == ResolutionManager.CSAspectRatio.ThreeByTwo)
        {
            containerTexture.transform.localScale = new Vector3(1.01f,1.01f,1.01f);            
        }
        else if (ResolutionManager.CalculatedAspectRatio == ResolutionManager.CSAspectRatio.FourByThree)
        {
            containerTexture.transform.localScale = new Vector3(1.23f, 1.10f, 1.23f);
        }

        base.transform.localScale = Vector3.one;
    
        // The dialog starts off screen, and Show slides it to onScreenPosition.
        base.transform.localPosition = offScreenPosition;
        populateDialog();

    }

    

    public void populateDialog()
    {
        if (gridToPopulate == null)
        {
            Debug.LogError("A scroll view is needed to display items");
            return;
        }
    }

    #region IInputListener implementation

    public void OnDragStart(GameObject obj)
    {

    }

    public void OnDragUpdate(GameObject obj)
    {

    }

    public void OnTap(GameObject obj)
    {
        // Taps are ignored when the choice must be made by dragging.
        if (mustDragChoice) return;
        mkDebug.LogWarning("Tapped " + GetObjectName(obj), null, DebugID.WARNING);
        // The recorded selection is choiceType itself, not the tapped item's name.
        lastSel = choiceType;
        if (!nonImportantChoice)
        {
            mkDebug.LogWarning("choicetype " + choiceType + choiceTypeIteration + ", " + GetObjectName(obj) + choiceIteration, null, DebugID.WARNING);
        }

        Hide();
    }

    

    public void Progress()
    {
        lastSel = choiceType;        

        Hide();
    }

    public void OnDragComplete(GameObject objSrc)
    {       

        // Only drag-mode dialogs handle drops. If the source's collider is off, it is turned back
        // on first.
        if (!mustDragChoice) return;

        InputHandler srcInput = objSrc.GetComponent<InputHandler>();
        if (!((objSrc.GetComponent<BoxCollider>()).GetComponent<Collider>().enabled))
        {
            (objSrc.GetComponent<BoxCollider>()).GetComponent<Collider>().enabled = true;

        }
        List<GameObject> allObjects = GetDstObjects(objSrc);

          bool deleteMe = false;
        string srcName = GetObjectName(objSrc);
       
        foreach ( GameObject obj in allObjects)
        {         
            
            string dstName = GetObjectName(obj);
            // Any hit object whose name contains Draggable marks the drop as accepted, and the
            // source is destroyed after the loop.
            if (dstName.Contains("Draggable"))
            {
                deleteMe = true;
            }
            
            Debug.LogError("Destination name " + dstName + " and " + choiceType);
        }

        if (deleteMe)
        {            
            Destroy(objSrc);
        }
        
    }

    private List<GameObject> GetDstObjects(GameObject objSrc)
    {
        List<GameObject> lstDstObjects = new List<GameObject>();
        RaycastHit[] hits = Physics.RaycastAll(UICamera.currentRay);
        for (int i = 0; i < hits.Length; i++)
        {
            GameObject objDst = hits[i].collider.gameObject;

            // Hits with the same name as the source are skipped, which excludes the dragged object
            // itself.
            if (objDst.name.Equals(objSrc.name)) continue;

            lstDstObjects.Add(objDst);
        }
        return lstDstObjects;
    }

    private string GetObjectName(GameObject obj)
    {
        string name = obj == null ? String.Empty : obj.name;
        // Strips one or two "(Clone)" suffixes of 7 characters each, so Sprinkles(Clone)(Clone)
        // and Sprinkles(Clone) both give Sprinkles. A null object gives an empty name.
        if (name.EndsWith("(Clone)(Clone)"))
		{
            return name.Remove(name.Length - 14);
		}
        if( name.EndsWith("(Clone)"))
		{
           return name.Remove(name.Length - 7);
		}
		return name;
    }

    public void OnDragRotationComplete(GameObject obj) { }

    public void OnCycleComplete(GameObject obj) { }

    public void OnNothing(GameObject obj) { }

    #endregion IInputListener implementation

    public override void Show()
    {
        // Slides to onScreenPosition over 0.75 seconds; bShowing becomes true only when
        // OnShowFinish runs at the end.
        iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "position", onScreenPosition, "time", 0.75f,
                                              "easeType", "easeInOutQuad", "onComplete", "OnShowFinish"));
    }

    public override void Hide()
    {
        iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "position", offScreenPosition, "time", 0.75f,
                                              "easeType", "easeInOutQuad", "onComplete", "OnHideFinish"));
        Singleton<SoundManager>.Instance.PlayFX(SFXNames.ScreenSlideIn2);
    }

    public void OnShowFinish()
    {
        bShowing = true;
    }

    public void OnHideFinish()
    {
        bShowing = false;
        // The object is deactivated only once the slide off screen has finished.
        gameObject.SetActive(false);
    }
}
