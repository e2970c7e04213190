/*
 * Fills a timed meter while a UI drag object is dragged or held, then sends a named message to an
 * owner object. Init must run first to set the owner, message name, timer length and drag
 * component, and nothing fills until bIsChecking is set true. Each drag event, or each frame while
 * pressed when idleDragFillsMeter is set, goes through IncreaseCounter, which adds frame time to
 * dragElapsedTime. Once that reaches dragTimerLength, the drag object is disabled and
 * OnDragComplete clears bIsChecking and sends the message. A looping sound keyed by intersectSound
 * follows the isPlayingSound flag.
 */
using UnityEngine;
using System.Collections;

public class DragItem : MonoBehaviour 
{
    public string intersectSound = string.Empty;
    public GameObject objectToMessage;
    public string onCompleteMessage;

    /// <summary>
    /// Gates all meter filling; while false, Update stops any playing sound and returns early.
    /// </summary>
    public bool bIsChecking = false;
    public bool moveToPosition = false;
    public bool playSoundWhenActive = false;

    public float dragTimerLength;
    public float dragElapsedTime;

    protected UIDragObject dragObject;
    
    public bool isPlayingSound = false;

    public bool idleDragFillsMeter = false;
    bool pressing = false;

    /// <summary>
    /// Initializes the drag item with the game object that should receive a message on completion.
    /// </summary>
    public void Init(GameObject owner, string onCompleteMessage, float timer = 1.0f, UIDragObject dObject = null)
    {
        objectToMessage = owner;
        this.onCompleteMessage = onCompleteMessage;
        dragTimerLength = timer;

        // Falls back to the UIDragObject on this same object when none is passed; IncreaseCounter
        // and SlowToStop both use dragObject.
        if (dObject != null)
        {
            dragObject = dObject;
        }
        else
        {
            dragObject = GetComponent<UIDragObject>();
        }
    }

    void Update()
    {
        if (!bIsChecking)
        {
            if(isPlayingSound)
            {
                isPlayingSound = false;
                StopSound();
            }

            return;
        }

        // Starts the loop as soon as checking begins, not on the first drag.
        if(bIsChecking && playSoundWhenActive && !isPlayingSound)
        {
            isPlayingSound = true;
            PlaySound(true);
        }

        if(pressing)
        {
            IncreaseCounter();
        }
    }

    void OnPress(bool status)
    {
        // In idle mode, pressing mirrors the press state, so Update fills the meter each frame the
        // finger is down, even without movement.
        if(idleDragFillsMeter)
        {
            pressing = status;
        }

        PetVetGameManager.Instance.toolIsSelected = status;
    }

    void OnDrag(Vector2 moveDelta)
    {
        // Idle mode fills only from Update, so drag events are ignored here to avoid counting a
        // frame twice.
        if(idleDragFillsMeter)
        {
            return;
        }

        if(bIsChecking)
        {
            IncreaseCounter();
        }
        else if(isPlayingSound)
        {
            StopSound();
        }
    }

    void IncreaseCounter()
    {
        
        // Frame time is added per call, so with a 1 s timer and one call per frame the meter fills
        // in about 1 s; completion fires on the first call after the total reaches the timer.
        if (dragElapsedTime < dragTimerLength)
        {
            if(!isPlayingSound)
            {
                isPlayingSound = true;
                PlaySound(true);
            }

            dragElapsedTime += Time.deltaTime;
        }
        else
        {
            if(isPlayingSound)
            {
                isPlayingSound = false;
                StopSound();
            }

            // After this, bIsChecking is false, so Update returns early and OnDrag only stops
            // sound.
            dragObject.enabled = false;
            OnDragComplete();
        }
    }

    void OnDragEnd()
    {
        // With playSoundWhenActive set, the loop keeps playing between drags and stops only when
        // checking ends.
        if (isPlayingSound && !playSoundWhenActive)
        {
            isPlayingSound = false;
            StopSound();
        }
    }

    void PlaySound(bool loop = false)
    {
        if (!string.IsNullOrEmpty(intersectSound))
        {
            Singleton<SoundManager>.Instance.PlayFX(intersectSound, loop);
        }
    }

    void StopSound()
    {
        if (!string.IsNullOrEmpty(intersectSound))
        {
            Singleton<SoundManager>.Instance.StopFX(intersectSound);
        }
    }

    /// <summary>
    /// Scales dragMovement x and y linearly from 1 toward 0 over slowDuration seconds, e.g. 0.5
    /// halfway through a 0.5 s run; with a duration of 0 the loop is skipped and it completes at
    /// once.
    /// </summary>
    IEnumerator SlowToStop(float slowDuration)
    {
        float t = 0f;
        float newValue = 0f;

        while (t < slowDuration)
        {
            newValue = Mathf.Lerp(1, 0, t / slowDuration);

            Vector3 dragMove = dragObject.dragMovement;
            dragMove.x = newValue;
            dragMove.y = newValue;

            dragObject.dragMovement = dragMove;

            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        PlaySound();

        dragObject.enabled = false;

        OnDragComplete();
    }

    void OnDragComplete()
    {
        bIsChecking = false;
        objectToMessage.SendMessage(onCompleteMessage);
    }

    public virtual void StopTimer()
    {
        bIsChecking = false;
    }
}
