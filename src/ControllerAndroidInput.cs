/*
 * Maps the Android back key (KeyCode.Escape) to closing the topmost open layer of UI. Each press
 * handles exactly one layer. The checks run in a fixed priority order: the loading scene first,
 * then open dialogs, then the child lock, then tagged popups and known screens. Only when none of
 * these apply does it fall back to the previous scene. Popups are found anew on each press by tag
 * or type, so nothing is cached between presses.
 */
using UnityEngine;

public class ControllerAndroidInput : Singleton<ControllerAndroidInput> {

	void Awake() {
		SetUniqueAndIndestructible();
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// Back does nothing while the loading scene is active.
			if(Application.loadedLevelName == "loading")
				return;
			// An open dialog takes priority over every popup, and closing it uses up the press.
			if(DialogsManager.instance.isOpened()){
				DialogsManager.instance.ClearView();
				return;
			}
			GameObject settingsPopup = GameObject.FindGameObjectWithTag("PopupSettings");
			GameObject galleryPopup	 = GameObject.FindGameObjectWithTag("PopupGallery");
			GameObject menuPopup = GameObject.FindGameObjectWithTag("PopupRecipe");
			GameObject graphPopup = GameObject.FindGameObjectWithTag("PopupGraph");			
			GameObject messagePopup = GameObject.FindGameObjectWithTag("PopupPrompt");
			GameObject storePopup = GameObject.FindGameObjectWithTag("PopupStore");
			PetVetManiaPopup PetVetManiaResults = GameObject.FindObjectOfType<PetVetManiaPopup>();
			PastryCareerPageTransition pastryCareerPage = GameObject.FindObjectOfType<PastryCareerPageTransition>();
			ChildsLock childslock = GameObject.FindObjectOfType<ChildsLock>();
			RewardScreen rewardScreen = GameObject.FindObjectOfType<RewardScreen>();
			
			// The order of this chain is the priority. The first open layer found is the only one
			// that is closed.
			if(childslock != null){
				childslock.CloseWindow();
			}
			else if(settingsPopup)
            {
                SettingsMenu settingsMenu = settingsPopup.GetComponent<SettingsMenu>();
                    //If settings is open that’s not EULA or Privacy (credits)
			    if (settingsMenu.SettingsCreditsObj.activeInHierarchy)
                    {
                    settingsMenu.ShowSettings();
                    return;
                }

                //If EULA is open and EULA and privacy are not open or if privacy is open and EULA and privacy are not open
                if (settingsMenu.SettingsEULAObj.activeInHierarchy && !settingsMenu.eulaPolicy.activeInHierarchy && settingsMenu.SettingsEULAObj.activeInHierarchy && !settingsMenu.privacyPolicy.activeInHierarchy)
                {
                    settingsMenu.ShowSettings();
                    return;
                }
                //If EULA is open and showing doc or privacy is open and showing doc
                if (settingsMenu.SettingsEULAObj.activeInHierarchy && settingsMenu.eulaPolicy.activeInHierarchy || settingsMenu.SettingsEULAObj.activeInHierarchy && settingsMenu.privacyPolicy.activeInHierarchy)
                {
                    settingsMenu.ShowLegalDocLayout();
                    return;
                }
                settingsMenu.closeSettingsMenu();
            }
            else if(storePopup){
				Singleton<IAPManager>.Instance.CloseStore();
			}
			else if(galleryPopup){
				galleryPopup.GetComponent<PhotoGalleryController>().CloseGallery();
			}
			else if(menuPopup){
				menuPopup.GetComponent<MenuController>().ButtonPressed("CancelMenuButton");
			}
			else if(graphPopup){
				graphPopup.GetComponent<MenuController>().ButtonPressed("CancelMenuButton");
			}
			else if(messagePopup && messagePopup.name != "ApplicationQuitPrompt"){
				messagePopup.GetComponent<MessagePrompt>().HideDisplay();
			}
			else if(PetVetManiaResults != null){
				PetVetManiaResults.ClosePopup();
			}
			else if(rewardScreen != null){
				// The reward screen closes only once its close button is visible. Before that, the
				// press does nothing.
				if(rewardScreen.closeButton.activeInHierarchy){
					rewardScreen.Close();
				}
			}
			else if(pastryCareerPage != null && pastryCareerPage.freePlayRoot.activeInHierarchy){
				pastryCareerPage.OnCareerPressed();
			}
			else
				BufferSceneController.Instance().LoadPreviousScene();
		}
	}
}
