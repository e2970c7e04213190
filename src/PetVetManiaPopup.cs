/*
 * The pet mania popup. On Awake it refuses to open with fewer than two stars. Otherwise it builds
 * the task list, logs the scene change and hides the treatment counter; ClosePopup restores the
 * counter and removes the popup through PetVetMenuLoader.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetVetManiaPopup : CSMonoBehaviour
{
    [Header("References")]
    public Transform tasksHolder;

    private GameObject treatmentCounter;

    List<PetManiaTask> tasks = new List<PetManiaTask>();

    bool isManiaLocked
    {
        get
        {
            // For example, 1 star keeps it locked and 2 opens it.
            return PetVetUserData.Instance.GetNumStars() < 2;
        }
    }

    void Awake()
    {
        if (isManiaLocked)
        {
            DialogsManager.instance.ShowAlert(I2.Loc.ScriptLocalization.Get("LOC_KEY_General_RequiredStars"), null);
            // The popup destroys itself before anything is built.
            Destroy(gameObject);
            return;
        }

        PopulateManiaTasks();

        Singleton<MyTreasureDataPlugin>.Instance.TD_Event_enter(SceneNames.PetMania.ToString(), SceneNames.PetSelection.ToString());
        Singleton<MyTreasureDataPlugin>.Instance.TD_Event_exit(SceneNames.PetMania.ToString(), SceneNames.PetSelection.ToString(), SceneTimer.instance.GetTimer());
        SceneTimer.instance.ResetTimer();


        // Requires a TreatmentCounter in the scene.
        treatmentCounter = FindObjectOfType<TreatmentCounter>().gameObject;
        treatmentCounter.SetActive(false);
    }

    void PopulateManiaTasks()
    {
        GameObject maniaTaskPrefab = PetVetAssetLoaderUtility.GetPetVetManiaPrefab();

        var taskList = PetManiaTasksController.GetTasksList();
        for (int i = 0; i < taskList.Count; i++)
        {
            var taskObj = Instantiate(maniaTaskPrefab, Vector3.zero, Quaternion.identity, tasksHolder);
            tasks.Add(taskObj.GetComponent<PetManiaTask>());
            // i indexes both lists because each task is appended just before its Init.
            tasks[i].Init(taskList[i]);
        }
    }

    public void ClosePopup()
    {
        treatmentCounter.SetActive(true);
        SceneTimer.instance.ResetTimer();
        PetVetMenuLoader.RemoveCurrentMenu();
    }
}
