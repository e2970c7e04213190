/*
 * Plays a welcome voice clip after startDelay seconds when PlayRalvovikIntro is set, and pops a
 * speech bubble in and out again. The bubble steps are chained by iTween oncomplete callbacks:
 * grow for 1.5 seconds, wait 1.5, shrink for 1.0, then deactivate, so the bubble is gone 4 seconds
 * after the clip starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuickVOPlayer : MonoBehaviour 
{
	public string ListName;
	public int soundID;
    public float startDelay;

    public bool PlayRalvovikIntro;
    public float ralvovikIntroDelay;

    public GameObject speechBubble;
    public AudioClip welcomeClip;

    void Awake()
    {
        iTween.Init(speechBubble);
    }

    void Start()
    {
        if (PlayRalvovikIntro)
        {
            StartCoroutine(PlayIntroTownVOTwo());
        }
    }

    void ShowSpeechBubble()
    {
        iTween.ScaleTo(speechBubble, iTween.Hash(
                "scale", Vector3.one,
                "time", 1.5f,
                "oncompletetarget", gameObject,
                "oncomplete", "HideSpeechBubble"));
    }

    void HideSpeechBubble()
    {
        iTween.ScaleTo(speechBubble, iTween.Hash(
                "scale", Vector3.zero,
                "time", 1.0f,
                "delay", 1.5f,
                "oncompletetarget", gameObject,
                "oncomplete", "DisableSpeechBubble"));
    }

    void DisableSpeechBubble()
    {
        speechBubble.SetActive(false);
    }

    IEnumerator PlayIntroTownVOTwo()
    {
        yield return new WaitForSeconds(startDelay);
        Singleton<SoundManager>.Instance.PlayVO(welcomeClip);
        ShowSpeechBubble();         
    }
}
