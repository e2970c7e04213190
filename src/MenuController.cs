/*
 * Handles menu button commands by name. ButtonPressed switches on the command string to change
 * music, clear or load menus, reload the first scene, open the photo gallery or settings, or close
 * the settings popup. Commands are ignored while more than one finger touches the screen. Settings
 * open only when no settings clone exists and none of four blocking menus is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuController : CSMonoBehaviour 
{
	public GameObject ComponentToMessage = null;
	public string ComponentToMessageName = null;
	
	public GameObject[] sparklesToToggle;
	public UIButton photoGalleryButton;
	
	private bool hasClicked = false;
	
	
	// Use this for initialization
	public void Start () 
	{	    
		InitializeMenu();
	}
	
	public void InitializeMenu()
	{
		// Looks up the target object by name at start; it is null if no object has that name.
		ComponentToMessage = GameObject.Find(ComponentToMessageName);	
	}
	
	public void ButtonPressed(string command)
	{
		if(Input.touchCount <= 1)
		{
			switch(command)
			{
			case "PastryChefTab":
				NewMusicManager.mxManager.stopAllMusic();
				NewMusicManager.mxManager.playMusicByName("MT_CAR_PC_01_d2", true, 0);
				
				MenuManager.ClearAllMenus();
				MenuManager.LoadMenu(StringConstants.MenuNames.PastryChefCareerPage);
				break;
			
			case "BackButton":
				NewMusicManager.mxManager.stopAllMusic();
				MenuManager.ClearAllMenus();
				MenuManager.LoadMenu("Game_MainMenu2");
				break;
				
			case "BackButtonScene":
				Application.LoadLevel(0);
				break;
				
			case "PetVetTab":
				MenuManager.LoadMenu("PetVet_MiniGame_Selector");
				break;
			case "PastryChef_PlayButton":
				MenuManager.LoadMenu("Game_PastryGamePopUp");
				break;
			case "PastryChef_CareerPlayButton":
				// hasClicked lets the task list load only once per instance of this controller.
				if(!hasClicked)
				{
					MenuManager.LoadMenu("PastryChef_TaskList");
					hasClicked = true;
				}
				break;
			case "PastryChef_FreePlayButton":
				MenuManager.LoadMenu("Game_PastryFreePlayPopUp");
				break;
				
			/*
			 *	PHOTO GALLERY
			 */
			case "PhotoGalleryButton":
				SoundManager.Instance.PlayFX(SFXNames.ButtonPress, false);
				// Disable the button to prevent player from opening gallery twice and have garbage leak
				photoGalleryButton.isEnabled = false;
				
				MenuManager.LoadMenu(StringConstants.MenuNames.GalleryPopup, 0);
				
				// Reenable it after
				StartCoroutine(EnablePhotoGalleryButton());
				break;
				
			
			/*
			 *	SETTINGS PAGE
			 */
			case "SettingsMenuButton":
				// An open settings menu is detected by Unity's (Clone) suffix on its instance
				// name.
				if(GameObject.Find("Game_SettingsNew(Clone)") == null && CanOpenSettings())
				{
					Debug.Log("Loading settings menu");
					MenuManager.LoadMenu("Game_SettingsNew");
					
					// An ad is requested for the Settings location unless the Amazon Kids flag is
					// set.
					if (!AmazonKids.isAmazonKids)
					{
						ChartboostHandler.Instance.ShowAd("Settings", 0f);
					}
				}
				break;

			case "CancelMenuButton":
				// Re-enable sparkles before removing setup menu, 
				// otherwise it will break with touching the settings button
				// AGAIN before coming back to main menu
				GameObject g = GameObject.Find("SettingsMenuButton");
				if(g != null)
				{
					// The sparkles live on the settings button's own controller, so they are
					// reached through that object rather than this instance's array.
					MenuController mc = g.GetComponent<MenuController>();
					
					if(mc != null)
					{
						GameObject[] sparkles = mc.sparklesToToggle;
						if(sparkles != null)
						{
							foreach(GameObject spark in sparkles)
							{
								spark.SetActive(true);
							}
						}
						
					}
					
				}
				
				// The menu is removed and the tagged click blocker released only after the
				// sparkles are restored.
				MenuManager.RemoveCurrentMenu();
				GameObject blocker = GameObject.FindGameObjectWithTag("PopupClickBlocker");
				blocker.GetComponent<ClickBlocker>().Disable();
				break;
			}
		}
	}
	
	
	IEnumerator EnablePhotoGalleryButton()
	{
		yield return new WaitForSeconds(0.3f);
		photoGalleryButton.isEnabled = true;
	}
	
	bool CanOpenSettings()
	{
		// Any loaded recipe, career progress, win or store menu blocks settings; null entries in
		// menusLoaded are skipped.
		foreach(GameObject g in MenuManager.menusLoaded)
		{
			if(g != null)
			{
                if (g.name.Equals(StringConstants.MenuNames.RecipePopup+"(Clone)"))
                {
					return false;
				}

                if (g.name.Equals(StringConstants.MenuNames.CareerProgress + "(Clone)"))
                {
					return false;
				}

                if (g.name.Equals(StringConstants.MenuNames.PastryChefWin + "(Clone)"))
                {
					return false;
				}

                if (g.name.Equals(StringConstants.MenuNames.Store + "(Clone)"))
                {
					return false;
				}
			}
		}
		
		return true;
	}
}
