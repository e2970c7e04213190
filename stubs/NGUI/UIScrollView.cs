// Stand-in for NGUI's UIScrollView: moves its panel's content (its transform, with the clip offset moved the other
// way) by drags along its movement axes, keeps the content within the clip area if asked, and places it by drag
// amount (ResetPosition: back to the start). Momentum and springs are not kept: restricting moves at once.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits = false;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public OnDragNotification onDragStarted, onDragFinished;

    [System.NonSerialized] public bool isDragging = false;
    [System.NonSerialized] protected UIPanel mPanel;
    [System.NonSerialized] protected bool mPressed = false;

    public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
    public bool canMoveHorizontally => movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f);
    public bool canMoveVertically => movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f);

    // The content's widgets, in the scroll view's space.
    public Bounds bounds => NGUIMath.CalculateRelativeWidgetBounds(transform, transform);

    public virtual bool shouldMove
    {
        get
        {
            if (!disableDragIfFits) return true;
            Bounds b = bounds; Vector4 clip = panel.finalClipRegion;
            return (canMoveHorizontally && b.size.x > clip.z) || (canMoveVertically && b.size.y > clip.w);
        }
    }

    public virtual void UpdateScrollbars(bool recalculateBounds) { }   // no scroll bars are modelled

    // x, y in 0..1: 0 shows the content's left / top edge, 1 its right / bottom edge.
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (panel == null) return;
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y) return;
        Vector4 clip = mPanel.finalClipRegion;
        float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
        float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
        if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            left -= mPanel.clipSoftness.x; right += mPanel.clipSoftness.x;
            bottom -= mPanel.clipSoftness.y; top += mPanel.clipSoftness.y;
        }
        float ox = Mathf.Lerp(left, right, x), oy = Mathf.Lerp(top, bottom, y);
        if (!updateScrollbars)
        {
            Vector3 pos = transform.localPosition;
            if (canMoveHorizontally) pos.x += clip.x - ox;
            if (canMoveVertically) pos.y += clip.y - oy;
            transform.localPosition = pos;
        }
        if (canMoveHorizontally) clip.x = ox;
        if (canMoveVertically) clip.y = oy;
        Vector4 cr = mPanel.baseClipRegion;
        mPanel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
        if (updateScrollbars) UpdateScrollbars(false);
    }

    // Back to the start given by contentPivot (top-left by default).
    public void ResetPosition()
    {
        if (!NGUITools.GetActive(this)) return;
        Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
        SetDragAmount(pv.x, 1f - pv.y, false);
        SetDragAmount(pv.x, 1f - pv.y, true);
    }

    // Moves the content and the clip offset together, so the visible area stays on screen.
    public virtual void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x; co.y -= relative.y;
        mPanel.clipOffset = co;
        UpdateScrollbars(false);
    }

    public bool RestrictWithinBounds(bool instant) => RestrictWithinBounds(instant, true, true);

    // Moves the content back inside the clip area; true if it had to move.
    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        if (panel == null) return false;
        Bounds b = bounds;
        Vector4 cr = mPanel.finalClipRegion;
        float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
        Vector2 minA = new Vector2(cr.x - hx, cr.y - hy), maxA = new Vector2(cr.x + hx, cr.y + hy);
        if (mPanel.clipping == UIDrawCall.Clipping.SoftClip) { minA += mPanel.clipSoftness; maxA -= mPanel.clipSoftness; }
        Vector3 c = Vector3.zero;
        float cx = b.size.x - (maxA.x - minA.x), cy = b.size.y - (maxA.y - minA.y);
        if (cx > 0) { minA.x -= cx; maxA.x += cx; }
        if (cy > 0) { minA.y -= cy; maxA.y += cy; }
        if (b.min.x < minA.x) c.x += minA.x - b.min.x;
        if (b.max.x > maxA.x) c.x -= b.max.x - maxA.x;
        if (b.min.y < minA.y) c.y += minA.y - b.min.y;
        if (b.max.y > maxA.y) c.y -= b.max.y - maxA.y;
        if (!horizontal || !canMoveHorizontally) c.x = 0f;
        if (!vertical || !canMoveVertically) c.y = 0f;
        if (c.sqrMagnitude <= 0.1f) return false;
        MoveRelative(c);
        return true;
    }

    // Called by UIDragScrollView on OnPress.
    public void Press(bool pressed)
    {
        if (!enabled || !NGUITools.GetActive(gameObject)) return;
        if (pressed) { mPressed = true; return; }
        mPressed = false;
        if (restrictWithinPanel && mPanel != null && mPanel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(dragEffect == DragEffect.None);
        if (isDragging) { isDragging = false; onDragFinished?.Invoke(); }
    }

    // Called by UIDragScrollView on OnDrag: the touch's delta (screen pixels) in UI units, along the movement axes.
    public void Drag()
    {
        if (!enabled || !mPressed || !shouldMove || UICamera.currentTouch == null) return;
        if (!isDragging) { isDragging = true; onDragStarted?.Invoke(); }
        UIRoot rt = NGUITools.FindInParents<UIRoot>(gameObject);
        Vector2 d = UICamera.currentTouch.delta * (rt != null ? rt.pixelSizeAdjustment : 1f);
        Vector3 offset = movement == Movement.Horizontal ? new Vector3(d.x, 0f, 0f)
            : movement == Movement.Vertical ? new Vector3(0f, d.y, 0f)
            : movement == Movement.Custom ? new Vector3(d.x * customMovement.x, d.y * customMovement.y, 0f)
            : new Vector3(d.x, d.y, 0f);
        MoveRelative(offset);
        if (restrictWithinPanel && dragEffect != DragEffect.MomentumAndSpring && panel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(true);
    }
}
