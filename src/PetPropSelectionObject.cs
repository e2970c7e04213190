/*
 * UI entry for one prop that shows either an IAP lock or a rank lock. Awake subscribes to
 * purchases, which recheck the locks, and to temporary decoration unlocks, which clear the IAP
 * lock when the event's prop is this same object. Init stores the prop and checks its locks.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetPropSelectionObject : CSMonoBehaviour
{
	public GameObject rankLock;
	public GameObject iapLock;
	public PetProp petProp;
	private bool isLocked = false;

	void Awake()
	{
		NotificationCenter.Instance.SubscribeToEvent(NotificationNames.IapPurchased, this, HandlePurchase);
        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.DecorationTemporalUnlock, this, HandleTemporalUnlock);

    }

	void HandlePurchase(Dictionary<string, object> parms)
	{
		CheckLocks();
	}

    void HandleTemporalUnlock(Dictionary<string, object> parms)
    {
        if ((parms["item"] as PetProp) == petProp)
        {
            LockIAP(false);
        }
    }

	public void Init(PetProp p)
	{
		petProp = p;
		CheckLocks();
	}

	/// <summary>
	/// Props with an IAP are decided by ownership alone. Other props compare RequiredRank with the
	/// user's title index plus one, so a title index of 2 allows a RequiredRank of up to 3.
	/// </summary>
	void CheckLocks()
	{
		if (petProp == null) { return; }

		if (!string.IsNullOrEmpty(petProp.IAP))
		{
			if (User.Instance.HasIAP(petProp.IAP) || User.Instance.HasAllPetVet())
			{
				LockIAP(false);
				return;
			}
			else
			{
				LockIAP(true);
				return;
			}
		}

		int titleID = (int) PetVetUserData.Instance.GetUserTitle() + 1;
		if (petProp.RequiredRank <= titleID || User.Instance.HasAllPetVet())
		{
			LockRank(false);
		}
		else
		{
			LockRank(true);
		}
	}

	void LockIAP(bool val)
	{
		if (val)
		{
			iapLock.SetActive(true);
			iapLock.GetComponent<AdCoinLockControls>().IAPName = petProp.IAP;
			rankLock.SetActive(false);
			isLocked = true;
		}
		else
		{
			iapLock.SetActive(false);
			isLocked = false;
		}
	}

	void LockRank(bool val)
	{
        val = false;
		rankLock.SetActive(val);
		if (val)
		{
			rankLock.GetComponent<PetVetRankLock>().Init((PetVetCareerSettings.ePetVetTitle) (petProp.RequiredRank - 1));
		}
	}
}
