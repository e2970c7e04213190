/*
 * Plays short effects and voice-over lines through the one AudioSource on this persistent object.
 * Effects are looked up in sfxList by clip name: directly, through the Sounds enum via
 * soundToFileName, or by fixed list position for UI tags. Voice lines come from several inspector
 * lists. While a line is speaking (movingMouth), some requests go into pendingVO, and a single
 * CheckAndPlayVO coroutine works through that queue one clip at a time. movingMouth is static and
 * is cleared by StopAnim, which is scheduled by name for each voice clip's length plus a tenth of
 * a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class NewSoundManager : Singleton<NewSoundManager>
{

    /// <summary>
    /// Members are turned into sfxList clip names by soundToFileName, so a new member needs a
    /// matching case there.
    /// </summary>
    public enum Sounds
    {
        GLITTER,
        POURSAUCE,
        ADDDRYINGREDIANT_1,
        ADDDRYINGREDIANT_2,
        ADDDRYINGREDIANT_3,
        ADDDRYINGREDIANT_4,
        ADDDRYINGREDIANT_5,
        PUFF_1,
        PUFF_2,
        EGGCRACK_1,
        EGGCRACK_2,
        EGGCRACK_3,
        EGGCRACK_4,
        LIQUIDTOBOWL,
        WHISK_1,
        WHISK_2,
        WHISK_3,
        WHISK_4,
        WHISK_5,
        TIMERTICTAC,
        TIMERFINISH,
        FROSTINGSPOON,
        ROLLINGDOUGH_1,
        ROLLINGDOUGH_2,
        ROLLINGDOUGH_3,
        SCREENSLIDEIN_1,
        SCREENSLIDEIN_2,
        TASKCOMPLETE,
        SESSIONCOMPLETE,
        POSSITIVEFEEDBACK_1,
        POSSITIVEFEEDBACK_2,
        BUTTONPRESS,
        VOLUMENSLIDER,
        GeneralCompletionFX,
        NONE
    }

    public bool sfxOn = true;
    public float sfxVolumen = 1f;

    public List<AudioClip> sfxList;

    public List<AudioClip> cupcakeChefTutorial_VO;
    public List<AudioClip> pastryStart_VO;
    public List<AudioClip> pastryTask_VO;
    public List<AudioClip> pcEncourage_VO;
    public List<AudioClip> genEncouragement_VO;
    public List<AudioClip> quick_VO;
    public List<AudioClip> new_VO;

    //buffer stuff
    List<AudioClip> pendingVO;
    /// <summary>
    /// Holds the voice clip started by playSoundFromList and is cleared by StopAnim;
    /// CheckAddPendingVO reads it so the line being spoken is not queued again.
    /// </summary>
    AudioClip currentVO;

    //helper Variables
    public static bool movingMouth;

    void Awake()
    {
        SetUniqueAndIndestructible();
    }

    // Use this for initialization
    void Start()
    {
        GetComponent<AudioSource>().volume = sfxVolumen;
        // The queue only exists from this point, so the voice methods that read pendingVO need
        // Start to have run; StopAudio checks for null for this reason.
        pendingVO = new List<AudioClip>();
    }

    public void StopAudio()
    {
        if (pendingVO != null)
        {
            // Emptying the queue makes a running CheckAndPlayVO find no further lines. StopAnim
            // then resets movingMouth and currentVO so the next voice request plays at once.
            pendingVO.Clear();
        }
        GetComponent<AudioSource>().Stop();
        StopAnim();
    }

    public void volumenUpdate(float volumen)
    {
        if (GetComponent<AudioSource>().volume != volumen)
        {
            // The slider tick plays before the new level is applied; an unchanged value plays
            // nothing and changes nothing.
            playSoundByTag("sliderType1");
            GetComponent<AudioSource>().volume = volumen;
            sfxVolumen = volumen;
        }
    }

    public void playSoundByClipName(string clipName, bool isLooping = false)
    {
        if (sfxOn)
        {
            //find sound to play in the list
            if (sfxList.Exists(x => x.name == clipName))
            {
                // Looping uses Play on the shared source. This replaces its clip and leaves loop
                // set to true for later Play calls until something resets it, as the slider tag
                // does. If several clips share the name, each is started in turn and the last one
                // stays.
                if(isLooping)
                {
                    GetComponent<AudioSource>().loop = true;
                    foreach (AudioClip clip in sfxList)
                    {
                        if(clip.name == clipName)
                        {
                            GetComponent<AudioSource>().clip = clip;
                            GetComponent<AudioSource>().Play();
                        }
                    }
                }
                else
                {
                    // PlayOneShot layers the effect over whatever the source is already playing
                    // and leaves its clip unchanged.
                    GetComponent<AudioSource>().PlayOneShot(sfxList.Find(x => x.name == clipName));
                }
            }
            else
            {
                Debug.Log("SOUNDMANAGER: Sound requested not found. (" + clipName + ")");
            }
        }
    }


    public void PlayVOCakeChef(int soundID)
    {
        // The line plays at once only when no line is speaking and nothing is queued, which keeps
        // queued lines in request order.
        if (!movingMouth && (pendingVO.Count == 0))
        {
            playSoundFromList("CupcakeChef_Tutorial_VO", soundID);
        }
        else
        {
            // The list is indexed directly, so soundID must be a valid index of
            // cupcakeChefTutorial_VO or an ArgumentOutOfRangeException is thrown.
            CheckAddPendingVO(cupcakeChefTutorial_VO[soundID]);

            // Only the request that makes the queue non-empty starts the coroutine. That coroutine
            // rereads the count on each pass, so later additions are played by the same run. A
            // duplicate rejected by CheckAddPendingVO leaves the count unchanged and starts
            // nothing.
            if (pendingVO.Count == 1)
            {
                StartCoroutine(CheckAndPlayVO());
            }
        }
    }

    public void PlayVOStartCakeChef(int soundID)
    {
        // Unlike PlayVOCakeChef, this checks only movingMouth and not the queue, so it can start
        // ahead of lines still waiting in pendingVO.
        if (!movingMouth)
        {
            playSoundFromList("PastryStart_VO", soundID);
        }
        else
        {
            CheckAddPendingVO(pastryStart_VO[soundID]);

            if (pendingVO.Count == 1)
            {
                StartCoroutine(CheckAndPlayVO());
            }
        }
    }

    public void PlayNewVOPastryChef(int soundID)
    {
        if (!movingMouth)
        {
            playSoundFromList("new_VO", soundID);
        }
        else
        {
            CheckAddPendingVO(new_VO[soundID]);

            if (pendingVO.Count == 1)
            {
                StartCoroutine(CheckAndPlayVO());
            }
        }

    }

    public void PlayRandomEncouragement(int chance = 0)
    {
        // Nothing plays while a line is speaking or queued; encouragement is never added to
        // pendingVO.
        if (!movingMouth && (pendingVO.Count == 0))
        {
            if (chance > 0)
            {
                // A positive chance rolls a number and plays only on one value. For chance 1 that
                // value is 0; otherwise it is chance / 2 in integer division, so chance 5 plays on
                // a roll of 2. A chance of zero or below skips the roll and always plays.
                int randomNumber = NGUITools.RandomRange(0, chance);
                if (chance == 1 && randomNumber == 0)
                {
                    playSoundFromList("genEncouragement_VO", NGUITools.RandomRange(0, (genEncouragement_VO.Count - 1)));
                }
                if (chance > 1 && randomNumber == chance / 2)
                {
                    playSoundFromList("genEncouragement_VO", NGUITools.RandomRange(0, (genEncouragement_VO.Count - 1)));
                }
            }
            else
            {
                playSoundFromList("genEncouragement_VO", NGUITools.RandomRange(0,(genEncouragement_VO.Count - 1)));
            }
        }
    }

    public void PlayRandomPastryEncouragement()
    {
        if (!movingMouth && (pendingVO.Count == 0))
        {
            playSoundFromList("pcEncourage_VO", NGUITools.RandomRange(0, (pcEncourage_VO.Count - 1)));
        }
    }

    IEnumerator CheckAndPlayVO()
    {
        // index walks the queue without removing items. CheckAddPendingVO therefore still sees
        // lines already played and refuses to queue them again until the final Clear.
        int index = 0;
        int pendingVoCount = pendingVO.Count;

        while (index < pendingVoCount)
        {
            // Polls every quarter second, and a line starts only once the previous StopAnim has
            // cleared movingMouth. Example: A (2 s) and B are queued while another line speaks. A
            // starts at the first poll after that line's StopAnim, and B at the first poll at
            // least 2.1 s after A started.
            yield return new WaitForSeconds(0.25f);
            if (!movingMouth && index < pendingVO.Count)
            {
                movingMouth = true;
                GetComponent<AudioSource>().PlayOneShot(pendingVO[index]);
                Invoke("StopAnim", pendingVO[index].length + 0.1f);
                index++;
            }

            // Refreshing the bound lets lines added during the run extend the loop; if StopAudio
            // empties the list, the bound drops to 0 and the loop ends.
            pendingVoCount = pendingVO.Count;
        }

        // The queue is cleared once every queued line has been started, not when the last one
        // finishes.
        pendingVO.Clear();
    }

    /// <summary>
    /// Dispatches on exact, case-sensitive list names, and an unknown name plays nothing. Each
    /// branch records currentVO, sets movingMouth and schedules StopAnim by method name through
    /// Invoke. Renaming StopAnim therefore breaks the reset without a compile error.
    /// </summary>
    public void playSoundFromList(string listName, int soundID)
    {
        if (sfxOn)
        {
            if (listName == "pcEncourage_VO")
            {
                currentVO = pcEncourage_VO[soundID];
                GetComponent<AudioSource>().PlayOneShot(pcEncourage_VO[soundID]);
                movingMouth = true;
                Invoke("StopAnim", pcEncourage_VO[soundID].length + 0.1f);
            }
            if (listName == "genEncouragement_VO")
            {
                currentVO = genEncouragement_VO[soundID];
                GetComponent<AudioSource>().PlayOneShot(genEncouragement_VO[soundID]);
                movingMouth = true;
                Invoke("StopAnim", genEncouragement_VO[soundID].length + 0.1f);
            }

            if (listName == "CupcakeChef_Tutorial_VO")
            {
                currentVO = cupcakeChefTutorial_VO[soundID];
                GetComponent<AudioSource>().PlayOneShot(cupcakeChefTutorial_VO[soundID]);
                movingMouth = true;
                Invoke("StopAnim", cupcakeChefTutorial_VO[soundID].length + 0.1f);
            }

            if (listName == "PastryStart_VO")
            {
                currentVO = pastryStart_VO[soundID];
                GetComponent<AudioSource>().PlayOneShot(pastryStart_VO[soundID]);
                movingMouth = true;
                Invoke("StopAnim", pastryStart_VO[soundID].length + 0.1f);
            }

            if (listName == "PastryTask_VO")
            {
                currentVO = pastryTask_VO[soundID];
                GetComponent<AudioSource>().PlayOneShot(pastryTask_VO[soundID]);
                movingMouth = true;
                Invoke("StopAnim", pastryTask_VO[soundID].length + 0.1f);
            }
            if (listName == "Quick_VO")
            {
                currentVO = quick_VO[soundID];
                GetComponent<AudioSource>().PlayOneShot(quick_VO[soundID]);
                movingMouth = true;
                Invoke("StopAnim", quick_VO[soundID].length + 0.1f);
            }

            if (listName == "new_VO")
            {
                currentVO = new_VO[soundID];
                GetComponent<AudioSource>().PlayOneShot(new_VO[soundID]);
                movingMouth = true;
                Invoke("StopAnim", new_VO[soundID].length + 0.1f);

                Debug.Log(new_VO[soundID].name);
            }
        }
    }

    /// <summary>
    /// Invoked by name from playSoundFromList and CheckAndPlayVO, and called directly by StopAudio;
    /// clearing movingMouth here is what lets waiting voice lines go ahead.
    /// </summary>
    void StopAnim()
    {
        movingMouth = false;
        currentVO = null;
    }

    public void playSoundByTag(string tagName)
    {
        if (sfxOn)
        {
            // Tags pick sfxList entries by position: buttonType1 uses entry 0, buttonType2 entry 1
            // and sliderType1 entry 2, so reordering the inspector list changes which clips play.
            switch(tagName)
            {
                case "buttonType1":
                    GetComponent<AudioSource>().PlayOneShot(sfxList[0]);
                    break;
                case "buttonType2":
                    GetComponent<AudioSource>().PlayOneShot(sfxList[1]);
                    break;
                case "sliderType1":
                    // The slider sound starts only when the source is idle, so repeated volume
                    // changes while dragging do not restart it on every step.
                    if (!GetComponent<AudioSource>().isPlaying)
                    {
                        // Clears a loop flag that a looping playSoundByClipName call may have left
                        // set, before Play.
                        GetComponent<AudioSource>().loop = false;
                        GetComponent<AudioSource>().clip = sfxList[2];
                        GetComponent<AudioSource>().Play();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public void PlaySound(Sounds sound, float delay = 0)
    {
        if (sfxOn)
        {
            // A positive delay hands the lookup to DelayPlay; zero or a negative delay plays at
            // once.
            if (delay > 0)
            {
                StartCoroutine(DelayPlay(sound, delay));
            }
            else
            {
                GetComponent<AudioSource>().PlayOneShot(sfxList.Find(x => x.name == soundToFileName(sound)));
            }
        }
    }

    IEnumerator DelayPlay(Sounds sound, float delay)
    {
        // sfxOn is read before the wait, so turning effects off during the delay does not cancel a
        // sound already scheduled.
        if (sfxOn)
        {
            yield return new WaitForSeconds(delay);
            GetComponent<AudioSource>().PlayOneShot(sfxList.Find(x => x.name == soundToFileName(sound)));
        }
        yield return new WaitForSeconds(0.01f);
    }

    /// <summary>
    /// TASKCOMPLETE and GeneralCompletionFX map to the same name. Members without a case, such as
    /// PUFF_1, PUFF_2 and NONE, fall to the default and return string.Empty.
    /// </summary>
    string soundToFileName(Sounds sound)
    {
        switch (sound)
        {
            case Sounds.ADDDRYINGREDIANT_1:
                return "SFX_CAR_PC_1_c";
            case Sounds.ADDDRYINGREDIANT_2:
                return "SFX_CAR_PC_1_c_high";
            case Sounds.ADDDRYINGREDIANT_3:
                return "SFX_CAR_PC_1_d";
            case Sounds.ADDDRYINGREDIANT_4:
                return "SFX_CAR_PC_1_d_high";
            case Sounds.ADDDRYINGREDIANT_5:
                return "SFX_CAR_PC_1_d_tiny";
            case Sounds.EGGCRACK_1:
                return "SFX_CAR_PC_2_b";
            case Sounds.EGGCRACK_2:
                return "SFX_CAR_PC_2_d";
            case Sounds.EGGCRACK_3:
                return "SFX_CAR_PC_2_f";
            case Sounds.EGGCRACK_4:
                return "SFX_CAR_PC_2_m";
            case Sounds.LIQUIDTOBOWL:
                return "SFX_CAR_PC_3_e";
            case Sounds.WHISK_1:
                return "SFX_CAR_PC_4_whisk_3_d";
            case Sounds.WHISK_2:
                return "SFX_CAR_PC_4_whisk_3_e";
            case Sounds.WHISK_3:
                return "SFX_CAR_PC_4_whisk_3_f";
            case Sounds.WHISK_4:
                return "SFX_CAR_PC_4_whisk_3_g";
            case Sounds.WHISK_5:
                return "SFX_CAR_PC_4_whisk_3_h";
            case Sounds.TIMERTICTAC:
                return "SFX_CAR_PC_6";
            case Sounds.TIMERFINISH:
                return "SFX_CAR_PC_7";
            case Sounds.FROSTINGSPOON:
                return "SFX_CAR_PC_8_b";
            case Sounds.ROLLINGDOUGH_1:
                return "SFX_CAR_PV_11_a";
            case Sounds.ROLLINGDOUGH_2:
                return "SFX_CAR_PV_11_b";
            case Sounds.ROLLINGDOUGH_3:
                return "SFX_CAR_PV_11_c";
            case Sounds.SCREENSLIDEIN_1:
                return "SFX_GEN_FLOW_2_b";
            case Sounds.SCREENSLIDEIN_2:
                return "SFX_GEN_FLOW_2_c";
            case Sounds.TASKCOMPLETE:
                return "SFX_GEN_FLOW_6_c";
            case Sounds.SESSIONCOMPLETE:
                return "SFX_GEN_FLOW_8_c";
            case Sounds.POSSITIVEFEEDBACK_1:
                return "SFX_GEN_FLOW_9_f";
            case Sounds.POSSITIVEFEEDBACK_2:
                return "SFX_GEN_FLOW_9_j";
            case Sounds.GLITTER:
                return "Gliss6027A";
            case Sounds.POURSAUCE:
                return "Pour_Batter_Sauce";
            case Sounds.BUTTONPRESS:
                return "ui_button_9";
            case Sounds.VOLUMENSLIDER:
                return "tiles_slide";
            case Sounds.GeneralCompletionFX:
                return "SFX_GEN_FLOW_6_c";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// This compares the source's clip, which only Play sets. Sounds started with PlayOneShot never
    /// become the clip, though isPlaying is true while they sound.
    /// </summary>
    public bool IsPlayingSFX(string sfxName)
    {
        if (GetComponent<AudioSource>().isPlaying && GetComponent<AudioSource>().clip != null)
        {
            bool shouldPlay = GetComponent<AudioSource>().clip.name.Equals(sfxName);
            Debug.Log(string.Format("SFX desired: {0}, Clip Playing: {1}. Should Play? {2}", sfxName, GetComponent<AudioSource>().clip.name, shouldPlay));
            return shouldPlay;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Linear search of sfxList by name; a missing name logs an error and returns 0.
    /// </summary>
    public float GetClipLength(string clipName)
    {
        foreach (AudioClip clip in sfxList)
        {
            if (clip.name == clipName)
            {
                return clip.length;
            }
        }
        Debug.LogError("Could not find clip " + clipName);
        return 0;
    }

    void CheckAddPendingVO(AudioClip clip)
    {
        // A clip already in the queue or held in currentVO is not added, so repeated requests for
        // one line do not play it twice.
        if (!pendingVO.Contains(clip) && currentVO != clip)
        {
            pendingVO.Add(clip);
        }
    }
}
