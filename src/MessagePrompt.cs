/*
 * Animates a modal prompt in and out with iTween and, once it has scaled away, notifies whoever
 * opened it. HideDisplay shrinks the prompt and iTween then calls DoCallback, which sends
 * CallerMethod to Caller, turns off the popup click blocker, reloads the product catalog (and
 * possibly the job-select scene), and destroys the prompt; QuitGame runs the same shrink but ends
 * in Application.Quit. Caller and CallerMethod must be set before hiding for the callback to reach
 * anyone.
 */
using UnityEngine;
using System.Collections;
using static Constants;

public class MessagePrompt : MonoBehaviour
{
    public UILabel messageLabel;
    public UIButton bttn1;
    public UIButton bttn2;

    public GameObject Caller { get; set; }

    public string CallerMethod { get; set; }

    public float AnimHideDelay { get; set; }

    void Start()
    {
        iTween.Init(gameObject);
    }

    public void ShowDisplay()
    {
        // Grows from zero to the current local scale over half a second, overshooting slightly
        // with easeOutBack.
        iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "islocal", true, "easetype",
            iTween.EaseType.easeOutBack));
    }

    public void HideDisplay()
    {
        Hashtable iTweenParms = new Hashtable();
        iTweenParms.Add("scale", Vector3.zero);
        iTweenParms.Add("time", 0.25f);
        // AnimHideDelay defaults to zero, so the prompt starts shrinking at once unless a delay
        // was set.
        iTweenParms.Add("delay", AnimHideDelay);
        iTweenParms.Add("islocal", true);
        iTweenParms.Add("easetype", iTween.EaseType.easeInBack);
        iTweenParms.Add("oncompletetarget", gameObject);
        // iTween invokes this method by name on oncompletetarget, so renaming DoCallback breaks
        // the close path.
        iTweenParms.Add("oncomplete", "DoCallback");
        iTween.ScaleTo(gameObject, iTweenParms);
    }

    public void QuitGame()
    {
        Hashtable iTweenParms = new Hashtable();
        iTweenParms.Add("scale", Vector3.zero);
        iTweenParms.Add("time", 0.25f);
        iTweenParms.Add("delay", AnimHideDelay);
        iTweenParms.Add("islocal", true);
        iTweenParms.Add("easetype", iTween.EaseType.easeInBack);
        iTweenParms.Add("oncompletetarget", gameObject);
        iTweenParms.Add("oncomplete", "DoQuit");
        iTween.ScaleTo(gameObject, iTweenParms);
    }

    void DoQuit()
    {
        Application.Quit();
    }

    public void PlaySFX()
    {
        // Each enabled button plays the press sound and is then disabled, so later calls stay
        // silent.
        if (bttn1 != null && bttn1.enabled == true)
        {
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress);
            bttn1.enabled = false;
        }

        if (bttn2 != null && bttn2.enabled == true)
        {
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress);
            bttn2.enabled = false;
        }
    }

    void DoCallback()
    {
        if (Caller != null)
        {
            Caller.SendMessage(CallerMethod);
        }

        GameObject clickBlockerObj = GameObject.FindGameObjectWithTag("PopupClickBlocker");

        if (clickBlockerObj != null)
        {
            ClickBlocker blocker = clickBlockerObj.GetComponent<ClickBlocker>();
            blocker.Disable();
        }

        //For IAP restore purchase

        if (gameObject.name == "TransactionsRestoredPrompt" &&
            Application.loadedLevelName == SceneNames.BakingJobSelect)
        {
            if (User.Instance.HasIAP("Christmas_Pack"))
            {
                //check if the christmaspack icon was removed from grids
                GameObject careerPageObj = GameObject.FindGameObjectWithTag("PopupTaskList");
                CareerPagePopulation careerPage = careerPageObj.GetComponent<CareerPagePopulation>();
                Transform gridsTransform = careerPage.ProductListGrid.transform;
                bool found = false;
                // Scans the product grid for a child named Christmas_Pack; if none is there, the
                // catalog and the job-select scene are reloaded.
                for (int i = 0; i < gridsTransform.childCount; i++)
                {
                    ProductPrefab productObject = gridsTransform.GetChild(i).GetComponent<ProductPrefab>();
                    if (productObject.name == "Christmas_Pack")
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    //reload current catalog
                    Singleton<GameSessionManager>.Instance.ReloadProductandIngredientsCatalog();
                    //reload current scene
                    BufferSceneController.Instance()
                        .LoadSceneWithBuffer(
                            SceneNames
                                .BakingJobSelect);
                }
            }
        }
        else //for restore with no IAP
        {
            // Runs for every prompt that is not the restored-transactions prompt on the job-select
            // scene.
            Singleton<GameSessionManager>.Instance.ReloadProductandIngredientsCatalog();
        }


        // Destroyed after the callback, so each prompt is shown and hidden once and a new one is
        // needed each time.
        UnityEngine.Object.Destroy(gameObject);
    }
}
