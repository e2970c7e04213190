/*
 * On Start, releases unused assets, forces a garbage collection, then loads the "main_baking"
 * scene.
 */
using UnityEngine;

public class GoToMainScene : MonoBehaviour
{
	public GoToMainScene ()
	{
	}

	// Use this for initialization
	void Start ()
	{
        Resources.UnloadUnusedAssets();
		System.GC.Collect ();
		Application.LoadLevel ("main_baking");
	}
	
	void Update ()
	{
		
	}
}
