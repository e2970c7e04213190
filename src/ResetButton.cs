/*
 * Handles one press that leaves the baking scene. It shows the loading object, switches the audio
 * and sends level-over, enter and exit analytics events with the scene timer. It then loads the
 * job-select scene through the buffer controller. The pressed flag is shared with
 * OnProductListBack, so after either one runs, both ignore later calls.
 */
using UnityEngine;

public class ResetButton : MonoBehaviour {

	public GameObject loading;
	
	bool pressed = false;
	
	void OnClick()
	{
		// Presses made with two or more fingers are ignored.
		if ( (Input.touchCount <= 1) && (!pressed) )
		{
			pressed = true;
			
			if(loading != null)
            {
                loading.SetActive(true);
            }
			
			SoundManager.Instance.StopAudio();
            SoundManager.Instance.PlayFX(SFXNames.Gliss, false);
			
			Product currentProduct = GameSessionManager.Instance.currentProduct;
            MyTreasureDataPlugin.Instance.TD_Event_level_over(currentProduct.DisplayName, "Regular", "PastryChef", currentProduct.Type, "Complete", SceneTimer.instance.GetTimer());
            MyTreasureDataPlugin.Instance.TD_Event_enter(SceneNames.BakingJobSelect, SceneNames.BakingScene);
            MyTreasureDataPlugin.Instance.TD_Event_exit(SceneNames.BakingJobSelect, SceneNames.BakingScene, SceneTimer.instance.GetTimer());
			
			BufferSceneController.Instance().LoadSceneWithBuffer(SceneNames.BakingJobSelect);
		}
	}

    /// <summary>
    /// Removes the current menu from the screen when the 'Back' button is pressed.
    /// </summary>
    private void OnProductListBack()
    {
		if(pressed) return;
		
		pressed = true;
		MenuManager.RemoveCurrentMenu();
    }
	
}
