/*
 * Plays sound effects and a queue of voice-over clips through the single AudioSource on this
 * object. SceneLoaded rebuilds the SFX list and picks the VO folder for each scene group, and
 * PlayFX finds clips by exact name in that list. PlayVO loads a clip by name and queues it. The
 * CheckAndPlayVO coroutine then plays queued clips one at a time: VOPlaying is set when a clip
 * starts and cleared by an Invoke of StopAnim after the clip ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

public class SoundManager : Singleton<SoundManager>
{
	/// <summary>
	/// PlayFX and PlayVO(string) check this flag and do nothing when it is false.
	/// </summary>
	public static bool sfxOn = true;
    /// <summary>
    /// The queue coroutine polls this flag. It is set when a VO clip starts and cleared by
    /// StopAnim, so the next queued clip waits until it is false.
    /// </summary>
    public static bool VOPlaying = false;
    public static float sfxVolumen = 1f;
    public static bool movingMouth = false;

    public List<AudioClip> SFX;
    public List<AudioClip> VO;
    /// <summary>
    /// Queue for the current run of CheckAndPlayVO. Played entries stay in the list until the run
    /// ends, which also stops them from being queued again.
    /// </summary>
    private List<AudioClip> pendingVO;
    private string VOPath;
    private AudioClip loadedVOClip;
    private int currentTutorialVO = 0;

    public AudioClip currentVO;
    public AudioClip lastVO;
    public AudioClip replayingVO = null;

    private GameObject manager;
    public AudioSource ManagerAudioSource;
    private float clipLengthPadding = 0.15f;

    void Awake()
    {
        SetUniqueAndIndestructible();

        // The lists must exist before Init, because Init calls volumenUpdate, which calls PlayFX
        // and searches SFX. SFX is still empty here, so that slider sound is not heard.
        SFX = new List<AudioClip>();
        VO = new List<AudioClip>();
        pendingVO = new List<AudioClip>();
        Init();
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += SceneLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneLoaded;
    }

    void SceneLoaded(Scene scene, LoadSceneMode mode)
    {

        string sceneName = scene.name;
        // Each scene group clears and rebuilds SFX and sets VOPath. Other scenes keep the previous
        // list and path, and VOPath stays null until the first matching scene loads.
        if (sceneName == SceneNames.BakingScene || sceneName == SceneNames.BakingJobSelect)
        {
            SFX.Clear();
           
            SFX.AddRange(AssetManager.Instance.GetAllAudioAsset("common/sound/sfx"));
            SFX.AddRange(AssetManager.Instance.GetAllAudioAsset("pastrychef/sound/sfx"));

            VOPath = "pastrychef/sound/vo";
        }
        else if (sceneName == SceneNames.PetExamRoom || sceneName == SceneNames.PetSelection)
        {
            SFX.Clear();
            
			SFX.AddRange(AssetManager.Instance.GetAllAudioAsset("common/sound/sfx"));
			SFX.AddRange(AssetManager.Instance.GetAllAudioAsset("Petvet/sound/sfx"));

            VOPath = "petvet/sound/vo";
        }
        else if (sceneName == SceneNames.TownScene)
        {
            SFX.Clear();
            SFX.AddRange(Resources.LoadAll<AudioClip>("Sound/SFX/Common/"));
            VOPath = "petvet/sound/vo";
        }

    }

    void Init()
    {
		// Every other method calls GetComponent<AudioSource>() without a null check, so the
		// component is added here if it is absent.
		if (GetComponent<AudioSource>() == null)
		{
			gameObject.AddComponent<AudioSource>();
		}
		sfxVolumen = PlayerPrefs.GetFloat("SFXVolume", 1f);
		volumenUpdate(sfxVolumen);
    }

    public void StopAudio()
    {
        if (pendingVO != null)
        {
            pendingVO.Clear();
        }

		GetComponent<AudioSource>().Stop();
        CancelInvoke("StopAnim");
        StopAnim();
    }

    IEnumerator RalvovikMouthFlap (float clipLen)
    {
        // With the 0.15 s padding, a 2.0 s clip keeps movingMouth true for 1.85 s.
        movingMouth = true;
        yield return new WaitForSeconds(clipLen - clipLengthPadding);
        movingMouth = false;
    }

    void StopAnim()
    {
        if (currentVO != null)
        {
            // When a replay finishes, replayingVO is freed for the next ReplayLastVO. When a
            // tutorial clip finishes, it becomes lastVO, the clip that ReplayLastVO repeats.
            if (currentVO == replayingVO)
            {
                replayingVO = null;
            }

            else if(VONames.IsVOTutorial(currentVO.name))
            {
                lastVO = currentVO;
            }
        }
        VOPlaying = false;
        currentVO = null;

        if(pendingVO.Count == 0)
        {
            Singleton<SubtitleController>.Instance.HidePanel();
        }
    }

    public void volumenUpdate(float volumen)
    {
		// Equal values do nothing, so the slider sound plays and PlayerPrefs is written only on a
		// real change.
		if (GetComponent<AudioSource>().volume != volumen) {
			PlayFX(SFXNames.VolumeSlider);
			GetComponent<AudioSource>().volume = volumen;
			sfxVolumen = volumen;
			PlayerPrefs.SetFloat("SFXVolume", sfxVolumen);
		}           
    }


    public void PlayDelayedFX(string clipName, float delay, bool doLoop = false)
    {
        StartCoroutine(DelayedPlay(clipName, delay, doLoop));
    }

    IEnumerator DelayedPlay(string clip, float len, bool doLoop)
    {
        yield return new WaitForSeconds(len);
		PlayFX(clip, doLoop);
    }

    public void PlayFX(string clipName, bool doLoop = false)
    {
        Debug.Log("Play sfx = " + clipName);
        if (sfxOn && SFX.Exists(x => x.name == clipName))
        {
            if(doLoop)
            {
				// The looping path replaces the shared source's clip and leaves loop set to true.
				// StopFX stops a sound by matching the name of that assigned clip.
				GetComponent<AudioSource>().loop = true;

                foreach (AudioClip track in SFX)
                {
                    if (track.name == clipName)
                    {
						GetComponent<AudioSource>().clip = track;
						GetComponent<AudioSource>().Play();
                    }
                }
            }
            else
            {
                GetComponent<AudioSource>().PlayOneShot(SFX.Find(x => x.name == clipName));
            }
           
        }
    }

    public void PlayFX(string clipName, float forcedVolume)
    {
        if (sfxOn && SFX.Exists(x => x.name == clipName))
        {
			GetComponent<AudioSource>().PlayOneShot(SFX.Find(x => x.name == clipName), forcedVolume);
        }
    }

    public void PlayVO(string clipName)
    {
        if (sfxOn)
        {
            loadedVOClip = AssetManager.Instance.GetAsset(clipName, VOPath) as AudioClip;
            PlayVO(loadedVOClip);
        }
    }

    public void PlayVO(string[] clipNames)
    {
        for(int i = 0; i < clipNames.Length; i++)
        {
            PlayVO(clipNames[i]);
        }
    }

    public void PlayVO(AudioClip clip)
    {
        CheckAddPendingVO(clip);

        // Only the clip that brings the queue length to 1 starts the coroutine. Clips added later
        // are picked up by the loop that is already running.
        if(pendingVO.Count == 1)
        {
            StartCoroutine(CheckAndPlayVO());
        }
    }

    IEnumerator CheckAndPlayVO()
    {
        int index = 0;
        int pendingVoCount = pendingVO.Count;

        // The count is re-read on each tick, so clips added during a run are played. If StopAudio
        // clears the queue, the count drops below index and the loop ends.
        while (index < pendingVoCount)
        {
            // With 2 s clips queued, StopAnim fires 2.1 s after a clip starts, and the next clip
            // begins on the first 0.25 s tick after that.
            yield return new WaitForSeconds(0.25f);
            if(!VOPlaying)
            {
                pendingVoCount = pendingVO.Count;

                if (index < pendingVoCount)
                {
                    VOPlaying = true;
                    currentVO = pendingVO[index];

                    StartCoroutine(RalvovikMouthFlap(currentVO.length));
                    GetComponent<AudioSource>().PlayOneShot(pendingVO[index]);
                    Invoke("StopAnim", pendingVO[index].length + 0.1f);
                    Singleton<SubtitleController>.Instance.DisplaySubtitle(pendingVO[index]);
                    index++;
                }

            }

            pendingVoCount = pendingVO.Count;
        }

        pendingVO.Clear();
    }

    void CheckAddPendingVO(AudioClip clip)
    {
        if(!pendingVO.Contains(clip) && currentVO != clip)
        {
            // Encouragements are dropped whenever anything is already queued, so they only play
            // into an empty queue.
            if(pendingVO.Count > 0 && VONames.IsEncouragement(clip.name))
            {
                return;
            }
            pendingVO.Add(clip);
        }
    }

    public bool ReplayLastVO()
    {
        // A replay needs no replay already in progress and a remembered tutorial clip. It is
        // refused while a tutorial clip is queued; both failures return false.
        if(replayingVO == null && lastVO != replayingVO) // replayingVO is null when currentVO is null
        {
            // dont allow replay to play if tutorial is pending
            bool isTutorialPending = false;

            for(int i = 0; i < pendingVO.Count; i++)
            {
                if(VONames.IsVOTutorial(pendingVO[i].name))
                {
                    isTutorialPending = true;
                }
            }

            if(!isTutorialPending)
            {
                replayingVO = lastVO;
                // The replay goes by name, so the clip is reloaded from VOPath and the call is
                // subject to sfxOn.
                PlayVO(replayingVO.name);

                return true;
            }
        }    

        return false;
    }

    public void ClearPendingVO()
    {
        if (pendingVO != null && pendingVO.Count > 0)
        {
            pendingVO.Clear();
        }
    }

    public void PlayRandomEncouragement(bool playSfx = false)
    {
    }

    public float GetClipLength(string clipName)
    {
        foreach(AudioClip track in SFX)
        {
            if (track.name == clipName)
            {
                return track.length;
            }
        }

        Debug.LogError("Could not find clip " + clipName);
        return 0f;
    }

    public void StopFX(string clipName)
    {
        // Only a clip assigned by the looping PlayFX path can match, because one-shot calls never
        // set clip.
        if (this.GetComponent<AudioSource>().clip != null && this.GetComponent<AudioSource>().clip.name.Equals(clipName))
        {
            GetComponent<AudioSource>().Stop();
        }

    }
}
