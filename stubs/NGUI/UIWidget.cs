// Stand-in for NGUI's UIWidget: a rectangle of width x height around its pivot with colour (alpha = color.a), depth,
// aspect-ratio keeping, draw region, anchoring to other rects, collider resizing, its panel and its draw call
// (built by the panel in LateUpdate). Nothing is drawn.
using UnityEngine;

/// <summary>
/// Setting color, alpha, depth or the size here only stores the numbers and marks nothing as
/// changed, unlike NGUI, where these setters invalidate the widget so that its panel rebuilds its
/// geometry.
/// </summary>
public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public bool autoResizeBoxCollider = false;
    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;

    [System.NonSerialized] public UIDrawCall drawCall;
    [System.NonSerialized] UIPanel mPanel;
    Vector4 mDrawRegion = new Vector4(0f, 0f, 1f, 1f);

    public Color color { get => mColor; set => mColor = value; }
    public override float alpha { get => mColor.a; set => mColor.a = value; }
    public int depth { get => mDepth; set => mDepth = value; }
    /// <summary>
    /// Setting the pivot here only stores it, so the rectangle moves around the unchanged position;
    /// NGUI's setter also shifts the transform so that the corners stay where they were.
    /// </summary>
    public Pivot pivot { get => mPivot; set => mPivot = value; }
    public Vector2 pivotOffset => NGUIMath.GetPivotOffset(mPivot);
    public virtual int minWidth => 2;
    public virtual int minHeight => 2;

    public int width
    {
        get => mWidth;
        set { if (keepAspectRatio == AspectRatioSource.BasedOnHeight) return; SetDimensions(Mathf.Max(value, minWidth), mHeight); }
    }

    public int height
    {
        get => mHeight;
        set { if (keepAspectRatio == AspectRatioSource.BasedOnWidth) return; SetDimensions(mWidth, Mathf.Max(value, minHeight)); }
    }

    // The fraction of the rectangle that is drawn (x0, y0, x1, y1 in 0..1); progress bars shrink it.
    public Vector4 drawRegion { get => mDrawRegion; set => mDrawRegion = value; }

    // The drawn rectangle in local space: x0, y0, x1, y1.
    public virtual Vector4 drawingDimensions
    {
        get
        {
            Vector2 o = pivotOffset;
            float x0 = -o.x * mWidth, y0 = -o.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new Vector4(Mathf.Lerp(x0, x1, mDrawRegion.x), Mathf.Lerp(y0, y1, mDrawRegion.y),
                Mathf.Lerp(x0, x1, mDrawRegion.z), Mathf.Lerp(y0, y1, mDrawRegion.w));
        }
    }

    public Vector3[] localCorners
    {
        get
        {
            Vector2 o = pivotOffset;
            float x0 = -o.x * mWidth, y0 = -o.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }

    public virtual Material material { get => null; set => throw new System.NotImplementedException(GetType() + " has no material setter"); }
    public virtual Texture mainTexture
    {
        get => material != null ? material.mainTexture : null;
        set => throw new System.NotImplementedException(GetType() + " has no mainTexture setter");
    }
    public virtual Shader shader
    {
        get => material != null ? material.shader : null;
        set => throw new System.NotImplementedException(GetType() + " has no shader setter");
    }

    public UIPanel panel
    {
        get { if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(transform); return mPanel; }
        set => mPanel = value;
    }

    public override void ParentHasChanged() { base.ParentHasChanged(); mPanel = null; drawCall = null; }

    // Keeps the aspect ratio as asked: the other side follows, or a Free widget takes the new ratio.
    public void SetDimensions(int w, int h)
    {
        mWidth = w; mHeight = h;
        if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
        else if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
        else if (mHeight != 0) aspectRatio = mWidth / (float)mHeight;
        if (autoResizeBoxCollider) ResizeCollider();
    }

    // Size from the content (texture or sprite); plain widgets only round their position to whole pixels.
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
        if (autoResizeBoxCollider) ResizeCollider();
    }

    public Bounds CalculateBounds() => CalculateBounds(null);

    public Bounds CalculateBounds(Transform relativeParent)
    {
        Vector3[] c = relativeParent == null ? localCorners : worldCorners;
        if (relativeParent != null) for (int i = 0; i < 4; ++i) c[i] = relativeParent.InverseTransformPoint(c[i]);
        Bounds b = new Bounds(c[0], Vector3.zero);
        for (int i = 1; i < 4; ++i) b.Encapsulate(c[i]);
        return b;
    }

    // The box collider covers the drawn rectangle.
    public void ResizeCollider()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        Vector4 r = drawingDimensions;
        box.center = new Vector3((r.x + r.z) * 0.5f, (r.y + r.w) * 0.5f, box.center.z);
        box.size = new Vector3(r.z - r.x, r.w - r.y, box.size.z);
    }

    protected virtual void Start() { if (autoResizeBoxCollider) ResizeCollider(); }

    protected virtual void OnDisable() { drawCall = null; }

    // Each side: a point between the target's opposite sides plus pixels; or, for a target without a rect, its position.
    protected override void OnAnchor()
    {
        Transform par = transform.parent;
        Vector3 pos = transform.localPosition;
        float lt = Side(leftAnchor, par, 0, 2, true), rt = Side(rightAnchor, par, 0, 2, true);
        float bt = Side(bottomAnchor, par, 3, 1, false), tt = Side(topAnchor, par, 3, 1, false);
        if (!leftAnchor.target) lt = pos.x - pivotOffset.x * mWidth;
        if (!rightAnchor.target) rt = lt + mWidth;
        if (!bottomAnchor.target) bt = pos.y - pivotOffset.y * mHeight;
        if (!topAnchor.target) tt = bt + mHeight;
        Vector2 pv = pivotOffset;
        transform.localPosition = new Vector3(Mathf.Round(Mathf.Lerp(lt, rt, pv.x)), Mathf.Round(Mathf.Lerp(bt, tt, pv.y)), pos.z);
        int w = Mathf.Max(Mathf.FloorToInt(rt - lt + 0.5f), minWidth), h = Mathf.Max(Mathf.FloorToInt(tt - bt + 0.5f), minHeight);
        if (w != mWidth || h != mHeight) { mWidth = w; mHeight = h; if (autoResizeBoxCollider) ResizeCollider(); }
    }

    static float Side(AnchorPoint a, Transform relativeTo, int lo, int hi, bool horizontal)
    {
        if (!a.target) return 0f;
        Vector3[] s = a.GetSides(relativeTo);
        if (s != null)
            return horizontal ? Mathf.Lerp(s[lo].x, s[hi].x, a.relative) + a.absolute : Mathf.Lerp(s[lo].y, s[hi].y, a.relative) + a.absolute;
        Vector3 p = relativeTo != null ? relativeTo.InverseTransformPoint(a.target.position) : a.target.position;
        return (horizontal ? p.x : p.y) + a.absolute;
    }
}
