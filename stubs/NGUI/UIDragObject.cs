// Stand-in for NGUI's UIDragObject: while pressed, OnDrag moves the target by the drag delta (screen pixels turned
// into UI units by the UIRoot's pixel size adjustment), scaled per axis by dragMovement. No momentum.
using UnityEngine;

public class UIDragObject : MonoBehaviour
{
    public Transform target;
    public Vector3 dragMovement = Vector3.one;

    [System.NonSerialized] bool mPressed = false;
    [System.NonSerialized] int mTouchID = 0;

    void OnPress(bool pressed)
    {
        if (!enabled || !NGUITools.GetActive(gameObject) || target == null) return;
        if (pressed) { if (!mPressed) { mTouchID = UICamera.currentTouchID; mPressed = true; } }
        else if (mPressed && mTouchID == UICamera.currentTouchID) mPressed = false;
    }

    void OnDrag(Vector2 delta)
    {
        if (!mPressed || mTouchID != UICamera.currentTouchID || !enabled || !NGUITools.GetActive(gameObject) || target == null) return;
        UIRoot rt = NGUITools.FindInParents<UIRoot>(target);
        float adj = rt != null ? rt.pixelSizeAdjustment : 1f;
        Vector3 offset = Vector3.Scale(new Vector3(delta.x, delta.y, 0f) * adj, dragMovement);
        target.localPosition += offset;
    }
}
