/*
 * Extends the drag meter so that completion depends on intersectionCollider overlapping the
 * collider on objectToIntersect. Init sets the owner, message, target and eOnIntersect mode. While
 * bIsChecking is true, Update calls CheckOverlap each frame, which fires HandleIntersect only on
 * the frame overlap begins and resets the drag component while there is no overlap.
 * HandleIntersect starts a coroutine per mode, while DRAG_TIMED advances from OnDrag instead. Each
 * completing path ends in OnIntersectComplete, which clears bIsChecking and messages the owner.
 */
using UnityEngine;
using System.Collections;

public class DragItemOverCollider : DragItem
{
    /// <summary>
    /// STOP completes on the first overlapping frame, and SLOW_TO_STOP completes after damping
    /// movement for 0.5 s. TIMED needs the overlap held for dragTimerLength, and DROP_TIMED drops
    /// the item and completes once dragElapsedTime reaches the timer. DRAG_TIMED counts only drag
    /// events made while overlapping, and NONE does nothing on overlap.
    /// </summary>
    public enum eOnIntersect
    {
        NONE,
        STOP,
        SLOW_TO_STOP,
        TIMED,
        DROP_TIMED,
        DRAG_TIMED,
    }

    public eOnIntersect onIntersect;
    public Collider intersectionCollider;
    public GameObject objectToIntersect;

    /// <summary>
    /// Remembers the overlap seen by the previous CheckOverlap, so HandleIntersect runs on the
    /// transition into overlap rather than every frame.
    /// </summary>
    bool isIntersecting = false;

    float minDistCheck = 5f;


    /// <summary>
    /// Initializes the drag item with the game object that should receive a message on completion.
    /// </summary>
    public void Init(GameObject owner, string onIntersectMethodName, GameObject objectToCheck, eOnIntersect intersectType, float timer = 1.0f, UIDragObject dObject = null)
    {
        objectToMessage = owner;
        objectToIntersect = objectToCheck;
        onCompleteMessage = onIntersectMethodName;
        onIntersect = intersectType;
        dragTimerLength = timer;

        Debug.Log(" ----- DragItemOverCollider");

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
            if (isPlayingSound)
            {
                isPlayingSound = false;
                StopSound();
            }

            return;
        }

        // Only DRAG_TIMED starts the looping sound up front; the other modes play sound from their
        // coroutines.
        if (bIsChecking && onIntersect == eOnIntersect.DRAG_TIMED && playSoundWhenActive && !isPlayingSound)
        {
            isPlayingSound = true;
            PlaySound(true);
        }

        CheckOverlap();
    }

    public void CheckOverlap()
    {
        if (IsIntersectingTarget())
        {
            if (!isIntersecting)
            {
                isIntersecting = true;
                HandleIntersect();

            }
        }
        else
        {
            // While not overlapping, dragging is re-enabled at full speed, undoing any damping
            // from SlowToStop; TIMED also restarts its count, so the overlap must be held
            // unbroken.
            dragObject.enabled = true;
            dragObject.dragMovement = Vector3.one;
            isIntersecting = false;

            if (onIntersect == eOnIntersect.TIMED)
            {
                dragElapsedTime = 0;
            }
        }
    }

    void HandleIntersect()
    {
        switch (onIntersect)
        {
            case eOnIntersect.SLOW_TO_STOP:
                StartCoroutine(SlowToStop(0.5f));
                break;
            case eOnIntersect.STOP:
                StartCoroutine(SlowToStop(0f));
                break;
            case eOnIntersect.TIMED:
                StartCoroutine(TimeWhileOverlapped());
                break;
            case eOnIntersect.DROP_TIMED:
                StartCoroutine(DropThenWait());
                break;
            case eOnIntersect.DRAG_TIMED:
                break;
        }
    }

    void OnDrag(Vector2 moveDelta)
    {
        if (onIntersect == eOnIntersect.DRAG_TIMED && bIsChecking)
        {
            // Adds frame time per drag event, only while overlapping; the first event at or past
            // the timer completes.
            if(isIntersecting && dragElapsedTime < dragTimerLength)
            {
                if(!isPlayingSound)
                {
                    isPlayingSound = true;
                    PlaySound(true);
                }

                dragElapsedTime += Time.deltaTime;
            }
            else if(isIntersecting)
            {
                if(isPlayingSound)
                {
                    isPlayingSound = false;
                    StopSound();
                }

                dragObject.enabled = false;
                OnIntersectComplete();
            }
            else if (isPlayingSound)
            {
                isPlayingSound = false;
                StopSound();
            }
        }

        // isPlayingSound stays true here; Update clears it on its next frame with checking off.
        if(!bIsChecking && isPlayingSound)
        {
            StopSound();
        }
    }

    void OnDragEnd()
    {
        if (isPlayingSound && !playSoundWhenActive)
        {
            isPlayingSound = false;
            StopSound();
        }
    }

    public bool IsIntersectingTarget()
    {
        // Without a target object nothing counts as overlap; the two are compared by axis-aligned
        // world bounds, not exact collider shapes.
        if (objectToIntersect != null)
        {
            return intersectionCollider.bounds.Intersects(objectToIntersect.GetComponent<Collider>().bounds);
        }

        return false;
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

    IEnumerator SlowToStop(float slowDuration)
    {
        float t = 0f;
        float newValue = 0f;

        while (t < slowDuration)
        {
            // Leaving the overlap aborts the slowdown; CheckOverlap has already restored
            // dragMovement, and re-entering starts a fresh coroutine.
            if (!isIntersecting)
            {
                yield break;
            }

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
        OnIntersectComplete();
    }

    IEnumerator TimeWhileOverlapped()
    {
        // Restarts the count on each entry; the loop exits either when the overlap ends or when
        // the timer is reached, and the check below tells the two apart.
        dragElapsedTime = 0;

        Debug.Log("---------Timer increase");
        while (isIntersecting && dragElapsedTime < dragTimerLength)
        {
            dragElapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // Make sure we actually completed.
        if (isIntersecting && dragElapsedTime >= dragTimerLength)
        {
            dragObject.enabled = false;
            OnIntersectComplete();
        }
    }

    IEnumerator DropThenWait()
    {
        // The item stops where it was dropped, or is tweened onto the target when moveToPosition
        // is set.
        dragObject.enabled = false;

        PlaySound();

        if(moveToPosition)
        {
            MoveToTarget();
        }

        // Run the counter.
        while (dragElapsedTime < dragTimerLength)
        {
            dragElapsedTime += Time.deltaTime;
            // Sets checking back on every frame of the countdown, so clearing bIsChecking from
            // outside does not stop it.
            bIsChecking = true;
            yield return new WaitForEndOfFrame();
        }

        OnIntersectComplete();
    }

    void OnIntersectComplete()
    {
        bIsChecking = false;
        objectToMessage.SendMessage(onCompleteMessage);
    }

    /// <summary>
    /// This hides the base StopTimer rather than overriding it, so a call made through a DragItem
    /// reference runs the base version, which leaves isIntersecting as it was.
    /// </summary>
    public new void StopTimer()
    {
        isIntersecting = false;
        bIsChecking = false;
    }

    void MoveToTarget()
    {
        // The offset from the collider to the target; adding it moves the item so the collider
        // lands on the target, e.g. target at (5,0,0) and collider at (2,0,0) move the item 3
        // units along x over 0.5 s.
        Vector3 distance = objectToIntersect.transform.position - intersectionCollider.transform.position;
        iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + distance, "islocal", false, "time", .5f, "easetype", iTween.EaseType.easeInOutQuad));
    }
}
