/*
 * Makes a placed cake decoration draggable, scalable and rotatable by touch, on top of the NGUI
 * drag-drop item it extends. A drag start stops the idle wiggle, updates which decoration is drawn
 * on top, and hands control to TrackState. TrackState is a small state machine that switches
 * between one-finger dragging and two-finger pinching. While pinching, base movement is
 * suppressed: the finger spread drives ScaleOnDist and the finger angle drives RotateOnDir. A
 * static currTarget lets only one decoration track a gesture at a time; release clears it,
 * reparents the object and deletes it when it is dropped low enough.
 */
using UnityEngine;
using System.Collections;
using System;

public class DecorDragDrop : UIDragDropItem
{
    //masterdecordecoration reference
    [HideInInspector]
    public SideSelectionDialogDecoration decorationScript;

    /// <summary>
    /// Finger spread change, in touch pixels, at which ScaleOnDist reaches its full change of
    /// maxScale; larger changes are clamped to it.
    /// </summary>
    const float maxDist = 200.0f;
    const float maxScale = 1.5f;
    /// <summary>
    /// Shared by every instance; when set, it is told of each drag start and each drag move, and of
    /// each release that does not end a pinch.
    /// </summary>
    public static InputListener listener = null;
    public MonoBehaviour thing; //drag drop handler

    public bool wigglesAtStart = true; 
    public bool stopOnDragStart = true;      // hacky flag so we only stop rotation on first drag start

    /// <summary>
    /// Gesture state: None until TrackState first runs for a drag, Drag for one finger, and Pinch
    /// while a second touch is down.
    /// </summary>
    private enum TState
    {
        None,
        Drag,
        Pinch
    };

    private TState cstate;
    private Vector2 startDir = new Vector3();
    private float startDist;
    private float startScale;

    public float startAngle;
    private float initialPointingAngle;
    private float lastRot;
    /// <summary>
    /// Instance that currently owns gesture tracking; TrackState on any other instance returns at
    /// once until release sets this back to null.
    /// </summary>
    private static DecorDragDrop currTarget;

    public bool wigglesAtDrop;
    private bool firstTimeTouched;

    public bool TutorialActive { get; set; }
    private GameObject scrollableSelector;

    public int myDepth;

    public Vector3 pinchOffset; 
    public Vector3 rotateOffset;

    //angle of rotation before rotation starts
    public float initialZRotation;
	
	public bool currentlyRotating;
	
	/// <summary>
	/// Counts started instances across the scene; only the first one to start sets the tutorial
	/// offsets and the drop-wiggle flags.
	/// </summary>
	static int numClones;

    protected override void Start()
    {
        if (numClones == 0)
        {
            pinchOffset.y = 130.0f;
            rotateOffset.y = -120.0f;
			
			// make the cakes wiggle at the drop place too
			if (wigglesAtStart == false)
			{
				wigglesAtDrop = true;
				stopOnDragStart = true;
			}
        }
		numClones++;
        // Shrinks the object to 65% unless the product type contains "cup", then sets myDepth from
        // the decoration count.
        adjustObject();

        if (wigglesAtStart)
        {
            tweenDance();
        }

        if (GameObject.Find("ScrollableSelector_master"))
            decorationScript = GameObject.Find("ScrollableSelector_master").GetComponent<SideSelectionDialogDecoration>();

        // Textures whose name contains "Belt" are sized to their native pixel size, and the box
        // collider follows the widget's size.
        if(GetComponent<UITexture>().mainTexture.name.Contains("Belt"))
        {
            GetComponent<UITexture>().autoResizeBoxCollider = true;
            GetComponent<UITexture>().width = GetComponent<UITexture>().mainTexture.width;
            GetComponent<UITexture>().height = GetComponent<UITexture>().mainTexture.height;

        }

        base.Start();
    }

    public void tweenDance()
    {
        StartCoroutine(delayTutorialShow());

        // Rocks the object toward 20 degrees about local z and back, looping pingpong with elastic
        // easing; this is the idle wiggle.
        iTween.RotateTo(gameObject, iTween.Hash("name", "danceInPlace", "z", 20f, "time", 1f, "islocal", true,
                                                  "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutElastic));
    }

    IEnumerator delayTutorialShow()
    {
        // After 1.2 seconds, places the tutorial's scale and rotate markers at this object's
        // position plus pinchOffset and rotateOffset, then posts the event that shows them.
        yield return new WaitForSeconds(1.2f);
        TutorialManager tutManager = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();
        tutManager.scaleObject.transform.localPosition = pinchOffset + gameObject.transform.localPosition;
        tutManager.rotateObject.transform.localPosition = rotateOffset + gameObject.transform.localPosition;
        NotificationCenter.Instance.PostEvent(NotificationNames.ShowScaleRotate, this);
        TutorialActive = true;
    }

    public void OnStart()
    {
        cstate = TState.None;
        currTarget = null;
    }

    void RefreshSelectionObjects()
    {
        // The selected decoration is drawn at depth 46 and the previous selection drops to 45.
        // Example: press A, then B. On A, lastSelected is null so it becomes A, and current
        // becomes A. On B, A drops to 45, last becomes A and current becomes B.
        gameObject.GetComponent<UITexture>().depth = 46;
       
        if(Singleton<GameSessionManager>.Instance.lastSelectedDecoration != null)
            Singleton<GameSessionManager>.Instance.lastSelectedDecoration.GetComponent<UITexture>().depth = 45;
        else
            Singleton<GameSessionManager>.Instance.lastSelectedDecoration = gameObject;

        if (Singleton<GameSessionManager>.Instance.currentSelectedDecoration != null)
            Singleton<GameSessionManager>.Instance.lastSelectedDecoration = Singleton<GameSessionManager>.Instance.currentSelectedDecoration;
        

        Singleton<GameSessionManager>.Instance.currentSelectedDecoration = gameObject;
    }

    public override void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            mPressTime = RealTime.time;
        }
        RefreshSelectionObjects();
    }

    public override void OnDragDropStart()
    {
        GameObject.Find("TutorialManager").SendMessage("HideScaleRotate");
        
        if(TutorialActive)
            TutorialActive = false;

        // Only the first drag stops the wiggle, tweening local z back to 0 over half a second; the
        // flag is then cleared.
        if (stopOnDragStart)
        {
            stopOnDragStart = false;
            
            iTween.RotateTo(gameObject, iTween.Hash("name", "backToZero", "z", 0f, "time", .5f, "islocal", true,
                                                       "looptype", iTween.LoopType.none));

        }

        if (!firstTimeTouched)
        {
            touchedToggle();
        }
      
       
        if (listener != null) listener.OnDragStart(gameObject);
             
        RefreshSelectionObjects();

        base.OnDragDropStart();

        // Resetting to None makes TrackState choose Drag or Pinch afresh from the current touches
        // for this drag.
        cstate = TState.None;

        TrackState();
    }

    void touchedToggle()
    {
        firstTimeTouched = !firstTimeTouched;
    }

    protected override void OnDragDropMove(Vector3 delta)
    {
        if (listener != null) listener.OnDragUpdate(gameObject);

        // While pinching, the base drag movement is skipped, so two fingers scale and rotate the
        // object in place.
        if (cstate != TState.Pinch)
        {
            base.OnDragDropMove(delta);
        }

        TrackState();
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        if (listener != null && cstate != TState.Pinch)
        {
            listener.OnDragComplete(gameObject);
        }

        if (!cloneOnDrag)
        {
            base.OnDragDropRelease(surface);
        }

        cloneOnDrag = false;
        // int.MinValue marks that no touch is tracked, so the next press starts a new drag.
        mTouchID = int.MinValue;

        cstate = TState.None;
        currTarget = null;
        // Moves the object under the frosting setup's DecorPanel, at the depth found by findDepth.
        gameObject.transform.parent = Singleton<GameSessionManager>.Instance.FrostingSetup.transform.FindChild("DecorPanel");
        gameObject.GetComponent<UITexture>().depth = depthToChangeTo();

        // if the cake was dragged to the Y position < -160.0f, then delete it;
		if ( transform.localPosition.y < -160.0f )
			decorationScript.removeDecor(gameObject);
    }

    void TrackState()
    {
        //This is here to lock in the current state preventing inputs from changing the state during pinching
        if (currTarget != null && currTarget != this) return;

        switch (cstate)
        {
            case TState.None:
                // A second touch already down at drag start goes straight to Pinch. The baseline
                // distance between the two touches and the current scale are recorded.
                if (IsTouchDown(1))
                {
                    cstate = TState.Pinch;
                    // get the bottom touch
                    startDir = (Input.GetTouch(1).position - Input.GetTouch(0).position);
                    startDist = startDir.magnitude;
                    startScale = this.transform.localScale.x;
                }
                else
                {
                    cstate = TState.Drag;
                    currentlyRotating = false;
                }

                currTarget = this;
                break;
            case TState.Drag:
                // A second finger that arrives mid-drag switches to Pinch with a fresh baseline.
                if (IsTouchDown(1))
                {
                    cstate = TState.Pinch;
                    // get the bottom touch
                    startDir = (Input.GetTouch(1).position - Input.GetTouch(0).position);
                    startDist = startDir.magnitude;
                    startScale = this.transform.localScale.x;
                    currTarget = this;
                }
				else
				{
					currentlyRotating = false;
				}
                break;
            case TState.Pinch:
                if (IsTouchDown(1))
                {
                    // dif is the change in finger spread since the pinch began; it is positive
                    // when the fingers spread apart.
                    float dif = (Input.GetTouch(1).position - Input.GetTouch(0).position).magnitude;
                    dif -= startDist;
                    ScaleOnDist(dif);
                    Vector2 delta = Input.GetTouch(1).position - Input.GetTouch(0).position;
					
					// On the first pinch frame, records the fingers' angle and the object's z
					// angle as the baseline; later frames rotate by the change from it.
					if ( currentlyRotating == false )
					{
						currentlyRotating = true;
						initialPointingAngle = Mathf.Rad2Deg * Mathf.Atan2(delta.y, delta.x);
						startAngle = this.transform.localRotation.eulerAngles.z;
                        Debug.Log(Mathf.Rad2Deg * Mathf.Atan2(delta.y, delta.x) + " and " + initialPointingAngle + " and " + startAngle);
					}
				
                    RotateOnDir(delta, initialPointingAngle);
                }
				else
				{
					// Lifting the second finger returns to Drag and clears currentlyRotating, so a
					// new pinch takes a new angle baseline.
					currentlyRotating = false;
					cstate = TState.Drag;
				}
                break;
        }
    }

    void ScaleOnDist(float d)
    {
        d = Mathf.Clamp(d, -maxDist, maxDist);
        // Example: startScale 0.65 with fingers spread 100 pixels gives 0.65 + 100/200*1.5 = 1.4.
        // Pinching in 300 pixels clamps d to -200, which gives -0.85, and the next clamp raises
        // that to 0.5.
        float offset = d / maxDist * maxScale;
        float curScale = startScale + offset;
        curScale = Mathf.Clamp(curScale, 0.5f, 3.0f);
        Vector3 vecScale = transform.localScale;

        vecScale.x = vecScale.y = vecScale.z = curScale;
        this.transform.localScale = vecScale;
    }

    //Handles the calculation of angles between vectors
    float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
    {
        // angle in [0,180]
        float angle = Vector3.Angle(a, b);
        // The sign is that of the cross product of a and b along n, so swapping a and b flips the
        // sign.
        float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));

        // angle in [-179,180]
        float signed_angle = angle * sign;
        return signed_angle;
    }

    // ignore rotation from the touch, just use the relative rotation between the vector between the 2
    // and its previous position at the start of the touch
    void RotateOnDir(Vector2 dir, float initialPointerAngle)
    {
        // Example: fingers at 30 degrees when the pinch began, object at 10 degrees, fingers now
        // at 75 degrees gives 75 - 30 + 10 = 55.
        float newAngle = Mathf.Rad2Deg * Mathf.Atan2(dir.y, dir.x) - initialPointerAngle + startAngle;
        RotateTo(newAngle);
    }

    void Update()
    {
        if (firstTimeTouched)
        {
        }
    }

    //This is the actual rotation function which rotates it regardless of 1 or 2 fingers.
    void RotateTo(float angle)
    {
        // Only z of the Euler angles is replaced; x and y keep their current values.
        Quaternion newRot = this.transform.localRotation;
        Vector3 eul = newRot.eulerAngles;
        eul.z = angle;
        newRot.eulerAngles = eul;

        this.transform.localRotation = newRot;             
        lastRot = angle;
    }

    //Checks to see if the index number of touch is pressed to distinguish between 1 or 2 finger touches.
    bool IsTouchDown(int index)
    {
        // Index 1 is the second finger, so IsTouchDown(1) means a two-finger gesture is in
        // progress.
        if (index >= Input.touchCount) return false;

        return Input.GetTouch(index).phase != TouchPhase.Ended
            && Input.GetTouch(index).phase != TouchPhase.Canceled;
    }

    private void adjustObject()
    {
       
        if(!Singleton<GameSessionManager>.Instance.currentProduct.Type.Contains("cup"))
        {
            transform.localScale = transform.localScale * 0.65f;
        }

        findDepth();
    }

    public void findDepth()
    {
        if (GameObject.Find("ScrollableSelector_master"))
        {
            scrollableSelector = GameObject.Find("ScrollableSelector_master");
        }
        if(scrollableSelector != null)
        {
            // Depth is the decoration count plus 100; when no selector is found, myDepth keeps its
            // previous value.
            myDepth = scrollableSelector.GetComponent<SideSelectionDialogDecoration>().decorations.Count + 100;
        }
    }

    public int depthToChangeTo()
    {
        return myDepth;
    }
}
