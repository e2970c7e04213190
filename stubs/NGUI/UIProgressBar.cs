// Stand-in for NGUI's UIProgressBar and UISlider: a value clamped to 0..1 (optionally in steps) shown by filling the
// foreground widget (fillAmount of a Filled sprite, else its draw region); onChange runs, with UIProgressBar.current
// set, whenever a started bar's value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

    public static UIProgressBar current;

    [SerializeField] protected UIWidget mBG;
    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;
    [SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;
    public int numberOfSteps = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [System.NonSerialized] protected bool mStarted = false;

    public FillDirection fillDirection { get => mFill; set { mFill = value; ForceUpdate(); } }

    public float value
    {
        get => numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue;
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val) return;
            float before = this.value;
            mValue = val;
            if (mStarted && before != this.value && current == null && NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
            {
                current = this;
                try { EventDelegate.Execute(onChange); }
                finally { current = null; }
            }
            ForceUpdate();
        }
    }

    public float alpha
    {
        get => mFG != null ? mFG.alpha : (mBG != null ? mBG.alpha : 1f);
        set { if (mFG != null) mFG.alpha = value; if (mBG != null) mBG.alpha = value; }
    }

    protected virtual void Start() { mStarted = true; ForceUpdate(); }

    // Shows the value on the foreground widget.
    public virtual void ForceUpdate()
    {
        // Unlike NGUI's UIProgressBar, this stub has no thumb transform to move, so only the
        // foreground widget shows the value.
        if (mFG == null) return;
        float v = value;
        bool horizontal = mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft;
        bool inverted = mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom;
        if (mFG is UIBasicSprite sp && sp.type == UIBasicSprite.Type.Filled)
        {
            sp.fillDirection = horizontal ? UIBasicSprite.FillDirection.Horizontal : UIBasicSprite.FillDirection.Vertical;
            sp.invert = inverted;
            sp.fillAmount = v;
        }
        else if (horizontal) mFG.drawRegion = inverted ? new Vector4(1f - v, 0f, 1f, 1f) : new Vector4(0f, 0f, v, 1f);
        else mFG.drawRegion = inverted ? new Vector4(0f, 1f - v, 1f, 1f) : new Vector4(0f, 0f, 1f, v);
    }
}
