/*
 * Feeds a collider's bounds into a cutting shader on one or more UI textures every frame. Init
 * saves the main texture's shader and switches it, and any textures in TargetTextures, to
 * cuttingShader. Update reads cuttingCollider's world bounds, packs them into a Vector4, sets that
 * as _Bounds on each texture's dynamic material and draws the rectangle as debug lines. Reset
 * restores only the main texture's saved shader, so Init must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class CutoutShaderInterface : MonoBehaviour {

    public bool InitOnStart;
    public UITexture targetTexture;
    public List<UITexture> TargetTextures;
    public Collider cuttingCollider;
    public Transform root;
    public Shader cuttingShader;

	private UIRoot uiRoot;

	private Shader originalShader;

	// Use this for initialization
	void Start () {
	    // With InitOnStart set, the object sets itself up with the inspector-assigned
	    // targetTexture; otherwise a caller passes a texture to Init.
	    if(InitOnStart)
        {
            Init();
        }
	}

    public void Init()
    {
        Init(targetTexture);
    }
	
    public void Init(UITexture target)
    {
		uiRoot = root.GetComponent<UIRoot>();

        targetTexture = target;

		// Saved so Reset can put it back; textures in TargetTextures keep cuttingShader after
		// Reset.
		originalShader = targetTexture.shader;

        targetTexture.shader = cuttingShader;

		if (TargetTextures != null && TargetTextures.Count > 0)
		{
			TargetTextures.ForEach(tt => tt.shader = cuttingShader);
		}
    }

	void Update () 
    {
        if (targetTexture != null || TargetTextures != null)
        {
            Vector4 _Bounds = GetCuttingBounds();

            DebugDrawRect(_Bounds);

            // drawCall can be null before the texture has been drawn; that texture is skipped this
            // frame and gets the bounds on a later one.
            if (targetTexture != null && targetTexture.drawCall != null)
                targetTexture.drawCall.dynamicMaterial.SetVector("_Bounds", _Bounds);

            if (TargetTextures != null && TargetTextures.Count > 0)
            {
                foreach (UITexture tt in TargetTextures)
                {
                    if (tt.drawCall != null)
                        tt.drawCall.dynamicMaterial.SetVector("_Bounds", _Bounds);

                }
            }     
        }
	}

    private Vector4 GetCuttingBounds()
    {
		var pos = cuttingCollider.bounds.center;
		var size = cuttingCollider.bounds.size;

		// A collider centred at (1,2) with size (4,6) gives (1,2,4,6): x and y hold the centre, z
		// and w hold width and height, and depth is dropped.
		return new Vector4(pos.x, pos.y, size.x, size.y);
    }
	
    private void DebugDrawRect(Vector4 _Bounds)
    {
        // For (1,2,4,6): left -1, right 3, top 5, bottom -1, drawn at z = 0.
        float left = _Bounds.x - _Bounds.z / 2;
        float right = _Bounds.x + _Bounds.z / 2;
        float top = _Bounds.y + _Bounds.w / 2;
        float bottom = _Bounds.y - _Bounds.w / 2;

        Vector3 topLeft = new Vector3(left,top, 0);
        Vector3 topRight = new Vector3(right, top, 0);
        Vector3 bottomRight = new Vector3(right, bottom, 0);
        Vector3 bottomLeft = new Vector3(left, bottom, 0);

        Debug.DrawLine(topLeft, topRight, Color.red);
        Debug.DrawLine(bottomLeft, bottomRight, Color.red);
        Debug.DrawLine(topLeft, bottomLeft, Color.red);
        Debug.DrawLine(topRight, bottomRight, Color.red);
    }

	public void Reset()
	{
		targetTexture.shader = originalShader;
	}
}
