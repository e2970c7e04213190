using UnityEngine;

/// <summary>
/// -Game manager test- 
/// Placeholder script for testing game states.
/// 
/// THIS SCRIPT IS NOT NEEDED FOR THE GAME AND DOES NOT NEED TO REMAIN ATTACHED TO ANYTHING.
/// </summary>
public class GameManagerTest : CSMonoBehaviour {
	private PetVetGameManager manager;

	// Use this for initialization
	void Start () {
	
	}
}
