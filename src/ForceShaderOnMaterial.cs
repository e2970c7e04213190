using UnityEngine;

// Used to force the render engine to use a different shader 
// from the one used in the original version of the model.
public class ForceShaderOnMaterial : MonoBehaviour
{
	public string shaderToUse;

	// Use this for initialization
	void Awake ()
	{
		// Reading .material gives this renderer its own material copy, so objects that share the
		// asset keep their shader.
		gameObject.GetComponent<Renderer> ().material.shader = Shader.Find (shaderToUse);
	}
		
}
