/*
 * Starts drags from items in the decoration picker. OnDragStart repeats the base drag checks and
 * then begins a normal drag, or copies the item when cloneOnDrag is set. The copy goes into
 * DecorPanel, gets a PropPlacement wired to the picker and this item's PetProp, takes over the
 * current touch and is registered as a decoration. OnDragEnd releases on the hovered object,
 * disables this component and undoes the placement if it ends at local y -230 or lower.
 */
using UnityEngine;

public class PropDragAndDrop : UIDragDropItem 
{
	public GameObject scrollableSelector;
	public int myDepth;
	public PropSelectionDisplay propSelectionScript;
	public Vector3 spawnScale;
	private GameObject DecorPanel;
	private GameObject clonedObjected;
	private PetProp petProp;

	private string tapPrefab = "Prefabs/PetVet/petVetDecorationTemplateChild";

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		DecorPanel = GameObject.Find("DecorPanel");
		petProp = this.gameObject.GetComponent<PetPropSelectionObject>().petProp;
	}

	/// <summary>
	/// Drag-and-drop start event function.
	/// </summary>
	public virtual void OnDragStart() 
	{
		Debug.Log("OnDragStart");
		// mTouchID is int.MinValue when no drag is active, so a second start during a drag is
		// ignored.
		if (!base.enabled || mTouchID != int.MinValue) return;

		if (restriction != Restriction.None)
		{
			if (restriction == Restriction.Horizontal)
			{
				Vector2 totalDelta = UICamera.currentTouch.totalDelta;
				// A horizontal restriction needs sideways movement at least as large as vertical
				// movement: a total delta of (10, 4) starts a drag, and (3, 8) does not. The
				// vertical case is the mirror.
				if (Mathf.Abs(totalDelta.x) < Mathf.Abs(totalDelta.y)) return;
			}
			else if (restriction == Restriction.Vertical)
			{
				Vector2 totalDelta = UICamera.currentTouch.totalDelta;
				if (Mathf.Abs(totalDelta.x) > Mathf.Abs(totalDelta.y)) return;
			}
			else if (restriction == Restriction.PressAndHold)
			{
				// Press-and-hold needs pressAndHoldDelay seconds to pass since the press.
				if (mPressTime + pressAndHoldDelay > RealTime.time) return;
			}
		}
		
		if (cloneOnDrag )
		{
			Debug.Log("cloneOnDrag");
		
			// Clone the scrollable item being cloned from

			Singleton<SoundManager>.Instance.PlayFX(SFXNames.AddDecoration, false);
			GameObject go2 = Instantiate(this.gameObject, transform.position, Quaternion.identity, DecorPanel.transform);
			go2.transform.position = this.gameObject.transform.position;
			go2.transform.localRotation = base.transform.localRotation;
			go2.transform.localScale = spawnScale;

			// Setup the new drag operation
			PropPlacement propScript = go2.AddComponent<PropPlacement>();
			propScript.wigglesAtStart = false;
			propScript.propSelection = propSelectionScript;
			propScript.petProp = petProp;
			// The copy's panel dragging is off while its components are set up, then turned back
			// on with its draggablePanel cleared.
			go2.GetComponent<UIDragPanelContents>().enabled = false;
			UIButtonColor uiButtonColor = go2.GetComponent<UIButtonColor>();
			if (uiButtonColor != null)
			{
				uiButtonColor.defaultColor = this.GetComponent<UIButtonColor>().defaultColor;
			}
			
			
			// Pointing the touch at the copy makes the rest of this gesture drag the copy instead
			// of the picker item.
			UICamera.currentTouch.dragged = go2;
			PropDragAndDrop uiDragScript2 = go2.GetComponent<PropDragAndDrop>();
			// Start is called by hand so the copy has DecorPanel and its PetProp before its drag
			// begins in this same frame.
			uiDragScript2.Start();
			uiDragScript2.OnDragDropStart();
			go2.GetComponent<UIDragPanelContents>().enabled = true;
			go2.GetComponent<UIDragPanelContents>().draggablePanel = null;
			clonedObjected = go2;
			go2.transform.parent = DecorPanel.transform;
			propSelectionScript.AddToDecorations(go2);
		}
		else
		{
			OnDragDropStart();
		}
	}

	/// <summary>
	/// Drag-and-drop drop event function.
	/// </summary>
	public virtual void OnDragEnd()
	{
		Debug.Log("OnDragEnd");
		if (!base.enabled || mTouchID != UICamera.currentTouchID) return;
		OnDragDropRelease(UICamera.hoveredObject);
		base.enabled = false;
	    // A drop at local y -250 is undone through the picker, while one at -200 stays.
	    if (transform.localPosition.y <= -230)
	    {
			propSelectionScript.Undo();
	    }
	}
}
