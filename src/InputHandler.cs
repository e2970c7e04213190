/*
 * Makes a UI object draggable in response to the OnPress, OnDrag and OnClick messages sent by the
 * UI camera. With a positive radius it acts as a mixing tool: the object is held within a circle
 * around rotCenter, and each left or right swing adds to a count, tints the fade objects and plays
 * a sound. When the count reaches targetCycleCount, it reports to MixingBowl when NewGameplay is
 * set, and to InputListener otherwise. A drag starts in OnDrag, or in OnPress with autoMix, and
 * Update moves the object each frame until OnPress(false) or EndDrag ends it. A one-second
 * coroutine loop reports idle ticks to the listener.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InputHandler : MonoBehaviour {
    public bool NewGameplay;
    public GameObject MixingBowl;
    /// <summary>
    /// Set the first time the required swings are reached under NewGameplay; it enables over-mix
    /// detection and the DoneMixing broadcast on release.
    /// </summary>
    private bool mixingComplete;
	public bool autoMix;
	/// <summary>
	/// Seconds gathered while autoMix is on; once past autoMixSpeed, Update counts a swing without
	/// any pointer movement.
	/// </summary>
	private float currenDt;

	public enum MixerType
	{
		NONE,
		DRY,
		WET,
		SPECIAL
	}

	public bool bDragging = false;

	/// <summary>
	/// While true, Update calls OnDrag every frame; OnDrag then starts a drag only when none is
	/// running and input is active.
	/// </summary>
	public bool forcedTouchOn = false;

	/// <summary>
	/// Inverse of Draggable. A static object ignores OnDrag and never reaches the release branch of
	/// OnPress.
	/// </summary>
	private bool bStatic = false;

	public bool doNotAddRigidbody = false;

	/// <summary>
	/// Widget depth from before the drag, restored on release so the raised depth does not persist.
	/// </summary>
	private int prevDepth = 0;

	/// <summary>
	/// Offset from the pointer to the object at drag start, added each frame so the object does not
	/// jump to the pointer.
	/// </summary>
	private Vector3 offset;

	private UIWidget widget;

	private Vector3 startPos;
	/// <summary>
	/// Local position at press time; a mixing tool is tweened back to it on release, while startPos
	/// holds the world position.
	/// </summary>
	private Vector3 startPosV2;

	private Vector3 startRot;

	private Vector3 rotCenter;

	private InputListener InputListener;

	/// <summary>
	/// Direction of the last counted swing: 1 for right, -1 for left, 0 after a reset. A swing
	/// counts only when the direction changes, so holding to one side counts once.
	/// </summary>
	private int rotDirection = 0;
	/// <summary>
	/// Swings counted toward the current cycle; once it reaches targetCycleCount it restarts at 1.
	/// </summary>
	private int chain = 0;

	/// <summary>
	/// Number of completed cycles; while it is 0, starting a drag recaptures rotCenter.
	/// </summary>
	private int cycleCount = 0;
	public int targetCycleCount = 0;
	
	private bool currentlyPlayingSFX = false;

	public MixerType mixerType = MixerType.NONE;
	
	public string[] sfxList = null;

	/// <summary>
	/// Amount added to the widget depth while dragging, so the dragged object draws above its
	/// neighbours.
	/// </summary>
	public int MaxDepthIncrease = 25;

	/// <summary>
	/// A value of 0 or below means free dragging with listener callbacks; a positive value turns on
	/// the mixing behaviour with this circle size.
	/// </summary>
	public float radius = -1.0f;

	public float autoMixSpeed = 1.0f;

	public bool bInputActive = true;

    public bool bCanStackSounds = true;

	public GameObject objectToFadeIn = null;
	public GameObject objectToFadeOut = null;
	public GameObject objectToFadeOutInstruction = null;

	UI2DSprite sprite;
	Sprite originalSprite;
	
	/// <summary>
	/// Filled and emptied by the trigger callbacks below; an object that enters twice gets two
	/// entries.
	/// </summary>
	public List<GameObject> collidingObjects = new List<GameObject>();
	
	public SetupReferenceObjects setupParent;

	public bool Draggable
	{
		get
		{
			return !bStatic;
		}
		set
		{
			bStatic = !value;
		}
	}

	public Vector3 StartPos
	{
		get
		{
			return startPos;
		}
		set
		{
			startPos = value;
		}
	}

	public InputListener Listener
	{
		get
		{
			return InputListener;
		}
		set
		{
			InputListener = value;
		}
	}

    void Awake()
    {
	    // The clip list always comes from mixerType, replacing any value set in the inspector;
	    // NONE falls back to the dry spoon sounds.
	    switch (mixerType)
	    {
		    case MixerType.DRY:
			    sfxList = SFXNames.DryMixingSpoonFx;
                break;
		    case MixerType.WET:
			    sfxList = SFXNames.WetMixingFX;
			    break;
            case MixerType.SPECIAL:
				sfxList = SFXNames.ElectricMixerFx;
				break;
            default :
                sfxList = SFXNames.DryMixingSpoonFx;
				break;
	    }
	    startPos = GetPosition();
	    widget = gameObject.GetComponent<UIWidget>();

	    sprite = GetComponent<UI2DSprite>();
		if(sprite != null)
			originalSprite = sprite.sprite2D;
	}

	/// <summary>
	/// Unity runs Awake before OnEnable, so sprite and originalSprite are already captured here.
	/// Re-enabling stops the press animation and shows the original frame.
	/// </summary>
	void OnEnable()
	{
		UI2DSpriteAnimation animation = GetComponent<UI2DSpriteAnimation>();
		if(animation != null)
			animation.enabled = false;

		if(sprite != null)
			sprite.sprite2D = originalSprite;
    }

    /// <summary>
    /// Puts the mixing state back to its values before any swing. objectToFadeOutInstruction must
    /// be assigned here, since this path does not check it for null.
    /// </summary>
    public void ResetMixing()
    {
        bDragging = false;
		bInputActive = true;
        rotDirection = 0;
        chain = 0;
        cycleCount = 0;
        mixingComplete = false;
        currentlyPlayingSFX = false;
        objectToFadeOutInstruction.SetActive(true);
        objectToFadeOutInstruction.GetComponent<RotateObject>().speedOfRotation = 5;
        objectToFadeOutInstruction.GetComponent<UIBasicSprite>().alpha = 1;
        StartCoroutine("CheckOnNothing");
    }

	private void Start()
	{
		bDragging = false;
		bInputActive = true;
		rotDirection = 0;
		chain = 0;
		cycleCount = 0;

		// Unity sends trigger messages only when one object of the pair has a Rigidbody. Gravity
		// is turned off so the added body does not fall.
		if(gameObject.GetComponent<Rigidbody>() == null && !doNotAddRigidbody)
		{
			gameObject.AddComponent<Rigidbody>();
			gameObject.GetComponent<Rigidbody>().useGravity = false;
		}

		if(objectToFadeOutInstruction != null)
		{
			if (!objectToFadeOutInstruction.activeSelf)
			{
				objectToFadeOutInstruction.SetActive(true);
				objectToFadeOutInstruction.GetComponent<RotateObject>().speedOfRotation = 5;
				objectToFadeOutInstruction.GetComponent<UIBasicSprite>().alpha = 1;

			}
		}
		StartCoroutine("CheckOnNothing");
	}

	/// <summary>
	/// OnDoNothing restarts this coroutine, so together they form a repeating one-second idle tick.
	/// Coroutines keep running on a disabled behaviour, so the enabled check is what ends the loop.
	/// </summary>
	IEnumerator CheckOnNothing()
	{
		yield return new WaitForSeconds(1f);
		
        if (enabled)
        {
			OnDoNothing();
        }
	}

	void OnTriggerEnter(Collider collider) {
		collidingObjects.Add(collider.gameObject);
    }

    void OnTriggerExit(Collider collider) {
        foreach (GameObject go in collidingObjects)
        {
            if (collider.gameObject == go) {
                // The return right after Remove is needed: changing a List while a foreach is
                // still walking it would throw on the next step. Only the first matching entry is
                // removed.
                collidingObjects.Remove(collider.gameObject);
                return;
            }
        }
    }
    
	public virtual void Update()
	{
		if(forcedTouchOn)
		{
			OnDrag(Vector2.zero);
		}
		// Dragging pauses while two or more touches are down.
		if(bDragging && Input.touchCount <= 1)
		{
			Vector3 mousePos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
			mousePos.x += offset.x;
			mousePos.y += offset.y;


            // this bit rotates pot
			if(radius > 0.0f)
			{
				// Example: with rotCenter at (0,0) and the pointer at (3,4), distance is 5 and dir
				// is (0.6,0.8). With radius 2 the object is later placed at (1.2,1.6).
				Vector3 dir = mousePos - rotCenter;
				float distance = dir.magnitude;
				dir.Normalize();
				distance = Mathf.Clamp(distance, 0.0f, radius);

				if(autoMix)
				{
					currenDt+=Time.deltaTime;
				}


				// The thresholds of plus and minus 0.3 act as a dead zone: while dir.x stays
				// between them, no swing is counted and rotDirection keeps its value.
				if(dir.x > 0.3f && rotDirection != 1 || (autoMix && currenDt > autoMixSpeed && rotDirection != 1))
				{
					currenDt = 0.0f;
					rotDirection = 1;
					chain++;
                    if (NewGameplay)
                    {
                        MixingBowl.BroadcastMessage("OneMixCycle");
                    }
                    // The over-mix effect fires only after mixing has completed, when a right
                    // swing brings chain to 25 or more. It then ends the drag as if the pointer
                    // had been released.
                    if (mixingComplete && chain >= 25 )
					{

						if(setupParent != null)
						{
							if(setupParent.overMixedEffect != null)
							{
								setupParent.overMixedEffect.SetActive(true);
								SplatterEffect splatterEffect = setupParent.overMixedEffect.GetComponent<SplatterEffect>();
								if(splatterEffect != null)
								{
									splatterEffect.SetColor(Singleton<GameSessionManager>.Instance.currentProductItemChoices);	
								}
								ParticleSystem particleSystemMix = setupParent.overMixedEffect.GetComponent<ParticleSystem>();
								particleSystemMix.Stop();
								particleSystemMix.Play();
							}
							else
							{
								Debug.LogError("SetupReferenceObjects "+setupParent.gameObject.name+" does not have an overMixedEffect assigned!");
							}
						}
						else
						{
							Debug.LogError("InputHandler: Attempted to access the over mix effect but does not have a SetupReferenceObjects assigned!");
						}
						
						forcedTouchOn = false;
						OnPress(false);
						EndDrag();
						
					}
					
					if(objectToFadeIn != null)
					{
						objectToFadeIn.GetComponent<UIBasicSprite>().alpha = objectToFadeIn.GetComponent<UIBasicSprite>().alpha + 0.1f;
						objectToFadeIn.GetComponent<RotateObject>().speedOfRotation = objectToFadeIn.GetComponent<RotateObject>().speedOfRotation+ 0.2f;
					}
					if(objectToFadeOut != null)
					{
						if(objectToFadeOut.GetComponent<RotateObject>() != null)
						{
							// Fades out in step with progress. Example: with targetCycleCount 10
							// and chain 4, alpha is 1 - 4/10 = 0.6.
							objectToFadeOut.GetComponent<UIBasicSprite>().alpha = 1.0f - (float)chain/targetCycleCount;
							objectToFadeOut.GetComponent<RotateObject>().speedOfRotation = objectToFadeOut.GetComponent<RotateObject>().speedOfRotation+ 0.2f;
						}
					}
					
					if(objectToFadeOutInstruction != null)
					{
						if(objectToFadeOutInstruction.GetComponent<RotateObject>() != null)
						{
							// The instruction keeps fading until its alpha is 0.2 or below; after
							// that only its rotation is stopped.
							if(objectToFadeOutInstruction.GetComponent<UIBasicSprite>().alpha > 0.2f)
							{
								objectToFadeOutInstruction.GetComponent<UIBasicSprite>().alpha = 1.0f - (float)chain/targetCycleCount;
								objectToFadeOutInstruction.GetComponent<RotateObject>().speedOfRotation = objectToFadeOutInstruction.GetComponent<RotateObject>().speedOfRotation+ 0.2f;
							}
							else
							{
								objectToFadeOutInstruction.GetComponent<RotateObject>().speedOfRotation = 0;
							}
						}
					}
					
					if(sfxList != null && sfxList.Length > 0)
					{
						if(ShouldPlayClip())
						{
							int index = Random.Range(0, sfxList.Length);
							Singleton<SoundManager>.Instance.PlayFX(sfxList[index], false);
							if(!bCanStackSounds)
							{
								// When sounds may not stack, further clips are blocked for 75% of
								// this clip's length. For example, a 2-second clip blocks for 1.5
								// seconds.
								StartCoroutine( BlockSFX(Singleton<SoundManager>.Instance.GetClipLength(sfxList[index])) );
							}
						}
					}
				}
				else if(dir.x < -0.3f && rotDirection != -1 || (autoMix && currenDt > autoMixSpeed && rotDirection != -1))
				{
				// The left swing mirrors the right one, but it has no over-mix check and leaves
				// currenDt unchanged.
				rotDirection = -1;
					chain++;
                    if (NewGameplay)
                    {
                        MixingBowl.BroadcastMessage("OneMixCycle");
                    }

					if(objectToFadeIn != null)
					{
						objectToFadeIn.GetComponent<UIBasicSprite>().alpha = objectToFadeIn.GetComponent<UIBasicSprite>().alpha + 0.1f;
						objectToFadeIn.GetComponent<RotateObject>().speedOfRotation = objectToFadeIn.GetComponent<RotateObject>().speedOfRotation+ 0.2f;
					}
					if(objectToFadeOut != null)
					{
						if(objectToFadeOut.GetComponent<RotateObject>() != null)
						{
							objectToFadeOut.GetComponent<UIBasicSprite>().alpha = 1.0f - (float)chain/targetCycleCount;
							objectToFadeOut.GetComponent<RotateObject>().speedOfRotation = objectToFadeOut.GetComponent<RotateObject>().speedOfRotation+ 0.2f;
						}
					}

					if(objectToFadeOutInstruction != null)
					{
						if(objectToFadeOutInstruction.GetComponent<RotateObject>() != null)
						{
							if(objectToFadeOutInstruction.GetComponent<UIBasicSprite>().alpha > 0.2f)
							{
								objectToFadeOutInstruction.GetComponent<UIBasicSprite>().alpha = 1.0f - (float)chain/targetCycleCount;
								objectToFadeOutInstruction.GetComponent<RotateObject>().speedOfRotation = objectToFadeOutInstruction.GetComponent<RotateObject>().speedOfRotation+ 0.2f;
							}
							else
							{
								objectToFadeOutInstruction.GetComponent<RotateObject>().speedOfRotation = 0;
							}
						}
					}
					if(sfxList != null && sfxList.Length > 0)
						{
						if(ShouldPlayClip())
						{
							int index = Random.Range(0, sfxList.Length);
							Singleton<SoundManager>.Instance.PlayFX(sfxList[index], false);
							if(!bCanStackSounds)
							{
								StartCoroutine( BlockSFX(Singleton<SoundManager>.Instance.GetClipLength(sfxList[index])) );
							}
						}
					}
				}
				

				
				// Reached on the swing that brings chain to the target; chain then restarts at 1,
				// so the next cycle needs target minus one further swings.
				if(chain >= targetCycleCount)
				{
					cycleCount++;

					if(objectToFadeIn != null)
					objectToFadeIn.GetComponent<RotateObject>().SlowDown();

					if(NewGameplay)
                    {
                        MixingBowl.BroadcastMessage("CompletedRequiredMixCycles");
                        // CompletedRequiredMixCycles is broadcast on every completed cycle, but
                        // the punch, the CompletedAction event and the autoMix release happen only
                        // once, until ResetMixing clears mixingComplete.
                        if (!mixingComplete && objectToFadeOutInstruction != null)
                        {
                            iTween.PunchScale(objectToFadeOutInstruction, new Vector3(0.5f, 0.5f, 1), 2);
							NotificationCenter.Instance.PostEvent(NotificationNames.CompletedAction, this, null);
							mixingComplete = true;
							if(autoMix)
							{

								forcedTouchOn = false;
								OnPress(false);
								EndDrag();
							}

                        }
					}
					else
					{
						// In the older mode InputListener must be assigned, since OnCycleComplete
						// is called without a null check.
						InputListener.OnCycleComplete(gameObject);
					}
					chain = 1;
					
					if(objectToFadeIn != null)
					{
						objectToFadeIn.GetComponent<UIBasicSprite>().alpha++;
					}
					
					if(objectToFadeOut != null)
					{
						objectToFadeOut.SetActive(false);
					}

				}
				
				// The object tilts with the swing: dir.x of 1 gives -10 degrees about z, and -0.5
				// gives 5 degrees.
				float rotAngle = -dir.x * 10.0f;
				Quaternion newRot = transform.localRotation;
				Vector3 eulerAngles = transform.localRotation.eulerAngles;
				eulerAngles.z = rotAngle;
				newRot.eulerAngles = eulerAngles;
				transform.localRotation = newRot;

				// Pins the object to the pointer direction at the clamped distance, keeping it
				// inside the circle.
				mousePos =  rotCenter + dir * distance;
			}

			SetPosition(mousePos);

			// The listener's drag callbacks fire only for free drags, never for mixing tools.
			if(InputListener != null && radius <= 0.0f)
			{
				InputListener.OnDragUpdate(gameObject);
			}
		}
	}

	private Vector3 GetPosition()
	{
		return transform.position;
	}

	private void SetPosition(Vector3 pos)
	{
		transform.position = pos;
	}

	/// <summary>
	/// Starts a drag once; later calls do nothing while bDragging is set or input is inactive.
	/// bInputActive is cleared so no new drag can begin until a release or EndDrag sets it again.
	/// </summary>
	private void OnDrag(Vector2 delta)
	{
		if(bStatic)
		{
			return;
		}

		if(bInputActive && !bDragging)
		{
			startPos = GetPosition();

			// rotCenter is recaptured only if no cycle has completed since the last drag start;
			// otherwise the earlier center is kept.
			if(radius > 0.0f && cycleCount == 0)
			{
				rotCenter = startPos;
			}

			prevDepth = widget.depth;
			widget.depth = prevDepth + MaxDepthIncrease;

			Vector3 mousePos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);


			offset = startPos - mousePos;

			rotDirection = -1;
			cycleCount = 0;
			bDragging = true;
			bInputActive = false;	

			if(InputListener != null && radius <= 0.0f)
			{
				InputListener.OnDragStart(gameObject);
			}
		}
	}

	/// <summary>
	/// A press records the pose to return to. For a static object or a press, the only further
	/// action is an autoMix drag start, so an ordinary drag begins in OnDrag. A release ends a
	/// running drag.
	/// </summary>
	public virtual void OnPress(bool bDown)
	{
		mkDebug.LogWarning("OnPress is "+bDown+" "+bStatic, null, DebugID.WARNING);

		UI2DSpriteAnimation animation = GetComponent<UI2DSpriteAnimation>();
		if(animation != null)
		{
			if(!animation.enabled)
			{
				animation.enabled = true;
			}
		}

		if(bDown)
		{
			startPosV2 = gameObject.transform.localPosition;
			startRot = gameObject.transform.localRotation.eulerAngles;
		}
		if(bStatic || bDown)
		{
			// This repeats the drag setup in OnDrag and adds forcedTouchOn, so autoMix keeps
			// swinging without pointer movement.
			if(autoMix)
			{
				forcedTouchOn = true;
				startPos = GetPosition();

				if(radius > 0.0f && cycleCount == 0)
				{
					rotCenter = startPos;
				}
				
				prevDepth = widget.depth;
				widget.depth = prevDepth + MaxDepthIncrease;
				
				Vector3 mousePos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
				
				
				offset = startPos - mousePos;
				
				rotDirection = -1;
				cycleCount = 0;
				bDragging = true;
				bInputActive = false;	
				
				if(InputListener != null && radius <= 0.0f)
				{
					InputListener.OnDragStart(gameObject);
				}
			}
			return;
		}

		if(bDragging)
		{
			bDragging = false;
	
			// Only mixing tools are re-enabled and tweened back here. A free-dragged object keeps
			// bInputActive false until EndDrag or ResetMixing sets it.
			if(radius > 0.0f)
			{
				bInputActive = true;
				// Both tweens run over 0.15 seconds in local space, and back to the pose saved
				// when the press began.
				iTween.MoveTo(gameObject, iTween.Hash("position", startPosV2, "time", 0.15f, "islocal" , true, "easeType", "easeOutBack"));
				iTween.RotateTo(gameObject, iTween.Hash("rotation", startRot, "time", 0.15f, "islocal" , true, "easeType", "easeOutBack"));

                if (NewGameplay && mixingComplete)
                {
                    MixingBowl.BroadcastMessage("DoneMixing");

                    if (objectToFadeOutInstruction !=null)
                    {
                        objectToFadeOutInstruction.SetActive(false);
                    }
                }
            }

			widget.depth = prevDepth;

			if(InputListener != null && radius <= 0.0f)
			{
				InputListener.OnDragComplete(gameObject);
			}
		}
	}

	void OnClick()
	{
		if(InputListener != null)
		{
			InputListener.OnTap(gameObject);
		}
	}

	void OnDoNothing()
	{
		if(InputListener != null)
		{
			InputListener.OnNothing(gameObject);
		}

		StartCoroutine("CheckOnNothing");
	}
	
	/// <summary>
	/// Ends a drag without the return tween or listener callbacks. Update uses it for over-mix and
	/// autoMix releases.
	/// </summary>
	public void EndDrag()
	{
		Debug.Log("Let go");
		bDragging = false;
		bInputActive =true;
		widget.depth = prevDepth;
	}
	
	IEnumerator BlockSFX(float len)
	{
		currentlyPlayingSFX = true;
		yield return new WaitForSeconds(len*0.75f);
		currentlyPlayingSFX = false;
	}
	
	/// <summary>
	/// When stacking is allowed, every swing plays a clip; otherwise a clip plays only while no
	/// BlockSFX window is open.
	/// </summary>
	bool ShouldPlayClip()
	{
		if(bCanStackSounds)
		{
			return true;
		}
		Debug.Log("Currently Playing SFX? "+currentlyPlayingSFX);
		return !currentlyPlayingSFX;
	}
}
