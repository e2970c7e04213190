// Stand-in for NGUI's UIDragDropItem, in the game's customised form (a CSMonoBehaviour; OnPress and OnDragDropStart
// public; disableOnDropping, doNotDisableColliderOnDrag). The OnPress / OnDragStart / OnDrag / OnDragEnd messages run
// the drag: the start (after the restriction check; on a copy when cloneOnDrag) takes the touch and switches off the
// item's collider and drag-scrolling, each drag moves it by the delta in UI units, the end releases it onto
// UICamera.hoveredObject: back to the parent it was dragged from, collider and drag-scrolling as before.
using UnityEngine;

public class UIDragDropItem : CSMonoBehaviour
{
    public enum Restriction { None, Horizontal, Vertical, PressAndHold }

    public Restriction restriction = Restriction.None;
    public bool cloneOnDrag = false;
    public float pressAndHoldDelay = 1f;
    // After the drop the item's drag-scrolling stays off (a placed copy no longer scrolls the list it came from).
    public bool disableOnDropping = false;
    // The collider stays on while the item is dragged.
    public bool doNotDisableColliderOnDrag = false;

    [System.NonSerialized] protected int mTouchID = int.MinValue;
    [System.NonSerialized] protected float mPressTime = 0f;
    [System.NonSerialized] protected Transform mParent;
    [System.NonSerialized] protected UIRoot mRoot;
    [System.NonSerialized] Collider mOffCollider;
    [System.NonSerialized] UIDragScrollView mOffScroll;

    protected virtual void Start() { mRoot = NGUITools.FindInParents<UIRoot>(transform); }

    public virtual void OnPress(bool isPressed) { if (isPressed) mPressTime = RealTime.time; }

    void OnDragStart()
    {
        if (!enabled || mTouchID != int.MinValue) return;
        Vector2 d = UICamera.currentTouch.totalDelta;
        if (restriction == Restriction.Horizontal && Mathf.Abs(d.x) < Mathf.Abs(d.y)) return;
        if (restriction == Restriction.Vertical && Mathf.Abs(d.x) > Mathf.Abs(d.y)) return;
        if (restriction == Restriction.PressAndHold && mPressTime + pressAndHoldDelay > RealTime.time) return;

        if (cloneOnDrag)
        {
            // The copy takes over the touch; the original stays where it is.
            GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            UIButtonColor bc = clone.GetComponent<UIButtonColor>();
            if (bc != null) bc.defaultColor = GetComponent<UIButtonColor>().defaultColor;
            UICamera.currentTouch.dragged = clone;
            UIDragDropItem item = clone.GetComponent<UIDragDropItem>();
            item.Start();
            item.OnDragDropStart();
        }
        else OnDragDropStart();
    }

    void OnDrag(Vector2 delta)
    {
        if (!enabled || mTouchID != UICamera.currentTouchID) return;
        OnDragDropMove((Vector3)delta * (mRoot != null ? mRoot.pixelSizeAdjustment : 1f));
    }

    void OnDragEnd()
    {
        if (!enabled || mTouchID != UICamera.currentTouchID) return;
        OnDragDropRelease(UICamera.hoveredObject);
    }

    public virtual void OnDragDropStart()
    {
        mOffScroll = GetComponent<UIDragScrollView>();
        if (mOffScroll != null && mOffScroll.enabled) mOffScroll.enabled = false; else mOffScroll = null;
        mOffCollider = doNotDisableColliderOnDrag ? null : GetComponent<Collider>();
        if (mOffCollider != null && mOffCollider.enabled) mOffCollider.enabled = false; else mOffCollider = null;

        mTouchID = UICamera.currentTouchID;
        mParent = transform.parent;
        mRoot = NGUITools.FindInParents<UIRoot>(mParent);
        Vector3 pos = transform.localPosition;
        pos.z = 0f;
        transform.localPosition = pos;

        // Nothing else may move it while it is dragged.
        TweenPosition tp = GetComponent<TweenPosition>();
        if (tp != null) tp.enabled = false;
        SpringPosition sp = GetComponent<SpringPosition>();
        if (sp != null) sp.enabled = false;
    }

    protected virtual void OnDragDropMove(Vector3 delta) { transform.localPosition += delta; }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
        mTouchID = int.MinValue;
        if (mOffCollider != null) mOffCollider.enabled = true;
        mOffCollider = null;
        if (mOffScroll != null && !disableOnDropping) mOffScroll.enabled = true;
        mOffScroll = null;

        if (mParent != null && transform.parent != mParent)
        {
            transform.parent = mParent;
            NGUITools.MarkParentAsChanged(gameObject);
        }
        UIGrid grid = NGUITools.FindInParents<UIGrid>(transform.parent);
        if (grid != null) grid.repositionNow = true;
    }
}
