using UnityEngine;
using com.ootii.Messages;

public class KeyItemSelect : MonoBehaviour {

	public string itemName;
	public Ingredient ingredientRef;
		
	/// <summary>
	/// Records the key ingredient before setting up the pour, then hides the selector three levels
	/// up the hierarchy.
	/// </summary>
	private void OnClick()
	{
		GameSessionManager.Instance.AddKeyIngredient(itemName);
		GameSessionManager.Instance.GameStateFlavorPanPourSetup(itemName);
		
		// close this panel after selecting a good item
		transform.parent.transform.parent.transform.parent.gameObject.GetComponent<GenericScrollableSelector>().Hide();
		
		//All chef events
		Product product = GameSessionManager.Instance.currentProduct;
 		MyTreasureDataPlugin.Instance.TD_Event_content_clicked(product.DisplayMsg,(product.isFreePlay)?"Free Play":"Regular","PastryChef",SceneNames.BakingScene,itemName,"N/A");
		
		//Kontagent track to see which items are being used by players.
		if(ingredientRef != null)
		{
			IngredientTracker.TrackIngredientUsed(ingredientRef);
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
