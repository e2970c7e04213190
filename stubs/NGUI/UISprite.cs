// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas; its material and texture are the
// atlas'; MakePixelPerfect sizes it to the sprite's rectangle.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    public UIAtlas atlas { get => mAtlas; set => mAtlas = value; }
    public string spriteName { get => mSpriteName; set => mSpriteName = value; }
    public bool isValid => GetAtlasSprite() != null;

    public override Material material { get => mAtlas != null ? mAtlas.spriteMaterial : null; }
    public override Texture mainTexture { get => mAtlas != null ? mAtlas.texture : null; }

    public UISpriteData GetAtlasSprite() => mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;

    // Sprites carry no borders here, so every type but Tiled takes the sprite's size (rounded up to even numbers).
    public override void MakePixelPerfect()
    {
        UISpriteData sp = GetAtlasSprite();
        if (sp == null) return;
        base.MakePixelPerfect();
        if (mType == Type.Tiled) return;
        int w = sp.width, h = sp.height;
        if ((w & 1) == 1) ++w;
        if ((h & 1) == 1) ++h;
        width = w;
        height = h;
    }
}
