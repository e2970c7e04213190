/*
 * A pet tile on the selection screen. On Awake it looks up its two required props in the prop
 * catalog by file name. Init then shows the pet's name, its health animation and its completion
 * star. CheckLock shows a lock overlay or a coin price for premium pets; it runs from Init and
 * again on every IAP purchase notification, so Init must set pet before such an event arrives.
 * Clicking a locked or priced tile buys the pet or opens the store. Clicking an open tile opens
 * the task popup, and the list's shared petIsSelected flag keeps a second popup from opening.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class PetControllerSelectionScreen : CSMonoBehaviour
{
    public UILabel petName;
    public string nameText;
    public GameObject completionStar;

    public PetProp req1;
    public PetProp req2;

    public string req1Name;
    public string req2Name;

    public GameObject petLock;

    public GameObject coinCost;

    PetData pet;
    Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.IapPurchased, this, CheckLock);
        GetRequermentsData();
    }

    /// <summary>
    /// Init runs first so propData is filled before the lookups. Find gives null when no FileName
    /// matches, and that null is passed on to the task popup.
    /// </summary>
    void GetRequermentsData()
    {
        PetPropCatalog.Instance.Init();
        req1 = PetPropCatalog.Instance.propData.Find(x => x.FileName == req1Name);
        req2 = PetPropCatalog.Instance.propData.Find(x => x.FileName == req2Name);
    }


    public void Init(PetData data)
    {
        pet = data;
        CheckLock();
        petName.text = data.petName;

        // hack for removing space in between item
        if (petName.text == "Strawberry")
        {
            petName.text = "Strawberry Bear";
        }

        // The animator is optional. "Healthy" is true once the player has played this pet.
        if (animator)
            animator.SetBool("Healthy", PetVetUserData.Instance.DidPlayPet(pet));

        completionStar.SetActive(PetVetUserData.Instance.DidCompletePet(pet));
    }

    /// <summary>
    /// Sets both the pet data's isLocked flag and the overlay. When locking, the overlay's
    /// LockControls gets the pet's IAP name.
    /// </summary>
    void MarkLocked(bool val)
    {
        if (val)
        {
            pet.isLocked = true;
            petLock.SetActive(true);
            petLock.GetComponent<LockControls>().IAPName = pet.IAP;
        }
        else
        {
            pet.isLocked = false;
            petLock.SetActive(false);
        }
    }

    void OnClick()
    {
        PetSelectionListPopulation selectionObj = FindObjectOfType<PetSelectionListPopulation>();

        if (petLock.activeSelf || coinCost.activeSelf)
        {
            // For example, with coinCost 50 and enough coins, 50 is deducted, a permanent unlock
            // is recorded under the pet's lock id and the price is hidden. Without enough coins
            // the no-coins dialog shows and nothing changes.
            if (pet.coinCost > 0)
            {
                if (!Singleton<Reward>.Instance.CheckEnoughCurrency(pet.coinCost))
                {
                    // no coins message
                    DialogsManager.instance.ShowNoCoins();
                    return;
                }
                Singleton<Reward>.Instance.DeductCurrency(pet.coinCost);
                Singleton<Reward>.Instance.UnlockItem(pet.GetLockID(), Constants.Career.PetVet, Reward.UnlockType.PermanentUnlock);
                coinCost.SetActive(false);

            }
            else
            {
                Singleton<SoundManager>.Instance.PlayVO(PetVetVONames.AllPetsBundle);
                Singleton<IAPManager>.Instance.OpenStore(Constants.eCareer.VET, pet.IAP);
            }
        }
        else
        {
            // PetVetTaskPopup.Close clears this flag.
            if (selectionObj.petIsSelected)
            {
                return;
            }
            Singleton<SoundManager>.Instance.PlayVO(PetVetVONames.GetPetNameVO(pet));
            // Fires 2 seconds after the name voice line and plays only if the task popup still
            // exists then.
            Invoke("PlayRandomFact", 2.0F);
            string path = "Prefabs/PetVet/Menus/" + PetVetStringConstants.TaskPopup;
            GameObject prefab = (GameObject)Resources.Load(path);
            GameObject questMenu = InGameManager.Instance().GameInstantiate(prefab);
            questMenu.GetComponent<PetVetTaskPopup>().Init(pet, req1, req2);
            questMenu.transform.parent = GameObject.FindGameObjectWithTag("PopupMenuPanel").transform;
            questMenu.transform.localPosition = Vector3.zero;
            questMenu.transform.localScale = Vector3.one;

            selectionObj.petIsSelected = true;
        }
    }

    void PlayRandomFact()
    {
        PetVetTaskPopup taskPopup = FindObjectOfType<PetVetTaskPopup>();
        if (taskPopup != null)
        {
            Singleton<SoundManager>.Instance.PlayVO(PetVetVONames.GetRandomFact(pet));
        }
    }

    void CheckLock(Dictionary<string, object> parms = null)
    {
        if (!pet.isPremium)
        {
            MarkLocked(false);
            return;
        }

        // The pet is unlocked when it has no IAP name, the user owns that IAP, or the user owns
        // the full pet vet set.
        if (string.IsNullOrEmpty(pet.IAP) || User.Instance.HasIAP(pet.IAP) || User.Instance.HasAllPetVet())
        {
            MarkLocked(false);
            coinCost.SetActive(false);
            return;
        }

        MarkLocked(true);

        // Coin-priced pets never keep the lock overlay. The price label is shown only while no
        // coin unlock is recorded.
        if (pet.coinCost > 0)
        {
            MarkLocked(false);
            if (!Singleton<Reward>.Instance.CheckItemUnlocked(pet.GetLockID()))
            {
                MarkLocked(false);
                // show cost
                coinCost.SetActive(true);
                coinCost.GetComponentInChildren<UILabel>().text = pet.coinCost.ToString();
            }
        }
    }
}
