/*
 * A debug GUI that builds its own PastryProgressionController and shows one button for each cake
 * entry and each cupcake entry. Pressing a button loads that entry through ProductLibrary and
 * shows the product's display name.
 */
using UnityEngine;

public class ProgressTester : MonoBehaviour {
	private PastryProgressionController controller;
	private string output;

	void Awake()
	{
		controller = new PastryProgressionController();
		// This must run before OnGUI reads the cakeData and cupcakeData counts.
		controller.InitLists();
	}

	void OnGUI()
	{
		GUILayout.BeginHorizontal();

		GUILayout.BeginVertical();
		
		for (int i = 0; i < controller.cakeData.Count; i++)
		{
			if (GUILayout.Button("Cake " + (i + 1)))
			{
				Product p = ProductLibrary.Instance.LoadProductFromJson( controller.cakeData[i] );
				
				output = p.DisplayName;
			}
		}
		
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical();
		
		for (int i = 0; i < controller.cupcakeData.Count; i++)
		{
			if (GUILayout.Button("Cupcake " + (i + 1)))
			{
				Product p = ProductLibrary.Instance.LoadProductFromJson( controller.cupcakeData[i] );
				
				output = p.DisplayName;
			}
		}

		GUILayout.EndVertical();

		GUILayout.Label( output );

		GUILayout.EndHorizontal();
	}
}
