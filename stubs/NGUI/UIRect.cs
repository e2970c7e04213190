// Stand-in for NGUI's UIRect: the base of widgets and panels — alpha and final alpha, the parent rect,
// world corners/sides, and the four edge anchors (target, relative, absolute) that are applied
// every Update while a target is set.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative = 0f;   // 0 = the target's left/bottom side, 1 = its right/top side
        public int absolute = 0;      // pixels added to that

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }

        // The target's sides (left, top, right, bottom centres) in relativeTo's space; null when it is no rect.
        public Vector3[] GetSides(Transform relativeTo)
        {
            if (target == null) return null;
            UIRect rect = target.GetComponent<UIRect>();
            return rect != null ? rect.GetSides(relativeTo) : null;
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    [System.NonSerialized] UIRect mParent;
    [System.NonSerialized] bool mParentFound;

    public abstract float alpha { get; set; }
    // The alpha as drawn: its own times the rects' above it.
    public float finalAlpha { get { UIRect p = NGUITools.FindInParents<UIRect>(transform.parent); return p != null ? p.finalAlpha * alpha : alpha; } }

    // Corners bottom-left, top-left, top-right, bottom-right, in world space.
    public abstract Vector3[] worldCorners { get; }

    public UIRect parent
    {
        get
        {
            if (!mParentFound) { mParentFound = true; mParent = NGUITools.FindInParents<UIRect>(transform.parent); }
            return mParent;
        }
    }

    public UIRoot root => NGUITools.FindInParents<UIRoot>(transform);

    public bool isAnchored => leftAnchor.target || rightAnchor.target || topAnchor.target || bottomAnchor.target;
    public virtual bool canBeAnchored => true;

    public virtual void ParentHasChanged() { mParentFound = false; mParent = null; }

    // Left, top, right and bottom side centres in relativeTo's local space (world space when null).
    public virtual Vector3[] GetSides(Transform relativeTo)
    {
        Vector3[] c = worldCorners;
        var s = new Vector3[4];
        s[0] = Vector3.Lerp(c[0], c[1], 0.5f);
        s[1] = Vector3.Lerp(c[1], c[2], 0.5f);
        s[2] = Vector3.Lerp(c[2], c[3], 0.5f);
        s[3] = Vector3.Lerp(c[3], c[0], 0.5f);
        if (relativeTo != null) for (int i = 0; i < 4; ++i) s[i] = relativeTo.InverseTransformPoint(s[i]);
        return s;
    }

    // All four sides follow t's edges with the current relative/absolute values.
    public void SetAnchor(Transform t)
    {
        leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
        UpdateAnchors();
    }

    public void UpdateAnchors() { if (isAnchored && canBeAnchored) OnAnchor(); }

    protected abstract void OnAnchor();

    protected virtual void Update() { UpdateAnchors(); }
}
