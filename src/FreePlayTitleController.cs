/*
 * Fills the free-play progress labels with completed-order counts: ordersCompletedValue from
 * PetManiaTasksController and PastryChef_ordersCompletedValue from the user's
 * completedProductCounter. Each label is set only when it is assigned.
 */
using UnityEngine;
using Scores;

public class FreePlayTitleController : MonoBehaviour 
{	
	public GameObject background;
	
	public UILabel freeplayProgressTitle;
	
	public UILabel ordersCompletedLabel;
	public UILabel ordersCompletedValue;
	public UILabel PastryChef_ordersCompletedValue;
	
	void Awake() 
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		PastryTitle nextTitle= PastryCareerSettings.Instance.GetNextTitle(User.Instance.Title);
		
		if(ordersCompletedValue != null ) {
			ordersCompletedValue.text = PetManiaTasksController.GetTreatedPets().ToString();
		}
		if (PastryChef_ordersCompletedValue != null ) {
			PastryChef_ordersCompletedValue.text = User.Instance.completedProductCounter.ToString();
		}
	}
}
