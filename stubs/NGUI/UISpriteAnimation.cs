// Stand-in for NGUI's UISpriteAnimation: steps the sprite on this object through the atlas' sprites whose names
// start with namePrefix (sorted by name), framesPerSecond in unscaled time, looping or stopping after the last frame.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = "";
    [SerializeField] protected bool mLoop = true;
    [SerializeField] protected bool mSnap = true;

    [System.NonSerialized] protected UISprite mSprite;
    [System.NonSerialized] protected float mDelta = 0f;
    [System.NonSerialized] protected int mIndex = 0;
    [System.NonSerialized] protected bool mActive = true;
    [System.NonSerialized] protected List<string> mSpriteNames = new List<string>();

    public int frames => mSpriteNames.Count;
    public int framesPerSecond { get => mFPS; set => mFPS = value; }
    public bool loop { get => mLoop; set => mLoop = value; }
    public bool isPlaying => mActive;

    protected virtual void Start() => RebuildSpriteList();

    protected virtual void Update()
    {
        if (!mActive || mSpriteNames.Count <= 1 || mFPS <= 0) return;
        mDelta += Mathf.Min(1f, RealTime.deltaTime);
        float rate = 1f / mFPS;
        while (rate < mDelta)
        {
            mDelta = rate > 0f ? mDelta - rate : 0f;
            if (++mIndex >= mSpriteNames.Count) { mIndex = 0; mActive = mLoop; }
            if (mActive) ShowFrame();
        }
    }

    void ShowFrame()
    {
        mSprite.spriteName = mSpriteNames[mIndex];
        if (mSnap) mSprite.MakePixelPerfect();
    }

    public void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();
        if (mSprite == null || mSprite.atlas == null) return;
        foreach (UISpriteData sd in mSprite.atlas.spriteList)
            if (sd != null && (string.IsNullOrEmpty(mPrefix) || sd.name.StartsWith(mPrefix))) mSpriteNames.Add(sd.name);
        // Names are sorted ordinally in this stub, whereas NGUI sorts them with the default
        // culture-aware List.Sort(), so frame order can differ for some names.
        mSpriteNames.Sort(System.StringComparer.Ordinal);
    }

    public void Play() => mActive = true;
    public void Pause() => mActive = false;

    // Back to the first frame, playing.
    public void Reset()
    {
        mActive = true;
        mIndex = 0;
        if (mSprite != null && mSpriteNames.Count > 0) ShowFrame();
    }

    public void ResetToBeginning() => Reset();
}
