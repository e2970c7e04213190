// Stand-in for NGUI's UIGrid: lays its (active) children out in cells of cellWidth x cellHeight, maxPerLine per row
// or column, sorted if asked, offset by the pivot; first at Start, then on Reposition() or repositionNow (next
// Update). animateSmoothly springs the children to their cells. onReposition runs after each layout.
using UnityEngine;

/// <summary>
/// Works out every child's cell into a target array first, so the pivot shift moves the whole block
/// before any child is placed or sprung there; repositionNow only flags the layout and re-enables
/// the component for one Update.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition();
    public enum Arrangement { Horizontal, Vertical, CellSnap }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool animateSmoothly = false;
    public bool hideInactive = true;
    public OnReposition onReposition;
    public System.Comparison<Transform> onCustomSort;

    [System.NonSerialized] protected bool mReposition = false;
    [System.NonSerialized] protected bool mInitDone = false;
    [System.NonSerialized] protected UIPanel mPanel;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    protected virtual void Init() { mInitDone = true; mPanel = NGUITools.FindInParents<UIPanel>(gameObject); }

    protected virtual void Start()
    {
        if (!mInitDone) Init();
        bool smooth = animateSmoothly;
        animateSmoothly = false;
        Reposition();
        animateSmoothly = smooth;
        enabled = false;
    }

    protected virtual void Update()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    // The children to lay out, in sibling order or sorted.
    public BetterList<Transform> GetChildList()
    {
        Transform myTrans = transform;
        var list = new BetterList<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || (t != null && t.gameObject.activeSelf)) list.Add(t);
        }
        if (sorting == Sorting.Alphabetic) list.Sort(SortByName);
        else if (sorting == Sorting.Horizontal) list.Sort(SortHorizontal);
        else if (sorting == Sorting.Vertical) list.Sort(SortVertical);
        else if (sorting == Sorting.Custom && onCustomSort != null) list.Sort((a, b) => onCustomSort(a, b));
        return list;
    }

    public Transform GetChild(int index)
    {
        BetterList<Transform> list = GetChildList();
        return index < list.size ? list[index] : null;
    }

    public void AddChild(Transform trans) => AddChild(trans, true);

    // Parents trans under the grid and lays the children out again.
    public void AddChild(Transform trans, bool sort)
    {
        if (trans == null) return;
        trans.parent = transform;
        ResetPosition(GetChildList());
    }

    // Lays the others out without trans; trans stays where it is in the hierarchy.
    public bool RemoveChild(Transform t)
    {
        BetterList<Transform> list = GetChildList();
        if (!list.Remove(t)) return false;
        ResetPosition(list);
        return true;
    }

    public static int SortByName(Transform a, Transform b) => string.Compare(a.name, b.name);
    public static int SortHorizontal(Transform a, Transform b) => a.localPosition.x.CompareTo(b.localPosition.x);
    public static int SortVertical(Transform a, Transform b) => b.localPosition.y.CompareTo(a.localPosition.y);

    public virtual void Reposition()
    {
        if (!mInitDone && NGUITools.GetActive(gameObject)) Init();
        mReposition = false;
        ResetPosition(GetChildList());
        // Nothing keeps the children inside the panel here, unlike NGUI's grid, whose
        // keepWithinPanel option constrains them before this callback.
        if (onReposition != null) onReposition();
    }

    protected void ResetPosition(BetterList<Transform> list)
    {
        mReposition = false;
        int x = 0, y = 0, maxX = 0, maxY = 0;
        var targets = new Vector3[list.size];
        for (int i = 0; i < list.size; ++i)
        {
            Transform t = list[i];
            float depth = t.localPosition.z;
            Vector3 pos;
            if (arrangement == Arrangement.CellSnap)
            {
                pos = t.localPosition;
                if (cellWidth > 0) pos.x = Mathf.Round(pos.x / cellWidth) * cellWidth;
                if (cellHeight > 0) pos.y = Mathf.Round(pos.y / cellHeight) * cellHeight;
            }
            else pos = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                                                             : new Vector3(cellWidth * y, -cellHeight * x, depth);
            targets[i] = pos;
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }

        // The pivot moves the whole block: TopLeft keeps the first cell at the origin.
        if (pivot != UIWidget.Pivot.TopLeft && arrangement != Arrangement.CellSnap)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            float fx, fy;
            if (arrangement == Arrangement.Horizontal) { fx = Mathf.Lerp(0f, maxX * cellWidth, po.x); fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y); }
            else { fx = Mathf.Lerp(0f, maxY * cellWidth, po.x); fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y); }
            for (int i = 0; i < targets.Length; ++i) { targets[i].x -= fx; targets[i].y -= fy; }
        }

        for (int i = 0; i < list.size; ++i)
        {
            Transform t = list[i];
            if (animateSmoothly && (t.localPosition - targets[i]).sqrMagnitude > 0.0001f)
            {
                SpringPosition sp = SpringPosition.Begin(t.gameObject, targets[i], 15f);
                sp.updateScrollView = true;
                sp.ignoreTimeScale = true;
            }
            else t.localPosition = targets[i];
        }
    }
}
