/*
 * Plays ice-pack sounds: a one-shot on press, and a looping clip while the bag is hovered and
 * moving. Start subscribes to the overlap zone's enter and exit events, picks the loop clip by
 * whether the current pet is fantasy, and looks up the zone named by trackedZoonName. OnEnter and
 * OnExit toggle hovered. Update starts the loop when the object moved since the last frame, and
 * stops it after 0.2 s without movement or when hover ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class IceBagSFX : CSMonoBehaviour {

    private AudioSource audioSource;
    public string enterEventName = "OverlapZone_ENTERED";
    public string exitEventName = "OverlapZone_EXITED";
    public string trackedZoonName = "HeadPoint";
	
    private AudioClip sfx;
    private AudioClip sfx_loop;

    private Transform target;

    bool hovered;

    Vector3 lastPosition;
    float lastTimeStamp;

	void Start () {
        NotificationCenter.Instance.SubscribeToEvent(enterEventName , this, OnEnter);
        NotificationCenter.Instance.SubscribeToEvent(exitEventName, this, OnExit);

        if (PetVetGameManager.Instance.currentPet.isFantasy)
        {
            sfx = Singleton<SoundManager>.Instance.SFX.Find(x => x.name == SFXNames.IcePack);
            sfx_loop = Singleton<SoundManager>.Instance.SFX.Find(x => x.name == SFXNames.IcePackLoopFantasy);
        }
        else
        {
            sfx = Singleton<SoundManager>.Instance.SFX.Find(x => x.name == SFXNames.IcePack);
            sfx_loop = Singleton<SoundManager>.Instance.SFX.Find(x => x.name == SFXNames.IcePackLoop);
        }
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            // Adds an AudioSource when none is present, so Update and OnPress always have one.
            audioSource = this.gameObject.AddComponent<AudioSource>();
        }
        audioSource.clip = sfx_loop;
        audioSource.loop = true;
        List<OverlapZone> zones = new List<OverlapZone>(FindObjectsOfType<OverlapZone>());
        // If no zone has this name, Find returns null and reading .transform throws.
        target = zones.Find(x => x.gameObject.name == trackedZoonName).transform;
	}

	void Update () {
        // Volume follows the saved SFX setting every frame, defaulting to 1.
        audioSource.volume = PlayerPrefs.GetFloat("SFXVolume", 1);
        if (hovered)
        {
            // If the bag moved since the last frame, the loop keeps playing and the time is
            // stamped; if it has been still for over 0.2 s, the loop stops.
            if ((lastPosition - transform.position).magnitude > 0 )
            {
                if(!audioSource.isPlaying)
                {
                    audioSource.Play();
                }

                lastPosition = transform.position;
                lastTimeStamp = Time.time;
            }
            else
            {
                if (Time.time - lastTimeStamp > 0.2f)
                {
                    audioSource.Stop();
                }
            }
        }
        else
        {
            // lastTimeStamp > 0 means movement was seen at least once while hovered.
            if (audioSource.isPlaying && lastTimeStamp > 0)
            {
                audioSource.Stop();
            }
        }

	}

    void OnEnter(Dictionary<string, object> parms)
    {
        hovered = true;
    }

    void OnExit(Dictionary<string, object> parms)
    {
        hovered = false;
    }

    void OnPress(bool val)
    {
        if (val)
        {
            audioSource.PlayOneShot(sfx);
        }
    }
}
