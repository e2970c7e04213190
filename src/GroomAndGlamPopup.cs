/*
 * Popup buttons that store the next exam room step in SceneDataTransfer (ChartTreatment for groom,
 * Popup for glam), log the scene change and load the exam room.
 */
using UnityEngine;

public class GroomAndGlamPopup : MonoBehaviour 
{
	
	public void GroomButton()
	{
		SceneDataTransfer.Instance.customStep = PetVetGameManager.GameSteps.ChartTreatment;
		Treat();
	}

	public void GlamButton()
	{
		SceneDataTransfer.Instance.customStep = PetVetGameManager.GameSteps.Popup;
		Treat();
	}

	private void Treat()
	{
		// Audio is stopped before the scene change. Only the exit event carries the current
		// SceneTimer value.
		Singleton<SoundManager>.Instance.StopAudio();
		Singleton<MyTreasureDataPlugin>.Instance.TD_Event_enter(SceneNames.PetExamRoom.ToString(), SceneNames.PetMania.ToString());
		Singleton<MyTreasureDataPlugin>.Instance.TD_Event_exit(SceneNames.PetExamRoom.ToString(), SceneNames.PetMania.ToString(),SceneTimer.instance.GetTimer());
		BufferSceneController.Instance().LoadSceneWithBuffer(SceneNames.PetExamRoom);
	}

	public void ClosePopup()
	{
		Destroy(this.gameObject);
	}
}
