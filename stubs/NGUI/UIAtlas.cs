// Stand-in for NGUI's UIAtlas and UISpriteData: a material plus the list of named sprite rectangles; a reference
// atlas forwards everything to its replacement.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x = 0;
    public int y = 0;
    public int width = 0;
    public int height = 0;
}

public class UIAtlas : MonoBehaviour
{
    [SerializeField] Material material;
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
    [SerializeField] UIAtlas mReplacement;

    public Material spriteMaterial
    {
        get => mReplacement != null ? mReplacement.spriteMaterial : material;
        set { if (mReplacement != null) mReplacement.spriteMaterial = value; else material = value; }
    }

    public List<UISpriteData> spriteList
    {
        get => mReplacement != null ? mReplacement.spriteList : mSprites;
        set { if (mReplacement != null) mReplacement.spriteList = value; else mSprites = value; }
    }

    public Texture texture => spriteMaterial != null ? spriteMaterial.mainTexture : null;

    // Setting an atlas that leads back to this one is refused (it would loop).
    public UIAtlas replacement
    {
        get => mReplacement;
        set
        {
            for (UIAtlas a = value; a != null; a = a.mReplacement)
                if (a == this) { Debug.LogError("Setting the atlas' replacement to itself would loop: " + name); return; }
            mReplacement = value;
        }
    }

    public UISpriteData GetSprite(string name)
    {
        if (mReplacement != null) return mReplacement.GetSprite(name);
        if (string.IsNullOrEmpty(name)) return null;
        foreach (UISpriteData s in mSprites) if (s != null && s.name == name) return s;
        return null;
    }
}
