// Stand-in for NGUI's UI2DSpriteAnimation: while enabled, steps the UI2DSprite (or SpriteRenderer) on this object
// through the frames array at framerate frames per second, looping or stopping (disabled) on the last frame.
using UnityEngine;

public class UI2DSpriteAnimation : MonoBehaviour
{
    public int framerate = 20;
    public bool ignoreTimeScale = true;
    public bool loop = true;
    public Sprite[] frames;

    [System.NonSerialized] protected int mIndex = 0;
    [System.NonSerialized] float mElapsed = 0f;

    public bool isPlaying => enabled;
    public int framesPerSecond { get => framerate; set => framerate = value; }

    public void Play() => enabled = true;
    public void Pause() => enabled = false;
    public void ResetToBeginning() { mIndex = 0; mElapsed = 0f; Show(); }

    void Update()
    {
        if (frames == null || frames.Length == 0 || framerate <= 0) return;
        mElapsed += ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float rate = 1f / framerate;
        while (mElapsed >= rate)
        {
            mElapsed -= rate;
            if (++mIndex >= frames.Length)
            {
                if (!loop) { mIndex = frames.Length - 1; enabled = false; return; }
                mIndex = 0;
            }
            Show();
        }
    }

    void Show()
    {
        if (frames == null || frames.Length == 0) return;
        Sprite s = frames[Mathf.Clamp(mIndex, 0, frames.Length - 1)];
        UI2DSprite ui = GetComponent<UI2DSprite>();
        if (ui != null) { ui.sprite2D = s; return; }
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null) sr.sprite = s;
    }
}
