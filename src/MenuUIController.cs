/*
 * Runs the town menu. On the first launch it plays a logo intro that scrolls the town into view;
 * on later visits it runs a short scroll; either way it then lets the player pick a career
 * building. The intro is a chain of Invoke and iTween oncomplete callbacks: StartIntroSeq,
 * FadeOutYCBA, ClearClouds, TownScrollIntroSequence, EnableUserInteraction, ShowRewardScreen.
 * EnableUserInteraction sets Constants.skipSplashScreen, which selects the short path next time,
 * and enables the drag collider that GoToCareer checks. GoToCareer goes through DownloadManager
 * and ends in LoadLevel, which maps the building's object name to a scene.
 */
using UnityEngine;
using System.Collections.Generic;
using TheChef;

public class MenuUIController : MonoBehaviour {

  /// <summary>
  /// Static, so it survives scene reloads. The daily reward check in ShowRewardScreen therefore
  /// happens once per app run, even when the shopping bag tween completes more than once.
  /// </summary>
  private static bool firstRun = true;

  public BoxCollider townDragControllers;
  public GameObject townBackgroundObj;
  bool isLoadingLevel = false;

  public GameObject sparkleOne;
  public GameObject sparkleTwo;
  public GameObject ralvovikFigure;
  public GameObject ralvovikLogo;
  public GameObject loading;
  public GameObject calvirelLogo;
  public GameObject ycbaLogo;
  public GameObject shoppingBag;
  public UIWidget uiWidget;

  public List<GameObject> cloudsList;
  public string versionNumber = "0.69";

  bool goNegative = false;

  public UILabel versionLabel;

  public RalvovikEyesMove eyeAnim;
  public RalvovikMouthMove mouthAnim;

  public RewardScreen rewardScreen;
  public GameObject ClickBlocker;

	// Use this for initialization
  void Awake () {
    iTween.Init(townBackgroundObj);
    iTween.Init(ralvovikFigure);
    iTween.Init(shoppingBag);
    // Awake runs before OnEnable, so the analytics plugin is initialised before OnEnable logs its
    // first event.
    MyTreasureDataPlugin.Instance.Init();
  }

  void OnEnable(){
    // Start time for the duration that LoadLevel reports with its exit event.
    timeSceneStarted = Time.time;

    // The whole setup is skipped while Constants.gameRunning is set.
    if( !Constants.gameRunning ){
      Debug.Log( "-------------------------Game Started" );
      Application.targetFrameRate = 60;

      versionLabel.text = "v " + versionNumber;

      loading.SetActive(false);

      if( !Constants.skipSplashScreen ) {
        MyTreasureDataPlugin.Instance.TD_Event_enter("TownScene", string.Empty);
        StartCoroutine(AppConfig.Instance.UpdateConfig());
        // Dragging stays off until EnableUserInteraction runs, so GoToCareer ignores taps during
        // the intro.
        townDragControllers.enabled = false;
        
      	SetupScenePositions();

	      calvirelLogo.SetActive(true);
      	// Intro timing: the second logo appears at 2 s and fades 2 s after that. The figure then
      	// slides in, and the town scrolls for 2.5 s after a 0.5 s delay.
      	Invoke("StartIntroSeq", 2f);

      	AndroidFirstBootPermissionRequester androidPermissions = FindObjectOfType<AndroidFirstBootPermissionRequester>();
      	if(androidPermissions != null)
      	{
      		androidPermissions.CheckPermissions();
      	}

      NewMusicManager.Instance.playMusicByName("MT_OPEN_01_d4t", false, 0);
      NewMusicManager.Instance.playMusicByName("MT_MM_01_d4", true, 4.754f);
      }
      else {
        Debug.Log("-------------------------Skip splash screen");
        Singleton<SoundManager>.Instance.StopAudio();

        NewMusicManager.mxManager.stopAllMusic();
        NewMusicManager.Instance.playMusicByName("MT_MM_01_d4", true, 0);

        // ShowGirls runs after this method returns. It resets the town to x 390 and scrolls it, so
        // the town position set below is replaced then.
        Invoke("ShowGirls", 0f);
        townBackgroundObj.transform.localPosition = new Vector3(176, 0, 0);
        ralvovikFigure.transform.localPosition = new Vector3(-512, -384, 0);
        // On this path interaction is enabled at once. The scroll started by ShowGirls calls
        // EnableUserInteraction again when it completes.
        EnableUserInteraction();

      }
      
    } // game already running, do nothing
  }

  void SetupScenePositions() {
    ralvovikFigure.SetActive(false);
    // Placed off screen to the left, so ClearClouds can slide it in to x -512.
    ralvovikFigure.transform.localPosition = new Vector3(-1000, -384, 0);
    townBackgroundObj.transform.localPosition = new Vector3(390, 0, 0);
  }

  void StartIntroSeq() {
    UIFade.FadeTo(uiWidget, 1f, 0f, .5f);
    ycbaLogo.SetActive(true);
    Invoke("FadeOutYCBA", 2f);
  }

  void FadeOutYCBA() {
    UIFade.FadeTo(ycbaLogo.GetComponent<UITexture>(), 1f, 0f, 0.25f);
    ClearClouds();
  }

  void ShowRewardScreen(){
     ClickBlocker.SetActive(false);
     // Opens the reward screen only on the first call of the app run, and only if Reward reports
     // at least one day passed.
     if(firstRun){
       int daysPassed = Reward.Instance.GetDaysPassed();
       if(daysPassed > 0){
         rewardScreen.Open();
       }
       firstRun = false;
     }
  }

  void ShowGirls() {
    ralvovikFigure.SetActive(true);
    ralvovikFigure.GetComponent<QuickVOPlayer>().PlayRalvovikIntro = false;
    TownScrollIntroSequence(0);
  }

  void LoadUI() {
    ralvovikFigure.SetActive(true);
  }

  void ClearClouds() {
    ralvovikFigure.SetActive(true);
    // Moves in local space, linearly, over 0.25 s.
    iTween.MoveTo(ralvovikFigure, iTween.Hash("position", new Vector3(-512, -384, 0), "time", 0.25f, "islocal", true, "easeType", "linear"));

    TownScrollIntroSequence(0.5f);
  }

  void TownScrollIntroSequence(float delay) {
    // Resets the start point so the scroll always runs from x 390 to x -200, whichever path called
    // it.
    townBackgroundObj.transform.localPosition = new Vector3(390, 0, 0);
    iTween.MoveTo(townBackgroundObj, iTween.Hash("position", new Vector3(-200, 0, 0), "time", 2.5f, "delay", delay, "islocal", true, "easeType", "easeInOutBack",
                                                    "oncompletetarget", gameObject, "oncomplete", "EnableUserInteraction"));
  }

  void EnableUserInteraction() {
    townDragControllers.enabled = true;
    if(sparkleTwo != null)
      sparkleTwo.SetActive(true);
    // Marks the intro as seen, so later OnEnable calls take the short path.
    Constants.skipSplashScreen = true;
    
    iTween.ScaleTo(shoppingBag, iTween.Hash("scale", Vector3.one, "time", 1.5f,
      "oncompletetarget", gameObject, "oncomplete", "ShowRewardScreen"));
  }

	public void GoToCareer(string career) {
	  // Ignores taps before one second of app time and while the drag collider is off, that is,
	  // until the intro has finished.
	  if(Time.time < 1|| !townDragControllers.enabled){
			return;
	  }

    // DownloadManager calls back with the building's object name, which LoadLevel maps to a scene.
    FindObjectOfType<DownloadManager>().GoToCareer(career, (backgroundObjName) => { LoadLevel(backgroundObjName);});
	}

  private float timeSceneStarted;
	public void LoadLevel(string objName) {
    ClickBlocker.SetActive(true);
    Singleton<SoundManager>.Instance.StopAudio();
		// isLoadingLevel makes repeated taps load only once. It is set only when the name matches
		// one of the two careers.
		if(!isLoadingLevel) {
      // Substring match: a name containing PastryChef goes to baking job select, and one
      // containing Pet goes to pet selection. PastryChef is checked first.
      if(objName.Contains("PastryChef")){
        isLoadingLevel = true;
        MyTreasureDataPlugin.Instance.TD_Event_enter(SceneNames.BakingJobSelect, SceneNames.TownScene);
        // Logs entering and leaving, with the seconds spent since OnEnable, before the buffered
        // scene load.
        MyTreasureDataPlugin.Instance.TD_Event_exit(SceneNames.BakingJobSelect, SceneNames.TownScene, Time.time - timeSceneStarted);
        BufferSceneController.Instance().LoadSceneWithBuffer(SceneNames.BakingJobSelect);
      }
      else if(objName.Contains("Pet")){
        isLoadingLevel = true;
        MyTreasureDataPlugin.Instance.TD_Event_enter(SceneNames.PetSelection, SceneNames.TownScene);
        MyTreasureDataPlugin.Instance.TD_Event_exit(SceneNames.PetSelection, SceneNames.TownScene, Time.time - timeSceneStarted);
        BufferSceneController.Instance().LoadSceneWithBuffer(SceneNames.PetSelection);
      }
		}
	}

  public void LoadTestLevel() {
    Singleton<SoundManager>.Instance.StopAudio();
    if(!isLoadingLevel) {
      isLoadingLevel = true;
      Application.LoadLevelAsync(2);
    }
  }

  public void ExitApp() {
    Application.Quit();
  }

  public string selectedCareer;
}
