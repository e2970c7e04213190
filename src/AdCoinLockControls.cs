/*
 * Shows the lock badge on a pet prop in a selection list, and routes a tap to the matching unlock
 * flow. Init reads the prop from the parent PetPropSelectionObject and then sets the badge. Start
 * only starts the sway animation. OpenShop reads that same prop, so Init must run before a tap.
 */
using UnityEngine;

public class AdCoinLockControls : MonoBehaviour {

	public Constants.eCareer careerType;
	public GameObject adIcon;
	public GameObject coinIcon;
	public UILabel coinLabel;
	
	private PetPropSelectionObject petPropObject;
	private PetProp petProp;
	public string IAPName = string.Empty;

	public bool bAnimates = true;
	
	public void Init(){
		// The prop comes from the nearest PetPropSelectionObject up the hierarchy. CheckLocks and
		// OpenShop both dereference it.
		petProp = GetComponentInParent<PetPropSelectionObject>().petProp;
		CheckLocks();
	}

	// Use this for initialization
	void Start () {
		if (bAnimates) {
			gameObject.transform.localEulerAngles = new Vector3(0, 0, -5);
			iTween.RotateTo (gameObject,iTween.Hash("name", "lockDanceInPlace", "z", 5f, "time", .75f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine));
		}
	}
	
	void CheckLocks(){
		// An item that is already unlocked needs no badge, so the whole lock object is hidden.
		if(Reward.Instance.CheckItemUnlocked(petProp.GetLockID()))
        {
			gameObject.SetActive(false);
			return;
		}

		coinIcon.SetActive(false);
		adIcon.SetActive(false);
		switch(petProp.unlocktype)
        {
			
		case ItemDatabase.ItemUnlockType.coins:
			adIcon.SetActive(false);
			coinIcon.SetActive(true);
			coinLabel.text = petProp.coinCost.ToString();
			break;
		case ItemDatabase.ItemUnlockType.Ad:
			// The ad icon shows only while ads are left for items. At zero the badge stays visible
			// but shows no icon.
			if(PetVetGameManager.Instance.adRemainingForItems > 0)
            {
				coinIcon.SetActive(false);
				adIcon.SetActive(true);
			}else{
				coinIcon.SetActive(false);
				adIcon.SetActive(false);
			}
			break;
		case ItemDatabase.ItemUnlockType.free:
			coinIcon.SetActive(false);
			adIcon.SetActive(false);
			break;
		default:
			coinIcon.SetActive(false);
			adIcon.SetActive(false);
			// Any unlock type not listed leaves both icons hidden and logs its name.
			Debug.LogError(petProp.unlocktype + " unhandled");
			break;
		}
	}

	public void OpenShop(){
		// Coin and ad items open the in-game unlock popup with this prop. Every other type opens
		// the IAP store for careerType and IAPName.
		switch(petProp.unlocktype)
        {
		case ItemDatabase.ItemUnlockType.coins:
		case ItemDatabase.ItemUnlockType.Ad:
			PopupsHandler.Instance.unlockPropProp.SetPetProp(petProp);
			break;
		default:
			Singleton<IAPManager>.Instance.OpenStore(careerType, IAPName);
			break;
		}
	}
}
