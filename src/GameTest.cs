/*
 * Start sets up the pastry chef career scene. It clears the static ingredient flags and the
 * tutorial flag, queues the career menu, builds the career product list, swaps out any playing
 * audio for one music track, ends the current game session and turns off multi-touch. webstuff is
 * a coroutine that fetches a URL and keeps the finished request.
 */
using System.Collections;
using UnityEngine;

public class GameTest : MonoBehaviour
{
	public GameObject objParent;

	public UIAtlas referenceAtlas_SDHD;
	public UIAtlas referenceAtlas_SD;
	public UIAtlas UI_MainMenu;

	public string professionToPlay;
   public int gameTypeToPlay;
   public string gameTypeString;
   public string gameTypeStringMaster;
   public int gameStagesTotal = 0;
	public int startingGameStageTest = 1;

    /// <summary>
    /// Static, so every instance shares these two flags; each Start resets both to false.
    /// </summary>
    public static bool dryIng = false;
	private bool PastryWindowUp;
	private bool bTutorialActive;
	public static bool wetIng;

	WWW wwwobject;

	void Start ()
	{
		dryIng = false;
		wetIng = false;
		bTutorialActive = false;
		MenuManager.LoadMenu (StringConstants.MenuNames.PastryChefCareerPage, 1.0f);
		InitializeCareers ();
		Singleton<SoundManager>.Instance.StopAudio ();
		NewMusicManager.Instance.stopAllMusic ();
		NewMusicManager.Instance.playMusicByName ("MT_CAR_PC_01_d2");
		// Ends the last baking session: the session manager goes, and the next bake starts a new one.
		if (Singleton<GameSessionManager>.Instance.gameObject != null) {
			Singleton<GameSessionManager>.Instance.EndSession ();
		}

		Input.multiTouchEnabled = false;
	}

	/// <summary>
	/// Yields the request each frame until isDone is true, then stores it in wwwobject.
	/// </summary>
	IEnumerator webstuff(string str){
		WWW www = new WWW (str);
		while (!www.isDone) {
			yield return www;
		}
		wwwobject = www;
	}

	public void InitializeCareers ()
	{
		ProductLibrary.Instance.CreateCareerProductList ();
	}

}
