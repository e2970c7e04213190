/*
 * Drag handler for decoration items, replacing UIDragDropItem's drag start and end. With
 * cloneOnDrag, starting a drag leaves the original in the selector. Instead it spawns a clone,
 * sets it up as a single-use DecorDragDrop and hands the current touch to it. On release, the
 * dragged item stops using this script, is registered with the selector and is reparented under
 * the frosting setup's DecorPanel.
 */
using UnityEngine;

public class DecorDragAndDrop : UIDragDropItem
{
    public GameObject scrollableSelector;
    public int myDepth;
    public SideSelectionDialogDecoration decorationScript;

    protected override void Start()
    {
        base.Start();
    }

    public virtual void OnDragStart ()
    {
        // Ignored while disabled or while another touch already owns this drag.
        if (!base.enabled || mTouchID != int.MinValue) return;
        
        // Horizontal needs |dx| >= |dy| and Vertical needs |dx| <= |dy|; PressAndHold waits until
        // pressAndHoldDelay has passed since the press.
        if (restriction != Restriction.None)
        {
            if (restriction == Restriction.Horizontal)
            {
                Vector2 delta = UICamera.currentTouch.totalDelta;
                if (Mathf.Abs(delta.x) < Mathf.Abs(delta.y)) return;
            }
            else if (restriction == Restriction.Vertical)
            {
                Vector2 delta = UICamera.currentTouch.totalDelta;
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) return;
            }
            else if (restriction == Restriction.PressAndHold)
            {
                if (mPressTime + pressAndHoldDelay > RealTime.time) return;
            }
        }

        if (cloneOnDrag)
        {
            IngredientLockController ilc = GetComponent<IngredientLockController>();
            if (ilc != null)
            {
                IngredientTracker.TrackIngredientUsed(ilc.ingredientRef);
            }
            // The clone copies position, rotation and scale. Turning off UIDragPanelContents makes
            // the clone drag itself rather than scroll the panel.
            GameObject clone = NGUITools.AddChild(this.transform.parent.gameObject, gameObject);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            DecorDragDrop DDD = clone.AddComponent<DecorDragDrop>();
            DDD.wigglesAtStart = false;
            DDD.disableOnDropping = true;
            DDD.doNotDisableColliderOnDrag = true;
            DDD.cloneOnDrag = false;
            clone.GetComponent<UIDragPanelContents>().enabled = false;
            UIButtonColor uibc = clone.GetComponent<UIButtonColor>();
            if(uibc!=null)
            uibc.defaultColor = this.GetComponent<UIButtonColor>().defaultColor;
            // The live touch now drags the clone; its Start and OnDragDropStart are called
            // directly instead of waiting for Unity to run Start.
            UICamera.currentTouch.dragged = clone;
            DecorDragAndDrop DDAD = clone.GetComponent<DecorDragAndDrop>();
            DDAD.Start();
            DDAD.OnDragDropStart();
            DecorDragDrop DD = this.GetComponent<DecorDragDrop>();
            if (DD != null)
            {
                DD.findDepth();

                this.GetComponent<UITexture>().depth = DD.depthToChangeTo();
            }
            // Belt textures get the clone's widget sized to the texture's native size, with a
            // matching auto-sized collider.
            if (this.GetComponent<UITexture>().mainTexture.name.Contains("Belt"))
            {
                clone.GetComponent<UITexture>().autoResizeBoxCollider = true;
                clone.GetComponent<UITexture>().width = this.GetComponent<UITexture>().mainTexture.width;
                clone.GetComponent<UITexture>().height = this.GetComponent<UITexture>().mainTexture.height;
            }
            decorationScript.AddToDecorations(clone);
        }
        else OnDragDropStart();
    }

    public virtual void OnDragEnd ()
    {
        // Only the touch that started the drag can end it.
        if (!base.enabled || mTouchID != UICamera.currentTouchID) return;
        
        OnDragDropRelease(UICamera.hoveredObject);
        // Disabling the script after the drop keeps a placed decoration from starting another drag
        // through it.
        this.GetComponent<DecorDragAndDrop>().enabled = false;
        if(scrollableSelector!=null)
        {
            scrollableSelector.GetComponent<SideSelectionDialogDecoration>().decorations.Add(this.gameObject);
        }
        DecorDragDrop DD = this.GetComponent<DecorDragDrop>();
        DD.findDepth();
        if (DD.wigglesAtDrop)
        {
            DD.wigglesAtDrop = false;
            DD.tweenDance();
        }
        this.GetComponent<UITexture>().depth = this.GetComponent<DecorDragDrop>().depthToChangeTo();
        this.gameObject.transform.parent = Singleton<GameSessionManager>.Instance.FrostingSetup.transform.FindChild("DecorPanel");
    }
}
