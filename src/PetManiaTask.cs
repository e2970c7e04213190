/*
 * One entry in the pet mania task list. Init stores the task data, subscribes to IAP purchase
 * notifications, sets the lock overlay and fills the sprite and label; the lock check runs again
 * on every purchase. StartTask copies the pet and its two props into SceneDataTransfer, opens the
 * groom-and-glam popup under the popup panel, logs a free-play level start and records the task
 * id.
 */
using System.Collections.Generic;
using UnityEngine;


public class PetManiaTask : CSMonoBehaviour
{
    [Header("References")]
    public UILabel label;
    public UISprite pet;
    public UIAtlas petManiaAtlas;
    public GameObject locks;


    private PetManiaTasksController.TaskData taskData;

    public void Init(PetManiaTasksController.TaskData taskData)
    {
        this.taskData = taskData;
        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.IapPurchased, this, HandleOnIAPPurchased);

        CheckLock();
        SetPet();
    }

    private void HandleOnIAPPurchased(Dictionary<string, object> parms = null)
    {
        CheckLock();
    }

    private void CheckLock()
    {
        var data = taskData.petData;

        if (!data.isPremium)
        {
            MarkLocked(false);
            return;
        }

        // Here a recorded coin unlock also counts as unlocked.
        if (string.IsNullOrEmpty(data.IAP) ||
            User.Instance.HasIAP(data.IAP) ||
            User.Instance.HasAllPetVet() ||
            Singleton<Reward>.Instance.CheckItemUnlocked(data.GetLockID()))
        {
            MarkLocked(false);
            return;
        }

        MarkLocked(true);
    }

    /// <summary>
    /// The IAP name is set even when hiding, so the overlay always carries this pet's product.
    /// </summary>
    private void MarkLocked(bool status)
    {
        var data = taskData.petData;
        locks.GetComponent<LockControls>().IAPName = data.IAP;
        locks.SetActive(status);
    }

    public void SetPet()
    {
        // The sprite name is "Pet_" plus the pet name. If that sprite is missing, the prefab's
        // sprite stays.
        var petSprite = petManiaAtlas.GetSprite("Pet_" + taskData.petData.petName);
        if (petSprite != null)
        {
            pet.spriteName = petSprite.name;
        }
        label.text = taskData.petData.petName.ToUpper();
    }

    public void StartTask()
    {
        Singleton<SoundManager>.Instance.PlayVO(PetVetVONames.GetPetNameVO(taskData.petData));

        SceneDataTransfer.Instance.petData = taskData.petData;
        SceneDataTransfer.Instance.req1 = taskData.req1;
        SceneDataTransfer.Instance.req2 = taskData.req2;

        string path = "Prefabs/PetVet/Menus/" + PetVetStringConstants.GroomAndGlamPopup;
        GameObject prefab = (GameObject)Resources.Load(path);
        GameObject questMenu = InGameManager.Instance().GameInstantiate(prefab);
        questMenu.transform.parent = GameObject.FindGameObjectWithTag("PopupMenuPanel").transform;
        questMenu.transform.localPosition = Vector3.zero;
        questMenu.transform.localScale = Vector3.one;

        Singleton<MyTreasureDataPlugin>.Instance.TD_Event_level_started(taskData.petData.petName, "Free Play", "PetVet", taskData.petData.isFantasy ? "Fantasy Pets" : "Normal Pets");


        // PetVetTaskPopup.Treat sets this to -1 instead for a regular treatment.
        SceneDataTransfer.Instance.taskId = taskData.taskId;
    }
}
