// Stand-in for NGUI's UILabel: a text widget. No font is rendered: text is laid out as a fixed grid of
// (fontSize/2 + spacingX) by (fontSize + spacingY) cells, wrapped at the widget's width, which is what
// GetCharacterIndexAtPosition uses to find the character under a point.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] Material mMat;
    public int spacingX = 0;
    public int spacingY = 0;

    public string text { get => mText; set => mText = value ?? ""; }
    public int fontSize { get => mFontSize; set => mFontSize = Mathf.Clamp(value, 0, 256); }
    public override Material material { get => mMat; set { mMat = value; drawCall = null; } }

    float cellWidth => mFontSize * 0.5f + spacingX;
    float cellHeight => mFontSize + spacingY;

    // NGUI fills its shared text settings here before measuring; this stand-in measures from the fields directly.
    public void UpdateNGUIText() { }

    // Index into text of the character under worldPos, or -1 when the point is on no character.
    public int GetCharacterIndexAtPosition(Vector3 worldPos)
    {
        Vector3 p = transform.InverseTransformPoint(worldPos);
        Vector2 o = pivotOffset;
        float left = -o.x * mWidth, top = -o.y * mHeight + mHeight, cw = cellWidth, ch = cellHeight;
        if (cw <= 0f || ch <= 0f) return -1;
        bool wrap = mOverflow != Overflow.ResizeFreely;
        int col = 0, row = 0;
        for (int i = 0; i < mText.Length; ++i)
        {
            if (mText[i] == '\n') { ++row; col = 0; continue; }
            if (wrap && col > 0 && (col + 1) * cw > mWidth) { ++row; col = 0; }
            float x0 = left + col * cw, y1 = top - row * ch;
            if (p.x >= x0 && p.x < x0 + cw && p.y <= y1 && p.y > y1 - ch) return i;
            ++col;
        }
        return -1;
    }
}
