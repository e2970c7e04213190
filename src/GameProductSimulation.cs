using UnityEngine;
using System.Collections.Generic;

public class GameProductSimulation : MonoBehaviour {

	//this product load asset automatically loads the specified next asset to display in  simulate scene
	
	public List<Product> productsToLoad;
	
	public int productToLoadNumber;
	
	public bool isSimulation;
	
	void Awake () 
	{
		// Set in Awake so the session flag is in place before any Start reads it.
		Singleton<GameSessionManager>.Instance.isSimulation = isSimulation;
	}
	
	// Use this for initialization
	void Start () 
	{
		//all game controllers are awake at this point
		
		productsToLoad = FreePlayPastryController.GetFreePlayList (User.Instance.CurrProductListId);
		// productToLoadNumber must be a valid index into the list just loaded.
		Singleton<GameSessionManager>.Instance.currentProduct = productsToLoad[productToLoadNumber];
		
		
		
	}
}
