/*
 * Keeps a persistent object that marks when the game has started, after one second unless splash
 * screens are skipped, and offers instantiate and destroy helpers used by MenuManager.
 */
using UnityEngine;
using System.Collections;

public class InGameManager : MonoBehaviour {
	
	private static InGameManager instance;	
	public bool gameStarted = false;
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		
		if(Constants.skipSplashScreen == false)
			StartCoroutine("ConfirmGameStart");
		else
			gameStarted = true;
		
	}
	//Method to return an instance of this class: Singleton
	
	public static InGameManager Instance()
	{
		// Looks for an existing component in the scene first, and only if none is found creates
		// one on a new object.
		if (instance == null)
		{
			instance = FindObjectOfType(typeof(InGameManager)) as InGameManager;
			if (instance == null)
            instance = new GameObject ("InGameManager").AddComponent<InGameManager> ();
		}
		return instance;
	}
	
	
	public void GameDestroy(GameObject objectToDestroy)
	{
		Destroy(objectToDestroy);
	}
	
	public GameObject GameInstantiate(GameObject objectToInstantiate)
	{
		return GameObject.Instantiate(objectToInstantiate);
	}
	
	public IEnumerator ConfirmGameStart()
	{
		yield return new WaitForSeconds(1);
		
		gameStarted = true;
	}
}
