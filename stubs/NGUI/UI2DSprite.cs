// Stand-in for NGUI's UI2DSprite: a widget showing a Unity Sprite (sprite2D); its texture is the sprite's.
using UnityEngine;

/// <summary>
/// A 2D-sprite widget whose MakePixelPerfect sizes it to the sprite rect, with each side rounded up
/// to an even number.
/// </summary>
public class UI2DSprite : UIBasicSprite
{
    [SerializeField] Sprite mSprite;
    [SerializeField] Material mMat;
    [SerializeField] Shader mShader;

    public Sprite sprite2D { get => mSprite; set { if (mSprite != value) { mSprite = value; drawCall = null; } } }

    public override Texture mainTexture => mSprite != null ? mSprite.texture : (mMat != null ? mMat.mainTexture : null);
    public override Material material { get => mMat; set { mMat = value; drawCall = null; } }
    public override Shader shader { get => mMat != null ? mMat.shader : mShader; set => mShader = value; }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mSprite == null || mType == Type.Tiled) return;
        Rect r = mSprite.rect;
        int w = Mathf.RoundToInt(r.width), h = Mathf.RoundToInt(r.height);
        if ((w & 1) == 1) ++w;
        if ((h & 1) == 1) ++h;
        width = w;
        height = h;
    }
}
