/*
 * Screenshot save controls. Show and Hide slide the save and back buttons to y -300 or -500 over
 * half a second. SaveButtonPressed writes textureBytesToSave to a numbered file in persistent data
 * and registers it with the gallery. screenShotRect and textureBytesToSave are public and are
 * filled from outside before saving.
 */
using UnityEngine;

public class PetVetScreenShotInterface : MonoBehaviour
{
    public GameObject SaveButton;
    public GameObject BackButton;
    public GameObject RalvovikWaterMark;

    public GameObject ScreenMask;
    public Rect screenShotRect;
    public byte[] textureBytesToSave;
    private string fileName;

    public void Show()
    {
        RalvovikWaterMark.SetActive(false);
        SaveButton.SetActive(true);
        TweenPosition.Begin(this.SaveButton, 0.5F, new Vector3(this.SaveButton.transform.localPosition.x, -300, 0));
        TweenPosition.Begin(this.BackButton, 0.5F, new Vector3(this.BackButton.transform.localPosition.x, -300, 0));
    }

    public void Hide()
    {
        RalvovikWaterMark.SetActive(false);
        TweenPosition.Begin(this.SaveButton, 0.5F, new Vector3(this.SaveButton.transform.localPosition.x, -500, 0));
        TweenPosition.Begin(this.BackButton, 0.5F, new Vector3(this.BackButton.transform.localPosition.x, -500, 0));
    }

    public void SaveButtonPressed()
    {
        // The counter lives in PlayerPrefs, so numbers keep rising across sessions. The first save
        // gets 1, giving "Pet Screenshot1".
        if (PlayerPrefs.HasKey("PVScreenshotNumber"))
        {
            PlayerPrefs.SetInt("PVScreenshotNumber", PlayerPrefs.GetInt("PVScreenshotNumber") + 1);
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetInt("PVScreenshotNumber", 1);
            PlayerPrefs.Save();
        }
        fileName = "Pet Screenshot" + PlayerPrefs.GetInt("PVScreenshotNumber").ToString();
        GalleryRollController.Instance.AddPhoto(new PhotoData(fileName, string.Empty, System.DateTime.Now, (int)screenShotRect.width, (int)screenShotRect.height));
        // The file has no extension; its name matches the PhotoData entry added above.
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + fileName, textureBytesToSave);
        // The save button hides after one save until Show turns it on again.
        SaveButton.SetActive(false);
    }
    public void SaveToGallery()
    {
    }
    public void GoBackButtonPressed()
    {
        // Both objects are found by name and must exist in the scene.
        GameObject petVetPopup = GameObject.Find("PetVetCompletionPopup(Clone)");
        Hide();
        TweenScale.Begin(GameObject.Find("Game_PVInGame").gameObject, 0.5F, Vector3.one);
        TweenPosition.Begin(petVetPopup, 0.5F, Vector3.zero);
    }
}
