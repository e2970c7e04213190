/*
 * Switches the pastry menu between its career and free-play pages. Start logs the entry to
 * analytics, plays two instruction voice-overs and always opens the career page. Each page's task
 * list is loaded on first use and kept in careerList or freePlayList. Later switches run a
 * cloud-cover transition that calls ShowMode to swap the active root, while TimedToggle swaps the
 * parent objects and the options menu 1.5 seconds after the press.
 */
using UnityEngine;
using Scores;
using System.Collections;

public class PastryCareerPageTransition : MonoBehaviour
{
	public GameObject careerButton;
	public GameObject freePlayButton;

	public GameObject careerRoot;
	public GameObject freePlayRoot;

	/// <summary>
	/// Null until the first load; OnCareerPressed uses that to tell the first page set-up from a
	/// later switch.
	/// </summary>
	GameObject careerList;
	GameObject freePlayList;

	public GameObject freePlayParent;
	public GameObject careerPlayParent;

	public CloudCoverEffect cloudCover;

	GameObject optionsMenu;
	private bool isClicked = false;
	public bool isFreePlay = false;

	public float timeSceneStarted;

	void Start()
	{
		optionsMenu = GameObject.FindGameObjectWithTag("PopupOptionsMenu");
		
		if (PlayerPrefs.GetInt("FirstRun") == 1)
		{
			Analytics.KontagentDictionaryTracker ("Funnel", "pastry_career_menu", null, "First_time_play", null, null);
		}
		else
		{
			Analytics.KontagentDictionaryTracker ("Funnel", "pastry_career_menu", null, "Regular_play", null, null);
		}

		Singleton<SoundManager>.Instance.PlayVO(VONames.Instructions1);
		Singleton<SoundManager>.Instance.PlayVO(VONames.Instructions2);

		// always start at career
		OnCareerPressed();
	}

	public void OnCareerPressed()
	{
		isFreePlay = false;
		// On the first call from Start no list exists yet, so the page is shown at once, with no
		// sound, cloud cover or TimedToggle.
		if(careerList != null)
		{
			Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress);
			
			cloudCover.HidePerformAction(()=>
			{
				ShowMode(true);
			});

			StartCoroutine (TimedToggle (false, 1.5f));
		}
		else
		{
			ShowMode(true);
		}
	}

	private void ShowMode( bool isCareer)
	{
		careerRoot.SetActive (isCareer);
		freePlayRoot.SetActive (!isCareer);

		if(isCareer) {

			// Each list is loaded once and reused. The free-play list can be created here or in
			// OnFreePlayPressed, and the null check stops a second load.
			if(careerList==null) {
				careerList = MenuManager.LoadMenu( StringConstants.MenuNames.PastryTaskList );
				careerList.name = "CareerTaskList";
				careerList.transform.parent = careerPlayParent.transform;
				careerList.transform.localPosition = Vector3.zero;
				careerList.transform.localScale = Vector3.one;

				CareerPagePopulation taskList = careerList.GetComponent<CareerPagePopulation>();
				taskList.Init(true);

			}
			else {
				careerList.SetActive(true);
			}
		}
		else {

			if(freePlayList==null) {
				freePlayList = MenuManager.LoadMenu( StringConstants.MenuNames.FreeplayTaskList );
				CareerPagePopulation taskList = freePlayList.GetComponent<CareerPagePopulation>();
				taskList.Init(false);
				freePlayList.transform.parent = freePlayParent.transform;
				
				// Set ref to the taskpage in the free play button for unlocking buttons
				FreeplayLock lockComponent = careerButton.GetComponent<FreeplayLock>();
				lockComponent.taskList = taskList;
				lockComponent.Init();

				freePlayList.name = "FreePlayTaskList";
			}
		}
	}
	
	/// <summary>
	/// A true state shows the free-play parent and hides the career parent and the options menu;
	/// false does the reverse. optionsMenu comes from the tag lookup in Start and must have been
	/// found.
	/// </summary>
	private IEnumerator TimedToggle( bool state, float timeDur)
	{
		yield return new WaitForSeconds (timeDur);

		careerPlayParent.SetActive (!state);
		freePlayParent.SetActive (state);

		optionsMenu.SetActive(!state);
	}

	public void OnFreePlayPressed()
	{

		// timeSceneStarted records when free play was entered.
		timeSceneStarted = Time.time;

		isFreePlay = true;
		Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress);

		StartCoroutine (TimedToggle (true, 1.5f));
		if(freePlayList==null) {
			freePlayList = MenuManager.LoadMenu( StringConstants.MenuNames.FreeplayTaskList );
			CareerPagePopulation taskList = freePlayList.GetComponent<CareerPagePopulation>();
			taskList.Init(false);
			freePlayList.transform.parent = freePlayParent.transform;
			freePlayList.transform.localPosition = Vector3.zero;
			freePlayList.transform.localScale = Vector3.one;
			
			// Set ref to the taskpage in the free play button for unlocking buttons
			FreeplayLock lockComponent = careerButton.GetComponent<FreeplayLock>();
			lockComponent.taskList = taskList;
			lockComponent.Init();

			freePlayList.name = "FreePlayTaskList";
		}

		// The cloud cover object is activated before its transition, which then shows the
		// free-play root.
		cloudCover.gameObject.SetActive(true);
		cloudCover.HidePerformAction(()=>
		{
			ShowMode(false);
		});
	}

	public void OnBackFromTaskList()
	{
		// Removes the current menu, then makes both mode buttons visible again.
		MenuManager.RemoveCurrentMenu();
		
		careerButton.SetActive(true);
		freePlayButton.SetActive(true);
	}
}
