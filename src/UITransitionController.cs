/*
 * Switches between two groups of NGUI position tweens so that only one phase is on screen at a
 * time. Asking for one phase while the other is showing first plays the other in reverse; when
 * that reverse ends, the coroutine shows the requested phase. Each group's wait is the longest
 * tween duration in it, cached in Awake, and the phase's callback runs after that wait only on
 * forward play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITransitionController : MonoBehaviour
{
    public TweenPosition[] phaseOneTweens;
    public TweenPosition[] phaseTwoTweens;

    public System.Action phaseOneOnFinished;
    public System.Action phaseTwoOnFinished;

    /// <summary>
    /// Longest tween duration in each group, used as the wait before that phase counts as finished.
    /// </summary>
    private float phaseOneTweenLen;
    private float phaseTwoTweenLen;

    private bool showingPhaseOne = false;
    private bool showingPhaseTwo = false;

    void Awake()
    {
        // For durations 0.3 and 0.5, the phase waits 0.5 seconds.
        for (int i = 0; i < phaseOneTweens.Length; i++)
        {
            if(phaseOneTweens[i].duration > phaseOneTweenLen)
            {
                phaseOneTweenLen = phaseOneTweens[i].duration;
            }
        }

        for (int i = 0; i < phaseTwoTweens.Length; i++)
        {
            if (phaseTwoTweens[i].duration > phaseTwoTweenLen)
            {
                phaseTwoTweenLen = phaseTwoTweens[i].duration;
            }
        }
    }

    public void ShowPhaseOne(System.Action afterShow)
    {
        // A null argument keeps the stored callback, which is why the chained ShowPhaseOne(null)
        // call from the phase-two coroutine still runs the callback given earlier.
        if(afterShow != null)
        {
            phaseOneOnFinished = afterShow;
        }

        // The request is deferred: hiding phase two ends in ShowPhaseOne, so phase one plays only
        // after phase two has reversed.
        if(showingPhaseTwo)
        {
            HidePhaseTwo();
            return;
        }

        showingPhaseOne = true;
        StartCoroutine(TweenPhaseOne(true));
    }

    IEnumerator TweenPhaseOne(bool isForward)
    {
        for (int i = 0; i < phaseOneTweens.Length; i++)
        {
            if (isForward)
            {
                phaseOneTweens[i].PlayForward();
            }
            else
            {
                phaseOneTweens[i].PlayReverse();
            }
        }

        yield return new WaitForSeconds(phaseOneTweenLen);

        if(phaseOneOnFinished != null && isForward)
        {
            phaseOneOnFinished();
        }
        else if(!isForward)
        {
            ShowPhaseTwo(null);
        }
    }

    public void HidePhaseOne()
    {
        // The flag stops a second hide from playing the reverse again while the phase is already
        // hidden.
        if(!showingPhaseOne)
        {
            return;
        }

        showingPhaseOne = false;
        StartCoroutine(TweenPhaseOne(false));
    }

    public void ShowPhaseTwo(System.Action afterShow)
    {
        if (afterShow != null)
        {
            phaseTwoOnFinished = afterShow;
        }

        // Mirrors ShowPhaseOne: phase one reverses first, and its completion calls
        // ShowPhaseTwo(null).
        if(showingPhaseOne)
        {
            HidePhaseOne();
            return;
        }

        showingPhaseTwo = true;
        StartCoroutine(TweenPhaseTwo(true));
    }

    IEnumerator TweenPhaseTwo(bool isForward)
    {
        for (int i = 0; i < phaseTwoTweens.Length; i++)
        {
            if (isForward)
            {
                phaseTwoTweens[i].PlayForward();
            }
            else
            {
                phaseTwoTweens[i].PlayReverse();
            }
        }

        yield return new WaitForSeconds(phaseTwoTweenLen);

        if (phaseTwoOnFinished != null && isForward)
        {
            phaseTwoOnFinished();
        }
        else if (!isForward)
        {
            ShowPhaseOne(null);
        }
    }

    public void HidePhaseTwo()
    {
        if (!showingPhaseTwo)
        {
            return;
        }

        showingPhaseTwo = false;
        StartCoroutine(TweenPhaseTwo(false));
    }
}
