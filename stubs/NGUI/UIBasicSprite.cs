// Stand-in for NGUI's UIBasicSprite: the shared sprite settings of UISprite, UI2DSprite and UITexture — type, flip,
// fill direction and fill amount (0..1), invert.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert = false;
    [SerializeField] protected Flip mFlip = Flip.Nothing;

    public virtual Type type { get => mType; set => mType = value; }
    public Flip flip { get => mFlip; set => mFlip = value; }
    public FillDirection fillDirection { get => mFillDirection; set => mFillDirection = value; }
    public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }
    public bool invert { get => mInvert; set => mInvert = value; }
}
