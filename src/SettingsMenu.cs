/*
 * Runs a settings screen with three panels, options, credits and legal documents, showing one at a
 * time. ShowSettings acts as a back step: from an open EULA or privacy document it returns to the
 * legal menu, and otherwise it resets everything to the options panel. Showing credits loads a
 * text file, adds one label per line over several frames, then scrolls the list upward.
 * clearCredits stops that work and removes the labels.
 */
using UnityEngine;
using System.Collections;
using System;

public class SettingsMenu : MonoBehaviour
{
    public GameObject privacyPolicy;
    public GameObject eulaBttn;
    public GameObject privacyBttn;
    public GameObject eulaPolicy;
    public GameObject pageBttn1;
    public GameObject pageBttn2;
    public GameObject backButtonObj;
    public GameObject[] sparklesToToggle;
    public GameObject SettingsOptionsObj;
    public GameObject SettingsCreditsObj;
    public GameObject SettingsEULAObj;
    public GameObject creditsGrid;
    public GameObject scrollview;
    public GameObject eulaGrid;
    UIPanel panel;
    Vector3 svStartPosition;
    bool stopScrolling;

    string eulaFilePath;
    string privacyFilePath;

    public GameObject closeButton;

    private string basePath = "Data/";
    private string creditsFileName = "Credits";


    void Start()
    {
        // The starting position is kept so resetScrollView can put the scroll view back after the
        // credits have scrolled it.
        svStartPosition = scrollview.transform.localPosition;
        panel = scrollview.GetComponent<UIPanel>();
        ShowSettings();
    }



    public void backButton(GameObject button)
    {
        Singleton<SoundManager>.Instance.StopAudio();
        Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress, false);
        // The pressed button's collider is disabled so it cannot fire again. In the town scene the
        // menu closes; elsewhere the previous scene is loaded.
        button.GetComponent<Collider>().enabled = false;
        if (Application.loadedLevelName == SceneNames.TownScene)
        {
            closeSettingsMenu();
            Debug.Log(" Closing App");
        }
        else
        {
            BufferSceneController.Instance().LoadPreviousScene();
        }

    }
    public void closeSettingsMenu()
    {
        closeButton.GetComponent<Collider>().enabled = false;
        // Turns the MenuController's sparkles back on when that controller is enabled.
        if (gameObject.GetComponent<MenuController>().enabled)
        {
            GameObject[] sparkles = gameObject.GetComponent<MenuController>().sparklesToToggle;
            if (sparkles.Length > 0)
            {
                foreach (GameObject parkle in sparkles)
                {
                    parkle.SetActive(true);
                }
            }
        }

        // Leaving from the credits panel shows an ad, unless the static platform flag checked here
        // is set.
        if (SettingsCreditsObj.activeSelf && !AmazonKids.isAmazonKids)
        {
            Singleton<ChartboostHandler>.Instance.ShowAd("Credits");
        }

        Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress, false);
        Destroy(this.gameObject);
    }

    public void ShowCredits()
    {
        Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress, false);
        SettingsOptionsObj.SetActive(false);
        SettingsEULAObj.SetActive(false);
        populateCredits();
        SettingsCreditsObj.SetActive(true);
    }
    public void ShowSettings()
    {
        if (eulaPolicy.activeInHierarchy || privacyPolicy.activeInHierarchy)
        {
            ShowLegalDocLayout();
        }
        else
        {
            eulaBttn.SetActive(true);
            privacyBttn.SetActive(true);
            // Resets both documents' positions and clip offsets, so each document opens from its
            // top the next time.
            privacyPolicy.transform.localPosition = Vector3.zero;
            privacyPolicy.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            privacyPolicy.SetActive(false);
            eulaPolicy.transform.localPosition = Vector3.zero;
            eulaPolicy.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            eulaPolicy.SetActive(false);
            pageBttn1.SetActive(false);
            pageBttn2.SetActive(false);
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress, false);
            clearCredits();
            SettingsCreditsObj.SetActive(false);
            SettingsEULAObj.SetActive(false);
            SettingsOptionsObj.SetActive(true);
        }


    }
    public void ShowLegalDocLayout()
    {
        Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress, false);
        clearCredits();
        SettingsCreditsObj.SetActive(false);
        SettingsOptionsObj.SetActive(false);
        privacyPolicy.SetActive(false);
        pageBttn1.SetActive(false);
        pageBttn2.SetActive(false);
        eulaPolicy.SetActive(false);
        SettingsEULAObj.SetActive(true);
        eulaBttn.SetActive(true);
        privacyBttn.SetActive(true);
    }
    public void ShowEULA()
    {
        Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress, false);
        privacyBttn.SetActive(false);
        eulaBttn.SetActive(false);
        eulaPolicy.SetActive(true);
        pageBttn2.SetActive(true);
    }

    public void ShowPrivacyPolicy()
    {
        Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress, false);
        privacyBttn.SetActive(false);
        eulaBttn.SetActive(false);
        privacyPolicy.SetActive(true);
    }

    private void populateCredits()
    {
        TextAsset creditsFile = (TextAsset)Resources.Load(basePath + creditsFileName);
        // One credit entry per line of the file, split on newline only.
        string[] lines = creditsFile.text.Split(new char[] { '\n' });
        StartCoroutine(populateCreditsRoutin(lines));
    }

    IEnumerator populateCreditsRoutin(string[] lines)
    {
        GameObject label = (GameObject)Resources.Load("Data/CreditsEntry_Template");
        foreach (string s in lines)
        {
            // Each frame, the template's text is set and AddChild clones it, so every child
            // carries its own line; the grid is repositioned after each addition.
            label.GetComponent<UILabel>().text = s;
            NGUITools.AddChild(creditsGrid, label);
            yield return null;
            creditsGrid.GetComponent<UIGrid>().Reposition();
        }

        yield return new WaitForSeconds(0.5f);
        stopScrolling = false;
        StartCoroutine(scrollDownRoutin());
    }

    IEnumerator scrollDownRoutin()
    {
        // Example: if the last label sits at local y -600, the panel scrolls until its y reaches
        // 600.
        float destination = -(creditsGrid.transform.GetChild(creditsGrid.transform.childCount - 1)).transform.localPosition.y;
        float speed = 0.75f;
        while (panel.transform.localPosition.y < destination)
        {
            // The panel moves up and its clip offset moves down by the same 0.75 units per frame.
            // This scrolls the content while the visible window stays put; 600 units take 800
            // frames.
            panel.clipOffset -= new Vector2(0, 1) * speed;
            panel.transform.localPosition += new Vector3(0, 1, 0) * speed;
            yield return null;
            // resetScrollView sets stopScrolling, so clearing the credits ends this loop on its
            // next frame.
            if (stopScrolling) break;
        }

    }

    void clearCredits()
    {
        // Stops the label-adding and scrolling coroutines before the labels are destroyed.
        StopAllCoroutines();
        resetScrollView();
        foreach (Transform child in creditsGrid.transform)
        {   
            Destroy(child.gameObject);
        }
    }

    void resetScrollView()
    {
        stopScrolling = true;
        StopCoroutine(scrollDownRoutin());
        scrollview.transform.localPosition = svStartPosition;
        // The clip offset is set to the negated position so the two cancel, just as the scroll
        // loop keeps them in step.
        panel.clipOffset = new Vector2(0, -svStartPosition.y);
    }

}
