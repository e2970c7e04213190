// Stand-in for NGUI's UIDragScrollView (and the old NGUI 2.x UIDragPanelContents, whose draggablePanel is the same
// scroll view): passes OnPress and OnDrag on this object to the scroll view above it (or the one set).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void Start() { if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject); }

    void OnPress(bool pressed)
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (enabled && NGUITools.GetActive(gameObject) && scrollView != null) scrollView.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && scrollView != null) scrollView.Drag();
    }
}
