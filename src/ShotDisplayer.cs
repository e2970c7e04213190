/*
 * Shows one full-size photo over the gallery by fading this object's alpha in or out over half a
 * second. DisplayShot sets the texture and marks isDisplaying at once, so PhotoGalleryController
 * ignores further preview taps. After a close fade it calls ShowGrid; after either fade it updates
 * isDisplaying and calls the controller's Reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShotDisplayer : MonoBehaviour
{
    public bool isDisplaying;
    public UITexture textureDest;
    public GameObject closeButton;
    public UIPanel panel;
    public PhotoGalleryController controller;
    
    float tweenDur = 0.5f;

    void Awake()
    {
        // Starts hidden until the first DisplayShot.
        panel.alpha = 0;
    }

    public void DisplayShot(Texture texture, PhotoGalleryController controller)
    {
        if (!isDisplaying)
        {
            textureDest.mainTexture = texture;
            isDisplaying = true;
            StartCoroutine(DisplayShot(true, controller));
        }
    }

    public void HideShot(PhotoGalleryController controller)
    {
        if (isDisplaying)
        {
            StartCoroutine(DisplayShot(false, controller));
            Singleton<SoundManager>.Instance.PlayFX(SFXNames.ButtonPress, false);
        }
    }

    IEnumerator DisplayShot(bool isOpening, PhotoGalleryController controller)
    {
        if (isOpening) TweenAlpha.Begin(this.gameObject, tweenDur, 1f);
        else TweenAlpha.Begin(this.gameObject, tweenDur, 0f);
        yield return new WaitForSeconds(tweenDur);
        if (!isOpening)
        {
            controller.ShowGrid();
        }
        // isDisplaying becomes false only after the fade-out ends, so new shots stay blocked until
        // the grid is back.
        isDisplaying = isOpening;
        controller.Reset();
    }
}
