/*
 * Lets a placed decoration be dragged with one finger and scaled and rotated with two. TrackState
 * runs on drag start and on every drag move. In None it picks Drag or Pinch, Drag switches to
 * Pinch when a second touch appears, and Pinch scales and rotates against values captured when the
 * pinch began. The static currTarget lets only one prop own a gesture at a time. The static
 * listener, when set, is told of drag start, update and completion, and on release the prop is
 * reparented to DecorPanel and undone if dropped low.
 */
using UnityEngine;
using System.Collections;

public class PropPlacement : UIDragDropItem
{
	/// <summary>
	/// Shared by every prop. When it is null, nothing is notified of drags.
	/// </summary>
	public static InputListener listener = null;
	
	public PetProp petProp;

	[HideInInspector] public PropSelectionDisplay propSelection;

	/// <summary>
	/// The change in finger spread, in pixels, that maps to the full maxScale step.
	/// </summary>
	private const float maxDist = 200f;
	private const float maxScale = 1.5f;

	enum TState {None, Drag, Pinch};

	private TState cstate;
	private float startDist;
	private float startScale;
	public Vector3 pinchOffset;
	
	public void tweenDance()
	{
		StartCoroutine(delayTutorialShow());
		// The named ping-pong loop wobbles the prop to 20 degrees and back each second until its
		// first drag.
		iTween.RotateTo(gameObject, iTween.Hash("name", "danceInPlace", "z", 20.0f, "time", 1f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutElastic));
	}

	IEnumerator delayTutorialShow(){
		yield return new WaitForSeconds (0.5f);
		PetVetTutorialManager tutorialManager = PetVetGameManager.Instance.tutorialManager;
		if (tutorialManager != null) {
			// The indicators go at the prop's local position plus pinchOffset and rotateOffset,
			// measured half a second after the wobble starts.
			tutorialManager.scaleIndicator.transform.localPosition = pinchOffset + gameObject.transform.localPosition;
			tutorialManager.rotateIndicator.transform.localPosition = rotateOffset + gameObject.transform.localPosition;
		}
		tutorialManager.ShowHint(PetVetTutorialManager.eStep.DECORATION, true);
	}
	
	public float startAngle;
    public Vector3 rotateOffset;

	protected override void Start(){
		adjustObject ();
		if(wigglesAtStart)
		{
			tweenDance();
		}
		base.Start();
	}

	void OnStart () {
		cstate = TState.None;
		currTarget = null;
	}

	void RefreshSelectionObjects () {
	}

	public override void OnPress (bool isPressed)
	{
		// This only records the press time used by the press-and-hold check; the base press
		// handling does not run.
		if (isPressed) mPressTime = RealTime.time;
		RefreshSelectionObjects();
	}

	private Vector2 startDir = new Vector3();

	public bool wigglesAtStart = true;

	public bool stopOnDragStart = true;

	/// <summary>
	/// Start the drag event and remember the drag plane.
	/// </summary>
	public override void OnDragDropStart(){
		PetVetGameManager.Instance.tutorialManager.ShowHint(PetVetTutorialManager.eStep.DECORATION, false);
		if(stopOnDragStart)
		{
			stopOnDragStart = false;
			// Only the first drag settles the prop back to zero rotation. The flag is then
			// cleared, so later drags keep the user's rotation.
			iTween.RotateTo(gameObject, iTween.Hash("name","backToZero", "z", 0f, "time", 0.5f, "islocal", true, "looptype", iTween.LoopType.none));
		}
		if(!firstTimeTouched)
		{
			touchedToggle();	
		}
		if(listener != null)
			listener.OnDragStart(gameObject);
		RefreshSelectionObjects();
		base.OnDragDropStart();
		// Resetting to None lets TrackState choose again between drag and pinch from the touches
		// present now.
		cstate = TState.None;
		TrackState();
	}

	private void touchedToggle()
	{
		// This is only called while the field is false, so it flips to true once on the first drag
		// start.
		firstTimeTouched = !firstTimeTouched;
	}
	
	/// <summary>
	/// Drag the object along the plane.
	/// </summary>
	protected override void OnDragDropMove(Vector3 delta){
		if(listener != null)
			listener.OnDragUpdate(gameObject);
		
		if (cstate !=TState.Pinch) {
			// While another prop owns the gesture, this one does not move.
			if (currTarget==null || currTarget==this) {
				base.OnDragDropMove(delta);
			}
		}

		TrackState();
	}

	/// <summary>
	/// Drop the object
	/// </summary>
	protected override void OnDragDropRelease(GameObject surface)
	{
		if (listener != null && cstate != TState.Pinch)
			listener.OnDragComplete(gameObject);

		// A copy still flagged from the picker skips the base release. The flag is then cleared so
		// later releases on it run normally.
		if (!cloneOnDrag) {
			base.OnDragDropRelease(surface);
		}

		cloneOnDrag = false;
		// Clearing the touch id and the gesture owner lets any prop take the next gesture.
		mTouchID = int.MinValue;
		cstate = TState.None;
		currTarget = null;

		gameObject.transform.parent = GameObject.Find("DecorPanel").transform;

		if(transform.localPosition.y <= -230)
	    {
			propSelection.Undo();
	    }
	}

	void TrackState() {
		// When another prop owns the gesture, this one leaves its state alone.
		if (currTarget != null && currTarget != this) return;
		switch (cstate) {
		case TState.None:
			if(IsTouchDown(1)) {
				cstate = TState.Pinch;
				// The pinch baseline is the vector from the first touch to the second, its length,
				// and the current x scale.
				startDir = Input.GetTouch(1).position - Input.GetTouch(0).position;
				startDist = startDir.magnitude;
				startScale = transform.localScale.x;
			} else {
				cstate = TState.Drag;
				currentlyRotating = false;
			}
			currTarget = this;
			break;
		case TState.Drag:
			if(IsTouchDown(1)) {
				cstate = TState.Pinch;
				startDir = Input.GetTouch(1).position - Input.GetTouch(0).position;
				startDist = startDir.magnitude;
				startScale = transform.localScale.x;
				currTarget = this;
			} else {
				currentlyRotating = false;
			}
			break;
		case TState.Pinch:
			if(IsTouchDown(1)) {	
				var d = (Input.GetTouch(1).position - Input.GetTouch(0).position).magnitude;
				d -= startDist;

				ScaleOnDist(d);

				var dir = Input.GetTouch(1).position - Input.GetTouch(0).position;
				if(!currentlyRotating)
				{
					currentlyRotating = true;
					// Captured once per pinch: the finger angle in degrees (360 over 2π converts
					// from radians) and the prop's z rotation, so turning is measured from where
					// the pinch began.
					initialPointingAngle = 360 / (2 * Mathf.PI) *(Mathf.Atan2(dir.y, dir.x));
					startAngle = transform.localRotation.eulerAngles.z;
					Debug.Log((360 / (2 * Mathf.PI) *(Mathf.Atan2(dir.y, dir.x))) 
					          + " and " + initialPointingAngle 
					          + " and " + startAngle);
				}
				RotateOnDir(dir, initialPointingAngle);
			} else {
				currentlyRotating = false;
			}
			break;
		}
	}
	
	public float initialZRotation;
	
	public bool currentlyRotating;
	
	void ScaleOnDist(float d) {
		// The spread change is clamped to ±200 and mapped linearly onto ±1.5 of scale from the
		// pinch-start scale, then limited to 0.5 to 3. From a start of 1, fingers 100 farther
		// apart give 1.75, 300 farther apart clamp to 2.5, and 200 closer give 0.5.
		var clampedDelta = Mathf.Clamp(d, -maxDist, maxDist);
		var newScale = startScale + clampedDelta / maxDist * maxScale;
		newScale = Mathf.Clamp(newScale, 0.5f, 3f);

		var s = transform.localScale;
		s.x = s.y = s.z = newScale;

		transform.localScale = s;
	}
	
	private static PropPlacement currTarget;
	
	float lastRot;
	
	float initialPointingAngle;
	
	float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n) {
		var angle = Vector3.Angle(a, b); // angle in [0,180]
		var sign = Mathf.Sign(Vector3.Dot(n,Vector3.Cross(a,b)));
		var signed_angle = angle * sign;
		return signed_angle;
	}

	void RotateOnDir(Vector2 dir, float initialPointerAngle) {
		// For example, fingers turning from 0 to 45 degrees on a prop that started at 30 set it to
		// 75.
		float angle = 360 / (2 * Mathf.PI) *(Mathf.Atan2(dir.y, dir.x)) - initialPointerAngle + startAngle;
		RotateTo(angle);
	}
	
	bool firstTimeTouched;
	
	
	void RotateTo(float angle) {
		var r = transform.localRotation;
		var e = r.eulerAngles;
		e.z = angle;
		r.eulerAngles = e;
		transform.localRotation = r;
		lastRot = angle;
	}

	bool IsTouchDown(int index) {
		// An index past the current touch count counts as not down, and so do ended or canceled
		// touches.
		if (index >= Input.touchCount) return false;
		return Input.GetTouch(index).phase != TouchPhase.Ended && Input.GetTouch(index).phase != TouchPhase.Canceled;
	}
	public GameObject scrollableSelector;
	public int myDepth;

	private void adjustObject()
	{
		findDepth();
	}

	public void findDepth()
	{
	}

	public int depthToChangeTo()
	{
		return myDepth;
	}
}
