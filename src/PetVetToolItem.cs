/*
 * Drives one tool button: its lock state, its timed-unlock countdown and what a click does.
 * Premium tools stay locked unless the user owns the full pet-vet set or the magical tools
 * purchase, or AmazonKids is set. A locked tool can still open through a timed reward or a
 * special-offer notification. A purchase notification reruns Init, so the lock updates without
 * reloading. Clicking an unlocked tool posts ToolSelected, disables its collider and sends a
 * content-clicked analytics event.
 */
using UnityEngine;
using System.Collections.Generic;
using CSFramework;
using UnityEngine.UI;

public class PetVetToolItem : CSMonoBehaviour {
	public GameObject lockItem;
	public bool isLocked;
	public bool isPremium;
	public UISprite itemImg;
	public PetVetTools toolType;
	
	public GameObject timerIcon;
	public UnityEngine.UI.Button unlockButton;

	void Awake(){
		NotificationCenter.Instance.SubscribeToEvent(NotificationNames.IapPurchased, this, (System.Action<System.Collections.Generic.Dictionary<string,System.Object>>)Recheck);
		NotificationCenter.Instance.SubscribeToEvent(NotificationNames.ToolSpecialOfferUnlock, this, (System.Action<System.Collections.Generic.Dictionary<string,System.Object>>)HandleSpecialOfferUnlock);
		Init();
	}

	void Recheck(System.Collections.Generic.Dictionary<string,System.Object> parms){
		Init();
	}
	public void Init(){
		if(isPremium){
			if(User.Instance.HasAllPetVet()||AmazonKids.isAmazonKids||User.Instance.HasIAP(BundleNames.MagicalTools)){
				MarkLocked(false);
			}else{
				MarkLocked(true);
				CheckTimedUnlock();
			}
		}else{
			MarkLocked(false);
		}
	}
	
	public string GetLockID(){
		// Key shared with the reward system, such as PetVetTool_<toolType>_True for a premium
		// tool; the premium flag is part of the key.
		return "PetVetTool_"+toolType+"_"+isPremium;
	}

	void HandleSpecialOfferUnlock(System.Collections.Generic.Dictionary<string,System.Object> parms){
		// Only the item passed under the item key unlocks; every other tool ignores the event.
		if(parms["item"] as PetVetToolItem==this){
			MarkLocked(false);
		}
	}
	
	void MarkLocked(bool val){
		
		if(val){
			isLocked = true;
			lockItem.SetActive(true);
			itemImg.color = Color.grey;
		}else{
			isLocked = false;
			lockItem.SetActive(false);
			itemImg.color = Color.white;
		}
	}
	
	/// <summary>
	/// Reached only for premium tools still locked; an unlock already granted by the reward system
	/// shows its countdown.
	/// </summary>
	void CheckTimedUnlock(){
		
		if(Reward.Instance.CheckItemUnlocked(GetLockID())){
			MarkLocked(false);
			ShowTimedUnlock();
		}
	}
	
	public void ShowTimedUnlock(){
		MarkLocked(false);
		// The timer is placed where the lock icon sits, under the same parent.
		GameObject timerObject = Instantiate(Resources.Load("Prefabs/PetVet/Timer"), lockItem.transform.position, Quaternion.identity, lockItem.transform.parent) as GameObject;
		Timer timer = timerObject.GetComponent<Timer>();
		UserRewardData.UnlockItemData itemData = Reward.Instance.GetItemData(GetLockID());
		// Convert.ToDateTime parses unlockStart with the current culture's date format.
		System.DateTime start = System.Convert.ToDateTime(itemData.unlockStart);
		timer.SetTimer(start, itemData.duration);
	}

	void OnClick(){
		if(isLocked){
			PopupsHandler.Instance.unlockItemMsg.SetActive(true);
		}else{
			
			Dictionary<string,object> parms = new Dictionary<string, object>(){};
			parms.Add("toolType",gameObject.name);
			parms.Add("PetVetToolItem",this);
			NotificationCenter.Instance.PostEvent(PetVetNotificationNames.ToolSelected,null,parms);
			// Blocks further clicks on this tool until the collider is enabled again.
			GetComponent<Collider>().enabled =  false;
			PetData pData = PetVetGameManager.Instance.currentPet;
			string themeType = pData.isFantasy?"Fantasy Pets":"Normal Pets";
			string sessionType = !PetVetGameManager.Instance.isPetManiaTask?"Regular":"Free Play";

			string premiumString = PetVetGameManager.Instance.currentPet.isPremium?"_Premium":string.Empty;
			string toolString = toolType.ToString()+premiumString;

			MyTreasureDataPlugin.Instance.TD_Event_content_clicked (pData.petName, sessionType, "PetVet", SceneNames.PetExamRoom,toolString, themeType);
		}
		
	}
}
