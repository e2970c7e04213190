/*
 * Plays the X-ray scanning sound on a loop that repeats every 1.5 seconds, or every 0.5 seconds
 * after PainPointEnter until PainPointExit; MeterDone stops the loop and any fantasy twinkle. For
 * fantasy pets a second looping source plays the twinkle while this object is pressed. Both
 * sources follow the SFXVolume preference each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Constants;

public class XRaySFX : CSMonoBehaviour
{
    private AudioSource audioSource;
    private AudioSource fantasySource;
    private AudioClip sfx;
    private Transform target;
    private bool play;
    private bool fast;

    void Start()
    {
        NotificationCenter.Instance.SubscribeToEvent("PainPointExit", this, OnPainPointExit);
        NotificationCenter.Instance.SubscribeToEvent("PainPointEnter", this, OnPainPointEnter);
        NotificationCenter.Instance.SubscribeToEvent("MeterDone", this, OnMeterDone);

        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        // Clip lookups by name return null if the SoundManager has no match, leaving the source
        // silent.
        sfx = Singleton<SoundManager>.Instance.SFX.Find(x => x.name == SFXNames.XRayScan);
        audioSource.clip = sfx;

        if (PetVetGameManager.Instance.currentPet.isFantasy)
        {
            fantasySource = gameObject.AddComponent<AudioSource>();
            fantasySource.loop = true;
            fantasySource.clip = Singleton<SoundManager>.Instance.SFX.Find(x => x.name == SFXNames.FantasyToolTwinkle);
        }


        // The last tracked zone found becomes target, which only GetDistance reads.
        List<OverlapZone> zones = new List<OverlapZone>(FindObjectsOfType<OverlapZone>());
        for (int i = 0; i < zones.Count; i++)
        {
            if (zones[i].isTrackedZone)
            {
                target = zones[i].transform;
            }
        }

        StartCoroutine(PlayScanLoop());
    }


    void Update()
    {
        audioSource.volume = PlayerPrefs.GetFloat("SFXVolume", 1f);
        if (fantasySource)
        {
            fantasySource.volume = audioSource.volume;
        }
    }

    IEnumerator PlayScanLoop()
    {
        while (true)
        {
            audioSource.Play();
            if (!fast)
            {
                // Waiting after each Play sets the repeat interval; the fast flag is read once per
                // cycle, so a change takes effect after the current wait.
                yield return new WaitForSeconds(1.5f);
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    void OnPainPointEnter(Dictionary<string, object> parms)
    {
        fast = true;
    }

    void OnPainPointExit(Dictionary<string, object> parms)
    {
        fast = false;
    }

    void OnMeterDone(Dictionary<string, object> parms)
    {
        // Stops every coroutine on this component, which here is only the scan loop.
        StopAllCoroutines();
        if (fantasySource)
        {
            fantasySource.Stop();
        }
    }

    void OnPress(bool val)
    {
        if (fantasySource)
        {
            if (val)
            {
                fantasySource.Play();
            }
            else
            {
                fantasySource.Stop();
            }
        }
    }

    float GetDistance()
    {
        // Casting to Vector2 drops z, so only the x/y separation counts.
        return Vector2.Distance((Vector2)transform.position, (Vector2)target.position);
    }
}
