using UnityEngine;
using System.Collections.Generic;

public class FreeplayLock : CSMonoBehaviour {
	public GameObject lockContainer;
	public CareerPagePopulation taskList;
	bool didInit;

	// Used to delegate from TaskList (since that doesn't know what FreeplayLock is)
	public void Init(){
        CheckLocks();
		NotificationCenter.Instance.SubscribeToEvent(NotificationNames.IapPurchased, this, IAPPurchased);
	}
	
	/// <summary>
	/// Colliders are re-enabled only when freeplay was still locked and this purchase unlocked it.
	/// </summary>
	void IAPPurchased(Dictionary<string, object> parms){
		if(!didInit){
			if(!CheckLocks()){
				AdjustColliders(true);
			}
		}
	}
	
	/// <summary>
	/// Returns true while locked. Freeplay unlocks with the freeplay purchase, the MASTER title, or
	/// all pastry chef content.
	/// </summary>
	bool CheckLocks(){
		if(User.Instance.HasIAP(BundleNames.FreePlay) || User.Instance.Title == PastryTitle.MASTER || User.Instance.HasAllPastryChef() ){
			lockContainer.SetActive(false);
			didInit = true;
			return false;
		}else{
			lockContainer.SetActive(true);
			AdjustColliders(false);
		}
		return true;
	}


	/// <summary>
	/// Toggles the collider of every entry in the product grid, so locked entries cannot be tapped.
	/// </summary>
	void AdjustColliders(bool val){
		// better do this at runtime since we may add more buttons?
		for(int i = 0, max = taskList.ProductListGrid.transform.childCount; i < max; i++){
			taskList.ProductListGrid.transform.GetChild(i).gameObject.GetComponent<Collider>().enabled = val;
		}
	}
}
