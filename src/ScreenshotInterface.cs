/*
 * Saves the captured screenshot bytes held in textureBytesToSave. SaveButtonPressed picks a
 * numbered file name per career, registers the photo with the gallery controller and writes the
 * bytes to persistent storage. SaveToGallery hands the same bytes and name to ScreenshotManager.
 * The class also drives the pop-up tweens for going back and for the saved prompt.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class ScreenshotInterface : MonoBehaviour {
	
	public GameObject RalvovikWaterMark;
	public GameObject ScreenMask;
	
	public Rect screenShotRect;
	public byte[] textureBytesToSave;
	public GameObject savedPopup;
	public Constants.eCareer careerType;
	
	private string fileName;
	
	
	//// MAIN FUNCTIONS ////
	public void Show(){
		RalvovikWaterMark.SetActive(false);
	}
	
	public void Hide(){
		RalvovikWaterMark.SetActive(false);
	}
	
	///// NEW Screenshot centralized code /////
	public void SaveButtonPressed()
	{
		if (careerType == Constants.eCareer.PASTRY)
		{
			// The per-career counter in PlayerPrefs starts at 1 on the first save and grows by one
			// on each later save, so the third pastry save is named "Pastry Screenshot3".
			if(PlayerPrefs.HasKey("ScreenshotNumber")){
				
				PlayerPrefs.SetInt("ScreenshotNumber", PlayerPrefs.GetInt("ScreenshotNumber") + 1);
				PlayerPrefs.Save();
				
			} else {
				
				PlayerPrefs.SetInt("ScreenshotNumber", 1);
				PlayerPrefs.Save();
				
			}
			
			fileName = "Pastry Screenshot" + PlayerPrefs.GetInt("ScreenshotNumber").ToString();
			
			GalleryRollController.Instance.AddPhoto(
				new PhotoData(fileName,
				              Singleton<GameSessionManager>.Instance.currentProduct.Customer,
				              DateTime.Now,
				              (int)screenShotRect.width,
				              (int)screenShotRect.height)
				);
		} // specialized for pastry
		else if (careerType == Constants.eCareer.VET)
		{
			if(PlayerPrefs.HasKey("PVScreenshotNumber")){
				
				PlayerPrefs.SetInt("PVScreenshotNumber", PlayerPrefs.GetInt("PVScreenshotNumber") + 1);
				PlayerPrefs.Save();
				
			} else {
				
				PlayerPrefs.SetInt("PVScreenshotNumber", 1);
				PlayerPrefs.Save();
				
			}
			
			fileName = "Pet Screenshot" + PlayerPrefs.GetInt("PVScreenshotNumber").ToString();
			
			GalleryRollController.Instance.AddPhoto(
				new PhotoData(fileName, string.Empty, DateTime.Now,
				              (int)screenShotRect.width,
				              (int)screenShotRect.height)
				);
		} // Specialized Pet Vet

		// The file is written without an extension, under the name chosen above.
		File.WriteAllBytes(Application.persistentDataPath + "/" + fileName, textureBytesToSave);
	}
	
	public void SaveToGallery()
	{
		Texture2D loadedScreenshot = new Texture2D(2, 2);
		loadedScreenshot.LoadImage(textureBytesToSave);
		
		// fileName is set only by SaveButtonPressed, so this uses the name from the latest save,
		// or null if none has happened yet.
		StartCoroutine(ScreenshotManager.SaveImage(loadedScreenshot, fileName
			, "MyImages", "jpg"));
	}
	
	public void GoBackButtonPressed()
	{
		GameObject popUp = GameObject.Find("PastryChef_PopUpWin(Clone)");
		
		Hide();
		TweenScale.Begin(GameObject.Find("Game_PastryInGame").gameObject, 0.5f, Vector3.one);
		TweenPosition.Begin(popUp, 0.5f, Vector3.zero);
	}
	
	public void ShowSavedPrompt() {
		StartCoroutine(SavedPromptRoutine());
	}
	
	IEnumerator SavedPromptRoutine() {
		Vector3 showPos = savedPopup.transform.localPosition;
		// The prompt slides to y -350 and stays about two seconds after its half-second tween. It
		// then slides down to y -600, keeping its x and z.
		showPos.y = -350;
		
		Vector3 hidePos = showPos;
		hidePos.y = -600;
		
		TweenPosition.Begin(savedPopup, 0.5f, showPos);
		
		yield return new WaitForSeconds(2.5f);
		
		TweenPosition.Begin(savedPopup, 0.5f, hidePos);
	}
}
