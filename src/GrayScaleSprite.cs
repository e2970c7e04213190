/*
 * Applies the given shader to sprites and textures once after the first frame, then reapplies it
 * to the sprites every frame.
 */
using System.Collections;
using UnityEngine;

public class GrayScaleSprite : MonoBehaviour 
{
	public UISprite[]	sprites;
	public UITexture[]  textures;
	public Shader shader;

	void Awake()
	{
		StartCoroutine(ApplyRoutine());
	}

	private IEnumerator ApplyRoutine()
	{
		// Waiting until the end of the frame gives the widgets time to get draw calls; widgets
		// still without one are skipped in this pass.
		yield return new WaitForEndOfFrame();

		int i = 0;
		int count = sprites.Length;
		while(i < count)
		{
            if(sprites[i].drawCall != null)
			    sprites[i].drawCall.dynamicMaterial.shader = shader;
			++i;
		}

		i = 0;
		count = textures.Length;
		while(i < count)
		{
            if (textures[i].drawCall != null)
                textures[i].shader = shader;
			++i;
		}
	}
    
    /// <summary>
    /// Reassigning each frame covers sprites whose draw call appears or is rebuilt after the first
    /// pass.
    /// </summary>
    void Update()
    {
       for (int i = 0, imax = sprites.Length; i < imax; i++)
       {
           if (sprites[i].drawCall != null)
               sprites[i].drawCall.dynamicMaterial.shader = shader;
       }
    }
}
