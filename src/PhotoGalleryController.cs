/*
 * Runs a paged photo gallery for one career. Init filters the photo roll down to existing files
 * whose names match careerType, and ShowPage builds a page of GalleryObject previews in the grid.
 * Tapping a preview fades the grid and hands the photo to ShotDisplayer; save and delete then act
 * on currentPhoto. Loaded thumbnails stay in cachedTextures, so revisiting a page or opening a
 * shot reuses them. The saving and deleting flags keep the two actions exclusive and are cleared
 * by Reset, which ShotDisplayer calls after each of its fades.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

public class PhotoGalleryController : MonoBehaviour
{

    /// <summary>
    /// Coroutines of the page being built. They are stopped when another page is requested.
    /// </summary>
    List<Coroutine> activeCoroutines;
    
    public int numPerPage = 4;

    public bool saving = false;

    public bool deleting = false;

    public GameObject photoPreviewPrefab;

    public UIGrid displayGrid;

    public UITexture fullSizeView;
    public ShotDisplayer shotDisplayer;

    public UIPanel gridPanel;

    public UILabel customerName;
    public UILabel photoDate;

    public UILabel noPhotosText;

    public GameObject deleteEffect;
    public GameObject saveEffect;

    private float tweenDur = 0.25f;

    public Constants.eCareer careerType;

    public GameObject previousButton;
    public GameObject nextButton;

    public UILabel pageNumbers;
    public GameObject pageNumbersFrame;

    // Index of current page
    int numPages;
    int currentPage;
    private GalleryRollController galleryRoll;
    private PhotoData currentPhoto;
    
    List<GameObject> previewObjects;
    List<PhotoData> useablePhotos;

    /// <summary>
    /// Thumbnails keyed by PhotoData, filled by GalleryObject callbacks and removed when a photo is
    /// deleted.
    /// </summary>
    Dictionary<PhotoData, Texture> cachedTextures;

    ClickBlocker clickBlocker;

    void Awake()
    {
        // Created before Init starts, because Init runs up to its first yield inside this call and
        // can already reach ShowPage.
        activeCoroutines = new List<Coroutine>();
        galleryRoll = GalleryRollController.Instance;
        deleteEffect.SetActive(false);
        saveEffect.SetActive(false);
        StartCoroutine(Init());
    }

    void Start()
    {
        clickBlocker = GameObject.FindGameObjectWithTag("PopupClickBlocker").GetComponent<ClickBlocker>();
        clickBlocker.DisplayBehindTarget(null);
        // The menu is loaded at scale 0: it grows in once the blocker is up, as ShrinkDestroy shrinks it out.
        Show();
    }

    IEnumerator Init()
    {

        cachedTextures = new Dictionary<PhotoData, Texture>();

        List<PhotoData> photoData = galleryRoll.photoData;
        if (photoData.Count > 0)
        {
            noPhotosText.enabled = false;
        }

        useablePhotos = new List<PhotoData>();

        for (int i = 0; i < photoData.Count; i++)
        {
            // Keeps only photos whose file exists and whose file name contains the career's word.
            // Careers other than PASTRY and VET match nothing.
            if (GalleryRollController.DoesImageExist(photoData[i]))
            {
                bool matchesCareer = false;
                switch (careerType)
                {
                    case Constants.eCareer.PASTRY:
                        if (photoData[i].fileName.Contains("Pastry")) { matchesCareer = true; }
                        break;
                    case Constants.eCareer.VET:
                        if (photoData[i].fileName.Contains("Pet")) { matchesCareer = true; }
                        break;
                }
                if (matchesCareer)
                {
                    useablePhotos.Add(photoData[i]);
                }
            }
        }

        // With no usable photos, the empty message is shown and all paging controls are hidden.
        if (useablePhotos.Count == 0)
        {
            noPhotosText.enabled = true;
            previousButton.SetActive(false);
            nextButton.SetActive(false);
            pageNumbersFrame.SetActive(false);
            pageNumbers.text = string.Empty;
        }
        else
        {
            CalculatePages();
            ShowPage(0);
        }

        yield return new WaitForEndOfFrame();
    }

    void CalculatePages()
    {
        // Ceiling division: 9 photos at 4 per page give (9 + 3) / 4 = 3 pages.
        numPages = (useablePhotos.Count + numPerPage - 1) / numPerPage;
        // Clamps the current page to the last one, for example after a deletion removes the last
        // page, and shows it while at least one page remains.
        if (currentPage >= numPages-1)
        {
            currentPage = numPages - 1;
            if (numPages>0)
            {
                ShowPage(currentPage);
            }
        }
    }


    void ShowPage(int pageNum)
    {
        if (pageNum < numPages)
        {
            // Stops loading for the previous page, so its previews are not added after the new
            // page is built.
            if (activeCoroutines.Count > 0)
            {
                for (int i = 0;i<activeCoroutines.Count; i++)
                {
                    StopCoroutine(activeCoroutines[i]);
                }
                activeCoroutines.Clear();
            }

            int startIndex = pageNum * numPerPage;
            int numToCount = useablePhotos.Count - startIndex;
            // Count on this page: with 9 photos, page index 2 starts at 8, leaving 1.
            numToCount = numToCount > numPerPage ? numPerPage : numToCount;
            PhotoData[] data = new PhotoData[numToCount];
            // Loops over a full page but fills only slots that exist, so the last page stays
            // short.
            for (int i = 0; i < numPerPage; i++)
            {
                int usableIndex = startIndex + i;
                if (usableIndex < useablePhotos.Count)
                {
                    data[i] = useablePhotos[usableIndex];
                }
            }
            if (data.Length > 0)
            {
                activeCoroutines.Add(StartCoroutine(ShowPagedPhotos(data)));
            }

            
        }
    }

    IEnumerator ShowPagedPhotos(PhotoData[] photos)
    {
        // Destroy takes effect at the end of the frame. The wait below lets Reposition lay out the
        // grid without the old previews.
        if (previewObjects != null)
        {
            for (int i = 0; i < previewObjects.Count; i++)
            {
                Destroy(previewObjects[i]);
            }
            previewObjects.Clear();
        }

        yield return new WaitForEndOfFrame();
        displayGrid.Reposition();

        previewObjects = new List<GameObject>();
        int idx = 0;
        while(idx < photos.Length)
        {
            GameObject obj = NGUITools.AddChild(displayGrid.gameObject, photoPreviewPrefab);
            GalleryObject gallery = obj.GetComponent<GalleryObject>();
            // Cached photos get their texture at once. Others load it in a coroutine that reports
            // back through CachePhotoTexture.
            if (!cachedTextures.ContainsKey(photos[idx]))
            {
                gallery.onTextureLoad = CachePhotoTexture;
                activeCoroutines.Add(gallery.Init(photos[idx], this));                
            }else{
                gallery.Init(photos[idx], this, cachedTextures[photos[idx]]);
            }

            previewObjects.Add(obj);

            idx++;
        }
        UpdatePageControls();

        displayGrid.Reposition();

        yield return new WaitForEndOfFrame();

        activeCoroutines.Clear();

       
    }

    void CachePhotoTexture(PhotoData data, Texture texture)
    {
        // Dictionary.Add throws if the photo is already a key. The callback is attached only to
        // previews of photos that were not cached when the page was built.
        cachedTextures.Add(data, texture);

    }

    public void PreviousPage()
    {
        if (currentPage > 0)
        {
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress, false);
            currentPage--;
            ShowPage(currentPage);
        }
    }

    public void NextPage()
    {
        if (currentPage < numPages-1)
        {
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress, false);
            currentPage++;
            ShowPage(currentPage);
        }
    }

    void UpdatePageControls()
    {
        // Previous is hidden on the first page and next on the last. The label shows a 1-based
        // page such as 2/3 and appears only when there is more than one page.
        if (currentPage == 0)
        {
            previousButton.SetActive(false);
        }
        else
        {
            previousButton.SetActive(true);
        }

        if (currentPage < numPages-1)
        {
            nextButton.SetActive(true);
        }
        else
        {
            nextButton.SetActive(false);
        }

        if (numPages > 1)
        {
            pageNumbersFrame.SetActive(true);
            pageNumbers.text = string.Format("{0}/{1}", currentPage + 1, numPages);
        }
        else
        {
            pageNumbersFrame.SetActive(false);
            pageNumbers.text = string.Empty;
        }
    }

    public void Show()
    {
        TweenScale.Begin(gameObject, tweenDur, Vector3.one);
    }

    IEnumerator ShrinkDestroy()
    {
        TweenScale.Begin(gameObject, tweenDur, Vector3.zero);
        // Releases the click blocker just before the shrink ends, then waits one more tween length
        // before destroying the gallery.
        yield return new WaitForSeconds(tweenDur * 0.95f);
        clickBlocker.Disable();
        yield return new WaitForSeconds(tweenDur);
        Destroy(gameObject);
    }

    public void PreviewClicked(PhotoData data)
    {
        // Ignored while a shot is shown. The chosen photo becomes currentPhoto, the target of save
        // and delete.
        if (!shotDisplayer.isDisplaying)
        {
            currentPhoto = data;
            customerName.text = data.customerName;
            photoDate.text = data.creationDateString;
            StartCoroutine(FadeGridShowShot(data));
        }
    }

    IEnumerator FadeGridShowShot(PhotoData data)
    {
        // The grid fades out fully before the shot is displayed.
        TweenAlpha.Begin(gridPanel.gameObject, tweenDur, 0);
        yield return new WaitForSeconds(tweenDur);
        // Uses the cached thumbnail when there is one; otherwise loads the texture from the
        // photo's data.
        if (cachedTextures.ContainsKey(data))
        {
            shotDisplayer.DisplayShot(cachedTextures[data], this);
        }
        else
        {
            shotDisplayer.DisplayShot(GalleryRollController.GetTextureFromData(data), this);
        }
    }

    public void ShowGrid()
    {
        // ShotDisplayer calls this once the shot has faded out. Clearing currentPhoto detaches
        // save and delete from the closed shot.
        currentPhoto = null;
        TweenAlpha.Begin(gridPanel.gameObject, tweenDur, 1);
    }

    public void CloseGallery()
    {
        Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress, false);
        StartCoroutine(ShrinkDestroy());
    }
    private bool HasCameraRollPermission()
    {
        // Android API levels above 22 grant permissions at run time, so only those are checked;
        // older levels report permission as granted.
        if (Android_CAPlugin.instance.GetAPILevel() > 22)
        {
            return Android_CAPlugin.instance.GetGalleryPermission();
        }
        return true;
    }

    private void RequestCameraRollPermission()
    {
        Android_CAPlugin.GrantPermission(Android_CAPlugin.AndroidPermission.GalleryPermission);
    }

    public void SaveImageToCameraRoll()
    {
        if (!saving && !deleting)
        {
            saving = true;
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress, false);
            // The explanation alert is shown once per install, tracked in PlayerPrefs. After the
            // player dismisses it, the permission is requested and the save starts 1 s later.
            if (PlayerPrefs.GetInt("PermissionsPopup", 0) == 0 &&  !HasCameraRollPermission())
            {
                PlayerPrefs.SetInt("PermissionsPopup", 1);
                DialogsManager.instance.ShowAlert(ScriptLocalization.Get("LOC_KEY_General_PrePermissionsReqRoll"), () => {
                    RequestCameraRollPermission();
                    StartCoroutine(SaveImage(1f));
                });
            }
            else
            {
                StartCoroutine(SaveImage());
            }
        }
    }

    IEnumerator SaveImage(float delay=0)
    {
        yield return new WaitForSeconds(delay);
        // Checks again after the delay. Without permission, the error alert is shown and saving is
        // cleared here, because ShowEffect, whose HideShot leads to Reset, is not reached.
        if (!HasCameraRollPermission())
        {
            DialogsManager.instance.ShowAlert(ScriptLocalization.Get("LOC_KEY_General_SavePicError"), null);
            saving = false;
        }
        else
        {
            if (currentPhoto != null)
            {
                // Reads the stored file from persistent data. LoadImage replaces the 2x2 starting
                // size with the image's own size.
                string path = Application.persistentDataPath + "/" + currentPhoto.fileName;
                byte[] bytes = File.ReadAllBytes(path);
                Texture2D sc = new Texture2D(2, 2);
                sc.LoadImage(bytes);

                yield return ScreenshotManager.SaveImage(sc, currentPhoto.fileName, "MyImages", "jpg");
                yield return StartCoroutine(ShowEffect(saveEffect));
            }
        }

    }

    public void DeleteImage()
    {
        if (!deleting && !saving)
        {
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress, false);
            deleting = true;
            StartCoroutine(Delete());
        }
    }

    IEnumerator Delete()
    {
        if (currentPhoto != null)
        {
            // The photo is removed from the roll first, then its preview, and then the effect
            // plays and the shot closes.
            GalleryRollController.Delete(currentPhoto);
            yield return StartCoroutine(RemovePreview(currentPhoto));
            yield return StartCoroutine(ShowEffect(deleteEffect));
        }
    }

    IEnumerator ShowEffect(GameObject effectObj)
    {
        effectObj.SetActive(true);
        MultiTweenObject tweenObj = effectObj.GetComponent<MultiTweenObject>();
        // Waits for the effect's tweens plus half a second, then hides the shot. Its fade-out
        // calls ShowGrid and Reset.
        yield return new WaitForSeconds(tweenObj.totalTweenDur + 0.5f);
        effectObj.SetActive(false);
        shotDisplayer.HideShot(this);
    }

    /// <summary>
    /// Called by ShotDisplayer after each open or close fade. Clears both flags so save and delete
    /// accept input again.
    /// </summary>
    public void Reset()
    {
        if (saving)
        {
            saving = !saving;
        }
        if (deleting)
        {
            deleting = !deleting;
        }
    }

    IEnumerator RemovePreview(PhotoData data)
    {
        Debug.Log("previewObjects.Count" + previewObjects.Count);
        // For the last preview on the only page, the grid is hidden and the empty message shown
        // instead of rebuilding a page.
        if (previewObjects.Count == 1 && numPages == 1)
        {
            noPhotosText.enabled = true;
            displayGrid.gameObject.SetActive(false);
            for (int i = 0; i < previewObjects.Count; i++)
            {
                if (previewObjects[i].GetComponent<GalleryObject>().photoData.Equals(data))
                {
                    useablePhotos.Remove(data);
                    if (cachedTextures.ContainsKey(data))
                    {
                        cachedTextures.Remove(data);
                    }
                    CalculatePages();
                    Debug.Log("Showing Current Page");
                    yield return new WaitForEndOfFrame();
                }
            }
        }
        else
        {
            for (int i = 0; i < previewObjects.Count; i++)
            {
                if (previewObjects[i].GetComponent<GalleryObject>().photoData.Equals(data))
                {
                    useablePhotos.Remove(data);
                    if (cachedTextures.ContainsKey(data))
                    {
                        cachedTextures.Remove(data);
                    }
                    // Recalculating can move currentPage back. For example, deleting the only
                    // photo on the second page of 5 leaves 4 photos and one page, so the first
                    // page is shown.
                    CalculatePages();
                    ShowPage(currentPage);
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        yield return null;
    }
}
