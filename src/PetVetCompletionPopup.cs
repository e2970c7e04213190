/*
 * Completion popup for a pet vet level. It scales in from zero, shows the happy pet texture, and
 * switches to the losing sprites when the requirements are not met. On a regular task, the
 * completion star appears only on success. On a PetMania task the star is hidden, and a success
 * saves a screenshot to the gallery at once and releases balloons. Finished loads the pet
 * selection scene once and sends the level-over and scene-change analytics events.
 */
using UnityEngine;
using System.Collections;

public class PetVetCompletionPopup : CSMonoBehaviour 
{
	public UITexture petDisplay;
	public GameObject completionStar;

	public GameObject shotSavedPopup;
	public GameObject saveButton;


	public UISprite stripe;
	public UISprite[] stars;
	public UISprite starHolder;

	private bool pressed;

	void Awake()
	{
		// Starts at zero scale so that DisplayRoutine can tween it up to one.
		transform.localScale = Vector3.zero;
		petDisplay.mainTexture = PetVetGameManager.Instance.currentPet.Happy;
		if(!PetVetGameManager.Instance.CheckRequirementsMet())
		{
			ConfigureLoseColors();
		}
		if(PetVetGameManager.Instance.isPetManiaTask)
		{
			completionStar.transform.parent.gameObject.SetActive(false);
			if(PetVetGameManager.Instance.CheckRequirementsMet())
			{
				saveButton.SetActive(false);
				// On a successful PetMania task the save runs in Awake, before the popup has
				// finished scaling in.
				SaveToGallery();
			}
		}
		StartCoroutine(DisplayRoutine());
		//kill those buttons
		UnityEngine.GameObject.Find("HomeButton").SetActive(false);
		UnityEngine.GameObject.Find("SettingsMenuButton").SetActive(false);
	}

	void ConfigureLoseColors()
	{
		stripe.spriteName = "Stripe_Blue";
		foreach(UISprite star in stars)
		{
			star.spriteName = "Stripe_Blue_Star";
		}
		starHolder.spriteName = "Star_Badge2";
	}

	IEnumerator DisplayRoutine()
	{
		float scaleSpeed = .75f;
		iTween.ScaleTo(gameObject, iTween.Hash("islocal", true, "scale", Vector3.one, "time", scaleSpeed, "easetype", "easeInOutQuad"));
		// The wait matches the 0.75 s scale tween, so the voice lines and the star come only after
		// the popup reaches full size.
		yield return new WaitForSeconds(scaleSpeed);
		Singleton<SoundManager>.Instance.PlayRandomEncouragement(false);
		Singleton<SoundManager>.Instance.PlayVO("CAR_PV_COMEBACK");
		if(!PetVetGameManager.Instance.isPetManiaTask)
		{
			completionStar.SetActive(PetVetGameManager.Instance.CheckRequirementsMet());
		}
		else if(PetVetGameManager.Instance.CheckRequirementsMet())
		{
			//if this is FreePlay, give them balloons
			StartCoroutine(CreateBalloons());
		}
	}

	#region Balloons are FAKE
	/// <summary>
	/// Spawns 35 balloons under this popup, each at a random local x from -470 to 469 and y from
	/// -510 to -500, with scale 1 to 1.35. Spawns are separated by a random pause of up to 0.45 s,
	/// about 8 s in all on average.
	/// </summary>
	IEnumerator CreateBalloons()
	{
		string path = "Prefabs/PetVet/Balloon";
		GameObject prefab = Resources.Load(path) as GameObject;


		int count = 35;
		int i = 0;

		while(i < count)
		{
			Vector3 pos = new Vector3(UnityEngine.Random.Range(-470, 470), -510 + UnityEngine.Random.value*10, 1);

			GameObject temp = GameObject.Instantiate(prefab, pos, Quaternion.identity, this.transform);
			// The position passed to Instantiate is in world space, so it is set again here as the
			// local position.
			temp.transform.localPosition = pos;
			temp.transform.localScale = Vector3.one * (1 + UnityEngine.Random.value * .35f);

			yield return new WaitForSeconds(UnityEngine.Random.value*.45f);

			i++;
		}
	}
	#endregion

	public void InitializePastryPicture()
	{
		// Skipped while more than one finger touches the screen.
		if(Input.touchCount <= 1)
		{
			PetVetGameManager.Instance.GameScreenshot();
		}
	}

	public void SaveToGallery()
	{
		saveButton.SetActive(false);
		shotSavedPopup.SetActive(true);
		ScreenshotInterface screenShotInterface = GameObject.Find("ScreenshotInterface").GetComponent<ScreenshotInterface>();
		//save the screenshot of the completion petvet screen
		screenShotInterface.SaveToGallery();
	}


	public void Finished()
	{
		// pressed lets the scene load and the events run only on the first call; it is never
		// reset.
		if(!pressed)
		{
			pressed = true;
			Singleton<SoundManager>.Instance.StopAudio();
			Singleton<SoundManager>.Instance.PlayFX(SFXNames.Gliss, false);
			
			BufferSceneController.Instance().LoadSceneWithBuffer("petSelection");

            PetData petData = PetVetGameManager.Instance.currentPet;
            string speciesType = petData.isFantasy ? "Fantasy Pets" : "Normal Pets";
            // Tasks are labelled "Free Play" for PetMania and "Regular" otherwise, and pets
            // "Fantasy Pets" or "Normal Pets".
            string levelMode = (!PetVetGameManager.Instance.isPetManiaTask) ? "Regular" : "Free Play";
            //MyTreasureData request
            Singleton<MyTreasureDataPlugin>.Instance.TD_Event_level_over(petData.petName, levelMode, "PetVet",
                speciesType, "Complete", SceneTimer.instance.GetTimer());

            Singleton<MyTreasureDataPlugin>.Instance.TD_Event_enter(SceneNames.PetSelection.ToString(), SceneNames.PetExamRoom.ToString());
            Singleton<MyTreasureDataPlugin>.Instance.TD_Event_exit(SceneNames.PetSelection.ToString(), SceneNames.PetExamRoom.ToString(), SceneTimer.instance.GetTimer());
        }
	}
}
