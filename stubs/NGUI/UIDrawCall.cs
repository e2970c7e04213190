// Stand-in for NGUI's UIDrawCall: what a panel builds to draw a widget — the base material and the per-draw-call
// copy (dynamicMaterial) that callers tweak. Nothing is drawn.
using UnityEngine;

public class UIDrawCall
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }

    public Material baseMaterial;
    public Material dynamicMaterial;
    public Texture mainTexture;
    public UIPanel panel;

    public Shader shader
    {
        get => dynamicMaterial != null ? dynamicMaterial.shader : null;
        set { if (dynamicMaterial != null) dynamicMaterial.shader = value; }
    }

    // The dynamic material copies the widget's material, or is made from its shader (NGUI's default one when none).
    public UIDrawCall(UIPanel panel, Material mat, Texture tex, Shader sdr)
    {
        this.panel = panel;
        baseMaterial = mat;
        mainTexture = tex;
        if (mat != null) dynamicMaterial = new Material(mat);
        else dynamicMaterial = new Material(sdr != null ? sdr : Shader.Find("Unlit/Transparent Colored"));
        dynamicMaterial.name = "[NGUI] " + (mat != null ? mat.name : tex != null ? tex.name : "draw call");
        if (tex != null) dynamicMaterial.mainTexture = tex;
        if (sdr != null) dynamicMaterial.shader = sdr;
    }
}
