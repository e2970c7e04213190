// Stand-in for NGUI's UISlider: a UIProgressBar the player presses and drags. On OnPress(true) and OnDrag the value
// becomes the place of the current touch (UICamera.currentRay met with the bar's plane) along the background's length
// (the foreground's without one), in the fill direction; onChange runs as for any value change.
using UnityEngine;

public class UISlider : UIProgressBar
{
    void OnPress(bool pressed) { if (pressed) FollowTouch(); }
    void OnDrag(Vector2 delta) => FollowTouch();

    void FollowTouch()
    {
        UIWidget w = mBG != null ? mBG : mFG;
        Ray ray = UICamera.currentRay;
        float facing = w != null ? Vector3.Dot(w.transform.forward, ray.direction) : 0f;
        if (Mathf.Abs(facing) < 1e-6f) return;
        Vector3 p = w.transform.InverseTransformPoint(ray.GetPoint(Vector3.Dot(w.transform.position - ray.origin, w.transform.forward) / facing));
        Vector3[] c = w.localCorners;
        bool horizontal = mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft;
        float v = horizontal ? (p.x - c[0].x) / (c[2].x - c[0].x) : (p.y - c[0].y) / (c[2].y - c[0].y);
        value = mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom ? 1f - v : v;
    }
}
