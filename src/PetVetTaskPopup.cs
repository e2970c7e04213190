/*
 * The task popup for a chosen pet. Init shows the happy poster once the pet has been played, and
 * otherwise the sad poster with the breed as its label. Treat hands the pet and props to the exam
 * room through SceneDataTransfer and loads that scene. Close shrinks and destroys the popup and
 * clears the list's petIsSelected flag.
 */
using UnityEngine;

public class PetVetTaskPopup : MonoBehaviour
{
    public UITexture petDest;
    public UILabel petLabel;

    private PetData petData;
    public PetProp req1;
    public PetProp req2;

    public void Init(PetData pet, PetProp requirement1, PetProp requirement2)
    {
        petData = pet;
        req1 = requirement1;
        req2 = requirement2;

        Texture petPoster = PetVetUserData.Instance.DidPlayPet(pet) ? pet.Happy : pet.Sad;
        if (!PetVetUserData.Instance.DidPlayPet(pet))
        {
            // For a played pet the label keeps its prefab text.
            petLabel.text = pet.Breed;
        }
        // A null poster leaves the current texture in place.
        if (petPoster != null)
        {
            petDest.mainTexture = petPoster;
        }
    }

    public void Treat()
    {
        SceneDataTransfer.Instance.petData = petData;
        SceneDataTransfer.Instance.req1 = req1;
        SceneDataTransfer.Instance.req2 = req2;
        Singleton<SoundManager>.Instance.StopAudio();

        SceneDataTransfer.Instance.taskId = -1; // -1 used for nothing has been selected
        Singleton<MyTreasureDataPlugin>.Instance.TD_Event_level_started(petData.petName, "Regular", "PetVet", petData.isFantasy ? "Fantasy Pets" : "Normal Pets");
        Singleton<MyTreasureDataPlugin>.Instance.TD_Event_enter(SceneNames.PetExamRoom.ToString(), SceneNames.PetSelection.ToString());
        Singleton<MyTreasureDataPlugin>.Instance.TD_Event_exit(SceneNames.PetExamRoom.ToString(), SceneNames.PetSelection.ToString(), SceneTimer.instance.GetTimer());
        BufferSceneController.Instance().LoadSceneWithBuffer(SceneNames.PetExamRoom);
    }

    public void Close()
    {
        Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress);
        // The flag is cleared right away, while the shrink animation is still running.
        StartCoroutine(ShrinkDestroy());
        PetSelectionListPopulation selectionObj = GameObject.FindObjectOfType<PetSelectionListPopulation>();
        selectionObj.petIsSelected = false;
    }

    System.Collections.IEnumerator ShrinkDestroy()
    {
        TweenScale.Begin(gameObject, 0.25f, Vector3.zero);
        // Matches the 0.25 s tween, so the object is destroyed once it has shrunk.
        yield return new WaitForSeconds(0.25f);
        Destroy(gameObject);
    }

}
