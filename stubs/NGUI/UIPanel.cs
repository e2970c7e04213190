// Stand-in for NGUI's UIPanel: depth, sortingOrder, alpha, clipping region
// and offset, and the draw calls of its widgets, built in LateUpdate for every enabled widget whose panel it is.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    [SerializeField] int mSortingOrder = 0;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);

    public override float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
    public int depth { get => mDepth; set => mDepth = value; }
    public int sortingOrder { get => mSortingOrder; set => mSortingOrder = value; }
    public UIDrawCall.Clipping clipping { get => mClipping; set => mClipping = value; }

    // Centre x, y and size z, w of the clip area in the panel's space, before the offset.
    public Vector4 baseClipRegion { get => mClipRange; set => mClipRange = value; }
    public Vector2 clipOffset { get => mClipOffset; set => mClipOffset = value; }
    public Vector2 clipSoftness { get => mClipSoftness; set => mClipSoftness = value; }

    // The visible area: the clip region moved by the offset, or the whole screen (in UI pixels) when not clipping.
    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
        }
    }

    public Vector2 GetViewSize()
    {
        if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        UIRoot rt = root;
        float adj = rt != null ? rt.pixelSizeAdjustment : 1f;
        return new Vector2(Screen.width * adj, Screen.height * adj);
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector4 cr = finalClipRegion;
            float x0 = cr.x - cr.z * 0.5f, y0 = cr.y - cr.w * 0.5f, x1 = x0 + cr.z, y1 = y0 + cr.w;
            return new[] { transform.TransformPoint(x0, y0, 0f), transform.TransformPoint(x0, y1, 0f),
                transform.TransformPoint(x1, y1, 0f), transform.TransformPoint(x1, y0, 0f) };
        }
    }

    // Panels are placed by their own transform; their anchors are kept but not applied.
    public override bool canBeAnchored => false;
    protected override void OnAnchor() { }

    void LateUpdate()
    {
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled || w.drawCall != null || w.panel != this) continue;
            Material mat = w.material; Texture tex = w.mainTexture; Shader sdr = w.shader;
            if (mat != null || tex != null || sdr != null) w.drawCall = new UIDrawCall(this, mat, tex, sdr);
        }
    }
}
