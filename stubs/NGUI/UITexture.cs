// Stand-in for NGUI's UITexture: a widget showing a whole texture (or a material) with its own shader and uv rect;
// MakePixelPerfect sizes it to the texture. Changing the shader reaches the built draw call's material.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMat;
    [SerializeField] Shader mShader;

    public override Texture mainTexture
    {
        get => mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null);
        set { if (mTexture != value) { mTexture = value; drawCall = null; } }
    }

    public override Material material
    {
        get => mMat;
        set { if (mMat != value) { mMat = value; drawCall = null; } }
    }

    public override Shader shader
    {
        get => mMat != null ? mMat.shader : mShader;
        set
        {
            if (mShader == value) return;
            mShader = value;
            if (mMat == null && drawCall != null) drawCall.shader = value;
        }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mType == Type.Tiled) return;
        Texture tex = mainTexture;
        if (tex == null) return;
        int w = tex.width, h = tex.height;
        if ((w & 1) == 1) ++w;
        if ((h & 1) == 1) ++h;
        width = w;
        height = h;
    }
}
