// Stand-in for NGUI's tweens TweenPosition, TweenScale, TweenRotation, TweenColor and TweenAlpha: each moves one
// value from `from` to `to` as its UITweener runs; Begin(go, duration, target) starts one from the current value.
using UnityEngine;

/// <summary>
/// Unlike NGUI's tweens, these stubs drop options such as TweenScale.updateTable and
/// TweenRotation.quaternionLerp.
/// </summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace = false;

    public Vector3 value
    {
        get => worldSpace ? transform.position : transform.localPosition;
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) => Begin(go, duration, pos, false);

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.worldSpace = worldSpace;
        comp.from = comp.value;
        comp.to = pos;
        comp.FinishIfInstant();
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get => transform.localScale; set => transform.localScale = value; }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        comp.FinishIfInstant();
        return comp;
    }
}

// from and to are Euler angles; the local rotation turns the short way between them.
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value { get => transform.localRotation; set => transform.localRotation = value; }

    /// <summary>
    /// NGUI's lerps each Euler angle unless quaternionLerp is set, but this stub always slerps, so
    /// a turn from 0 to 270 degrees goes -90 here.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished) { value = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor); }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.value.eulerAngles;
        comp.to = rot.eulerAngles;
        comp.FinishIfInstant();
        return comp;
    }
}

// Colours the widget on the object, else its sprite renderer or renderer's material, else a widget below it.
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    [System.NonSerialized] UIWidget mWidget;
    [System.NonSerialized] SpriteRenderer mSr;
    [System.NonSerialized] Material mMat;
    [System.NonSerialized] bool mCached;

    void Cache()
    {
        mCached = true;
        mWidget = GetComponent<UIWidget>();
        if (mWidget != null) return;
        mSr = GetComponent<SpriteRenderer>();
        if (mSr != null) return;
        // NGUI's also tints a Light on the object before trying a child widget, but this stub
        // never does.
        Renderer ren = GetComponent<Renderer>();
        if (ren != null) mMat = ren.material;
        else mWidget = GetComponentInChildren<UIWidget>();
    }

    public Color value
    {
        get
        {
            if (!mCached) Cache();
            return mWidget != null ? mWidget.color : mSr != null ? mSr.color : mMat != null ? mMat.color : Color.black;
        }
        set
        {
            if (!mCached) Cache();
            if (mWidget != null) mWidget.color = value;
            else if (mSr != null) mSr.color = value;
            else if (mMat != null) mMat.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        comp.FinishIfInstant();
        return comp;
    }
}

// Fades the rect (widget or panel) on the object, else its sprite renderer or renderer's material, else a rect below it.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    [System.NonSerialized] UIRect mRect;
    [System.NonSerialized] SpriteRenderer mSr;
    [System.NonSerialized] Material mMat;
    [System.NonSerialized] bool mCached;

    void Cache()
    {
        mCached = true;
        mRect = GetComponent<UIRect>();
        if (mRect != null) return;
        mSr = GetComponent<SpriteRenderer>();
        if (mSr != null) return;
        Renderer ren = GetComponent<Renderer>();
        if (ren != null) mMat = ren.material;
        else mRect = GetComponentInChildren<UIRect>();
    }

    public float value
    {
        get
        {
            if (!mCached) Cache();
            return mRect != null ? mRect.alpha : mSr != null ? mSr.color.a : mMat != null ? mMat.color.a : 1f;
        }
        set
        {
            if (!mCached) Cache();
            if (mRect != null) mRect.alpha = value;
            else if (mSr != null) { Color c = mSr.color; c.a = value; mSr.color = c; }
            else if (mMat != null) { Color c = mMat.color; c.a = value; mMat.color = c; }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.FinishIfInstant();
        return comp;
    }
}
