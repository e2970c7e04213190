// Stand-in for NGUI 2.x's UIDragPanelContents: the older name of UIDragScrollView; draggablePanel is its scroll view.
public class UIDragPanelContents : UIDragScrollView
{
    public UIScrollView draggablePanel { get => scrollView; set => scrollView = value; }
}
