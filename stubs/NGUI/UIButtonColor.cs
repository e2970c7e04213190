// Stand-in for NGUI's UIButtonColor: colours the target widget by button state (normal, hover, pressed, disabled)
// on the OnHover/OnPress/OnDragOver/OnDragOut messages. The colour is set at once (NGUI fades it with a TweenColor).
using UnityEngine;

/// <summary>
/// Colours the target's UIWidget by button state, initialising itself on first use.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    [System.NonSerialized] protected Color mDefaultColor;
    [System.NonSerialized] protected bool mInitDone = false;
    [System.NonSerialized] protected UIWidget mWidget;
    [System.NonSerialized] protected State mState = State.Normal;
    [System.NonSerialized] protected bool mHovered = false;

    public State state { get => mState; set => SetState(value, false); }

    public Color defaultColor
    {
        get { if (!mInitDone) OnInit(); return mDefaultColor; }
        set
        {
            if (!mInitDone) OnInit();
            mDefaultColor = value;
            if (mState == State.Normal) ApplyColor(value);
        }
    }

    // Enabled, and its collider (if any) takes clicks.
    public virtual bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set => enabled = value;
    }

    void Awake() { if (!mInitDone) OnInit(); }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        // Only a UIWidget is coloured here; NGUI also reads and tints a target's Renderer material
        // or Light.
        mWidget = tweenTarget.GetComponent<UIWidget>();
        if (mWidget != null) mDefaultColor = mWidget.color;
    }

    protected virtual void OnEnable() { if (mInitDone) SetState(isEnabled ? (mHovered ? State.Hover : State.Normal) : State.Disabled, true); }
    protected virtual void OnDisable() { if (mInitDone && tweenTarget != null) { SetState(State.Normal, true); mHovered = false; } }

    protected virtual void OnHover(bool isOver) { if (isEnabled) { mHovered = isOver; SetState(isOver ? State.Hover : State.Normal, false); } }
    protected virtual void OnPress(bool isPressed) { if (isEnabled) SetState(isPressed ? State.Pressed : (mHovered ? State.Hover : State.Normal), false); }
    protected virtual void OnDragOver() { if (isEnabled) SetState(State.Pressed, false); }
    protected virtual void OnDragOut() { if (isEnabled) SetState(mHovered ? State.Hover : State.Normal, false); }

    /// <summary>
    /// The instant flag is ignored here; NGUI uses it to skip the fade.
    /// </summary>
    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        mState = state;
        ApplyColor(state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mDefaultColor);
    }

    void ApplyColor(Color c) { if (mWidget != null) mWidget.color = c; }
}
