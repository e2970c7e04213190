/*
 * One selectable tool button. UpdateGraphic loads the tool's texture, sizes it and decides whether
 * it is locked, and OnClick either shows the unlock popup or announces the chosen tool. A purchase
 * notification reruns UpdateGraphic so the lock reflects the new purchase. A locked tool that
 * Reward reports as timer-unlocked gets a countdown in place of its lock.
 */
using UnityEngine;
using System.Collections.Generic;

public class PastryToolItem : CSMonoBehaviour  {
	public UITexture itemImg;
	public PastryTools toolType;
	public GameObject lockItem;
	public bool isLocked = false;
	public GameObject timerIcon;
	
	// Use this for initialization
	void Start () 
	{	
		NotificationCenter.Instance.SubscribeToEvent(NotificationNames.IapPurchased,this,RecheckHandler);
	}
	
	private void RecheckHandler(Dictionary<string,object> parms)
	{
		UpdateGraphic();
	}
	
	public string GetLockID()
	{
		// Whisk yields "PastryTool_Whisk", the key passed to Reward.
		return "PastryTool_"+toolType;
	}
	
	private void CheckTimedUnlock()
	{
		if(Reward.Instance.CheckItemUnlocked(GetLockID()))
		{
			ShowTimedUnlock();
		}
	}
	
	private void MarkLocked(bool val)
	{
		if(val)
		{
			isLocked = true;
			lockItem.SetActive(true);
		}
		else
		{
			isLocked = false;
			lockItem.SetActive(false);	
		}
	}
	
	/// <summary>
	/// Clears the lock so clicks go through, then places a Timer prefab at the lock's position
	/// under the same parent. The timer starts from the stored unlock start and duration.
	/// </summary>
	public void ShowTimedUnlock()
	{
		MarkLocked(false);
		
		GameObject timerObject = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/PetVet/Timer"),lockItem.transform.position,Quaternion.identity,lockItem.transform.parent);
		Timer timer = timerObject.GetComponent<Timer>();
		UserRewardData.UnlockItemData data = Reward.Instance.GetItemData(GetLockID());
		System.DateTime targetTime = System.Convert.ToDateTime(data.unlockStart);
		timer.SetTimer(targetTime,data.duration);
	}
	
	/// <summary>
	/// toolType must be set before calling, since it picks both the texture and whether the tool
	/// can be locked.
	/// </summary>
	public void UpdateGraphic()
	{
		itemImg.gameObject.SetActive(true);
		switch(toolType)
		{
			case PastryTools.Whisk:
				itemImg.mainTexture = (Texture2D)AssetManager.Instance.GetAssetFromBundle("Textures/PastryChef/Tools/Whisk_SD");
				itemImg.MakePixelPerfect();
				isLocked = false;
			break;
			case PastryTools.ElectricMixer:
				itemImg.mainTexture = (Texture2D)AssetManager.Instance.GetAssetFromBundle("Textures/PastryChef/Tools/MixerStoppedHD");
				isLocked = false;
				// The electric mixer, frosting bag and SuperOver are locked and greyed unless the
				// user owns the "Chef_Equipment_Pack" purchase or HasAllPastryChef is true.
				if(!User.Instance.HasIAP("Chef_Equipment_Pack") && !User.Instance.HasAllPastryChef())
				{
					isLocked = true;
					itemImg.color = Color.gray;
				}
				itemImg.MakePixelPerfect();
			break;
			case PastryTools.DrySpoon:
				itemImg.mainTexture = (Texture2D)AssetManager.Instance.GetAssetFromBundle("Textures/PastryChef/Tools/MixingSpoon_SD");
				isLocked = false;
				itemImg.MakePixelPerfect();
				// MakePixelPerfect first resets the widget to the texture's native size, so
				// doubling here does not compound when UpdateGraphic runs again.
				itemImg.GetComponent<UIWidget>().width*=2;
				itemImg.GetComponent<UIWidget>().height*=2;
			break;
			case PastryTools.Spatula:
				itemImg.mainTexture = (Texture2D)AssetManager.Instance.GetAssetFromBundle("Textures/PastryChef/Tools/Spatula_SD");
				isLocked = false;
				itemImg.MakePixelPerfect();
				itemImg.GetComponent<UIWidget>().width*=2;
				itemImg.GetComponent<UIWidget>().height*=2;
			break;
			case PastryTools.FrostingBag:
				itemImg.mainTexture = (Texture2D)AssetManager.Instance.GetAssetFromBundle("Textures/PastryChef/Tools/FrostingBag_SD");
				isLocked = false;
				if(!User.Instance.HasIAP("Chef_Equipment_Pack") && !User.Instance.HasAllPastryChef())
				{
					isLocked = true;
					itemImg.color = Color.gray;
				}
				itemImg.MakePixelPerfect();
				itemImg.GetComponent<UIWidget>().width*=2;
				itemImg.GetComponent<UIWidget>().height*=2;
			break;
			case PastryTools.Over:
				itemImg.mainTexture = (Texture2D)AssetManager.Instance.GetAssetFromBundle("Textures/PastryChef/Tools/Oven_Icon_SD");
				isLocked = false;
				itemImg.MakePixelPerfect();
				itemImg.GetComponent<UIWidget>().width*=2;
				itemImg.GetComponent<UIWidget>().height*=2;
			break;
			case PastryTools.SuperOver:
				itemImg.mainTexture = (Texture2D)AssetManager.Instance.GetAssetFromBundle("Textures/PastryChef/Tools/Oven5000_Icon_SD");
				isLocked = false;
				if(!User.Instance.HasIAP("Chef_Equipment_Pack") && !User.Instance.HasAllPastryChef())
				{
					isLocked = true;
					itemImg.color = Color.gray;
				}
				itemImg.MakePixelPerfect();
				itemImg.GetComponent<UIWidget>().width*=2;
				itemImg.GetComponent<UIWidget>().height*=2;
			break;
		}
		
		// A locked tool may be unlocked again at once by CheckTimedUnlock. On the unlocked path,
		// the white colour undoes the grey set for locked tools.
		if(isLocked)
		{
			lockItem.SetActive(true);
			CheckTimedUnlock();
		}
		else
		{
			lockItem.SetActive(false);
			itemImg.color = Color.white;
		}
	}		
	
	private void OnClick()
	{
		// Locked tools show the unlock message and post nothing.
		if(isLocked)
		{
			PopupsHandler.Instance.unlockItemMsg.SetActive(true);
			return;
		}
		
		Dictionary<string,object> parms = new Dictionary<string, object>()
		{
			{"tool",toolType}
		};
		
		// Listeners read the chosen tool from the "tool" key.
		NotificationCenter.Instance.PostEvent(NotificationNames.UserSelectedTool,this,parms);
		
		//All chef event
		Product product = GameSessionManager.Instance.currentProduct;
 		MyTreasureDataPlugin.Instance.TD_Event_content_clicked(product.DisplayMsg,(product.isFreePlay)?"Free Play":"Regular","PastryChef",SceneNames.BakingScene,toolType.ToString(),"N/A");
	}
}
