/*
 * End-of-round sequence. It plays fireworks unless they are skipped, plays encouragement, and
 * takes a screenshot 4 s later. ScreenShotComplete then loads the win menu, and
 * DisplayDecorSelection finds that menu's instance by its "(Clone)" name to show its decoration
 * dialog.
 */
using UnityEngine;

public class WinSequence : MonoBehaviour {

	public GameObject winDialog;

	public void InitiateSequence()
	{
		
        if (!Singleton<GameSessionManager>.Instance.skipFireworks)
        {
            NotificationCenter.Instance.PostEvent(NotificationNames.ShowFireworks, this, null);

            Singleton<SoundManager>.Instance.PlayFX(SFXNames.Gliss, false);
        }

		Singleton<SoundManager>.Instance.PlayRandomEncouragement(false);

		// The 4 s delay means the screenshot is requested after the celebration has begun.
		Invoke("StartSeq",4f);
	}

	void StartSeq()
	{
		Singleton<GameSessionManager>.Instance.GameScreenshot();
	}

	public void ScreenShotComplete()
	{
		MenuManager.LoadMenu(StringConstants.MenuNames.PastryChefWin, 0.8f, null);
	}

	public void DisplayDecorSelection()
	{
		 winDialog = GameObject.Find(StringConstants.MenuNames.PastryChefWin+"(Clone)");

		SideSelectionDialogDecoration decorationDialog = winDialog.GetComponent<SideSelectionDialogDecoration>();
		if(decorationDialog!=null)
		decorationDialog.Show();
	}
	
}
