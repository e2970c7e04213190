using UnityEngine;

public class MenuLoaderTester : MonoBehaviour {

	void OnGUI()
	{
		if (GUILayout.Button("Load Chef Menu"))
		{
			// Load the appropriate menu for this career.
			MenuManager.LoadMenu( StringConstants.MenuNames.PastryChefCareerPage);
		}
	}
}
