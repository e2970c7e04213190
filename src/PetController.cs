/*
 * Drives the pet's animator from pointer input and game-step changes. Init subscribes to
 * tool-selection notifications and to the input manager's down, up and drag callbacks, then picks
 * an animator controller for the current step. A pointer-down records the start position and
 * touched body part and queues an animation that Update fires while a tool is held; drags update
 * the body part, dryer coverage or petting, depending on currentAnimationState. For brushing and
 * towel drying, Update samples the drag direction over time and sets the Right, Left, Up and Down
 * animator bools. Controllers are loaded by pet name and state, either at once or deferred until a
 * tool is selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// It's the Feeble communication center for interacting with the pet
/// </summary>
public class PetController : CSMonoBehaviour
{
	public UITexture petTexture;
	public Animator PetAnimator;

    /// <summary>
    /// The names of the four directions match the animator bools Right, Left, Up and Down, which
    /// GetDirectionChanged sets through ToString, so renaming a value breaks that link. None sets
    /// no bool.
    /// </summary>
    enum Direction
    {
        Right,
        Left,
        Up,
        Down,
        None
    }

    /// <summary>
    /// The names double as controller names that LoadController passes to the asset loader. Dry,
    /// Brush and Petting each have their own drag handling.
    /// </summary>
    public enum PetAnimationStates
    {
        Normal,
		Wet,
        Dry,
        Brush,
		Sick,
		Healthy,
		Petting
    }

    /// <summary>
    /// TriggerAnimation sends the numeric value to the animator's BodyPart integer, so the order
    /// matters. Petting drags compare the names with GameObject names, and DryingAnimParameters
    /// uses them as animator bool names.
    /// </summary>
    public enum PetBodyParts 
    {
        None,
        Head,
        EarRight,
		EarLeft,
		Cheeks,
		Chest,
		Tail,
		Body,
		Muzzle,
		Eyes
    }

    private PetAnimationStates currentAnimationState;
    private PetBodyParts currentBodyPart;

	public GameObject bodyCollider;

    /// <summary>
    /// Minimum drag distance, in screen pixels along the dominant axis, before GetDragDirection
    /// reports a new direction. Smaller moves keep lastDirection.
    /// </summary>
    public float directionTolerance = 10f;

    /// <summary>
    /// Seconds between position samples in GetDirectionChanged, so a direction is measured against
    /// a position about one to two intervals old.
    /// </summary>
    public float posTimeMax = 0.5f;
    public GameObject bodyPartsParent;
    private List<PetBodyPart> allBodyParts;
    /// <summary>
    /// Rescans the scene for PetBodyPart components whenever the cached list is null or empty. If
    /// the scene has none, it rescans on every access.
    /// </summary>
    public List<PetBodyPart> AllBodyParts
    {
        get
        {
            if (allBodyParts == null || allBodyParts.Count == 0)
            {
                allBodyParts = new List<PetBodyPart>(FindObjectsOfType<PetBodyPart>());
                Debug.Log("AllBodyParts was null of empty");
             }
            Debug.Log("AllBodyParts getter");
            return allBodyParts;
        }
    }

    /// <summary>
    /// Buffer that each DryingAnimParameters call clears and refills with the parts inside the
    /// dryer sphere.
    /// </summary>
    private List<PetBodyPart> coveredBodyParts = new List<PetBodyPart>();

	/// <summary>
	/// Holds the controller currently assigned, so LoadController can unload it before loading the
	/// next one.
	/// </summary>
	private RuntimeAnimatorController lastController;

	/// <summary>
	/// Called from Start. The state starts as Sick, but GamaeStepChanged can replace it with the
	/// state for the current step.
	/// </summary>
	public void Init()
    {
		SubscribeToEvents();
		// The third callback is null, so OnBeginDrag is not subscribed.
		FindObjectOfType<InputEvents>().SubscribeToInputManager(OnPointerDown, OnPointerUp, null, OnDrag);
		PetAnimator = GetComponentInChildren<Animator>();
        allBodyParts = new List<PetBodyPart>(FindObjectsOfType<PetBodyPart>());
        currentAnimationState = PetAnimationStates.Sick;
        GamaeStepChanged();
        lastDirection = Direction.None;
        allBodyParts = new List<PetBodyPart>(FindObjectsOfType<PetBodyPart>());

	}

	Vector2 startPos;
	/// <summary>
	/// Reference point for timed direction checks. It trails lastEventPosition by one sample
	/// through intermediateTimedPos.
	/// </summary>
	Vector2 timedPos;
    Vector2 intermediateTimedPos;
    float posTime;
	Direction lastDirection;
	Direction currentDirection;
    /// <summary>
    /// Radius in world units of the OverlapSphere that finds body parts under the dryer.
    /// </summary>
    public float DryerRange = 3f;

    private void Start()
	{
        Init();
    }

    public void OnTouch(object touchData)
    {

    }

    private void SubscribeToEvents()
	{
		NotificationCenter.Instance.SubscribeToEvent(PetVetNotificationNames.ToolSelected, this, OnToolSelectionHandler);
	}

  

    /// <summary>
    /// Expects the tool under the key PetVetToolItem. Selecting the towel sets the animator's
    /// ToolTowel bool. Any selection then loads the pending controller, which completes loads
    /// deferred by ControllerToLoad with wait true.
    /// </summary>
    public void OnToolSelectionHandler(Dictionary<string, object> parms)
    {
        if (parms.ContainsKey("PetVetToolItem"))
		{
            toolSelected = (PetVetToolItem)parms["PetVetToolItem"];
            if ( toolSelected.toolType == PetVetTools.Towel )
            {
                PetAnimator.SetBool("ToolTowel",true);
            }
            LoadController();
		}
		else
		{
			Debug.LogError("PetController: Received notification of Tool Selected but no toolType was included");
		}
	}

	Vector2 lastEventPosition;

    /// <summary>
    /// Name of the controller that LoadController loads next. It starts as Sick so a load before
    /// any step change still has a value.
    /// </summary>
    private string nextControllerToLoad = PetAnimationStates.Sick.ToString();

    /// <summary>
    /// Tracks whether the pointer is active. Outside Petting, Update overwrites it every frame with
    /// toolIsSelected.
    /// </summary>
    bool touch = false;
    /// <summary>
    /// Set on pointer down and consumed by Update, so the press animation fires once per press.
    /// </summary>
    private bool queueAnimation;
	PointerEventData currentPointerData;

		public void OnPointerDown(object data, string layer)
	{
        Debug.Log("currentAnimationState " + currentAnimationState + "  layer " + layer);
		
		PointerEventData eventData = (PointerEventData)data;
        // Clears leftover triggers and direction bools from the previous gesture before the new
        // body part is read, so a new press does not replay the old end or direction.
        ResetAnimatorParameters();
		ResetDirectionAnimatorParameters();
		startPos = eventData.position;
		GetBodyPart(eventData);
        queueAnimation = true;
        touch = true;
        currentPointerData = eventData;
    }

    public void OnPointerUp(object data, string layer)
	{
		// Ends the current animation. Outside Petting, Update resets Touch from toolIsSelected on
		// the next frame.
		PetAnimator.SetTrigger("EndTrigger");
		PetAnimator.SetBool("Touch", false);
        touch = false;
    }

	public void OnBeginDrag(object data, string layer)
	{
	}

	PetVetToolItem toolSelected;

    /// <summary>
    /// While a tool is held, towel drying and brushing re-read the body part under the pointer on
    /// each drag event and restart from this position; other dryers recompute which parts are
    /// covered. With no tool held, only the Petting state reacts.
    /// </summary>
    public void OnDrag(object data, string layer)
	{
		if (PetVetGameManager.Instance.toolIsSelected)
        {
            if (toolSelected != null)
            {
				
				PointerEventData eventData = (PointerEventData)data;
				
                if (currentAnimationState == PetAnimationStates.Dry)
					{
                        if (toolSelected.toolType == PetVetTools.Towel)
                        {
							GetBodyPart(eventData);
							startPos = eventData.position;
							TriggerAnimation(currentAnimationState, currentBodyPart);
                        }
                        else
                        {
                            DryingAnimParameters(eventData);
                        }
					}
                    
					if (currentAnimationState == PetAnimationStates.Brush)
                    {
                        GetBodyPart(eventData);
                        startPos = eventData.position;
                        TriggerAnimation(currentAnimationState, currentBodyPart);
                    }
                
				// Update reads this in GetDirectionChanged, which can run between drag events.
				lastEventPosition = eventData.position;
			}
		}
        else
        {

            // A drag counts as petting when the UI object under the pointer has exactly the name
            // of a PetBodyParts value, contains Point, or is named Petting. Each drag event that
            // qualifies sets the manager flag and fires StartTrigger again.
            if (currentAnimationState == PetAnimationStates.Petting)
            {
                string[] names = Enum.GetNames(typeof(PetController.PetBodyParts));
                bool petted = false;
                // A drag that leaves every UI object has no pointerEnter and is ignored.
                GameObject entered = (data as PointerEventData).pointerEnter;
                if (entered == null)
                {
                    return;
                }
                string name = entered.name;

                foreach (string bodyParts in Enum.GetNames(typeof(PetController.PetBodyParts)))
                {
                    if (bodyParts == name)
                    {
                        petted = true;
                    }
                }

                petted = petted || name.Contains("Point") || name == "Petting";

                if (petted)
                {
                    PetVetGameManager.Instance.PetPetted = true;
                PetAnimator.SetTrigger("StartTrigger");



					}
                    
                    
            }

        }
        
	}

    void Update()
    {
        // Outside petting, touch follows toolIsSelected each frame, so holding a tool keeps Touch
        // true even without a new pointer event.
        if(currentAnimationState != PetController.PetAnimationStates.Petting) touch = PetVetGameManager.Instance.toolIsSelected;
        PetAnimator.SetBool("Touch" , touch);

        
        //Trigger animation on a mouse click
        if (touch && queueAnimation)
        {
            queueAnimation = false;
            if (toolSelected != null)
            {
                if (currentAnimationState == PetAnimationStates.Dry)
					{
                        if (toolSelected.toolType != PetVetTools.Towel)
                        {
                            DryingAnimParameters(currentPointerData);
                        }
					}
					TriggerAnimation(currentAnimationState, currentBodyPart);
                    PetAnimator.SetTrigger("StartTrigger");
                    

            }
        }

        // The direction tracking below runs only while a tool is held.
        if (!PetVetGameManager.Instance.toolIsSelected)
        {
            return;
        }

        if (toolSelected != null)
        {
            // Brushing and towel drying animate by drag direction. Other dryers rely on coverage
            // from DryingAnimParameters instead.
            if (currentAnimationState == PetAnimationStates.Brush)
            {
                GetDirectionChanged();
            }
            if (currentAnimationState == PetAnimationStates.Dry)
            {
                if (toolSelected.toolType == PetVetTools.Towel)
                {
                    GetDirectionChanged();
                }
            }
        }
    }
    public void OnEndDrag(object data, string layer)
	{

	}

	private void TriggerAnimation(PetAnimationStates state, PetBodyParts bodyPart)
	{
		// Sends the body part as its int value; for example, Chest becomes 5 and None becomes 0.
		PetAnimator.SetInteger("BodyPart", (int)bodyPart);
	}

	private void ResetAnimatorParameters()
	{
		// Triggers stay set until the animator consumes them, so resetting them stops a stale one
		// from firing on the next press.
		PetAnimator.ResetTrigger("StartTrigger");
		PetAnimator.ResetTrigger("EndTrigger");
	}

	private void ResetDirectionAnimatorParameters()
	{
		PetAnimator.SetBool("Right", false);
		PetAnimator.SetBool("Left", false);
		PetAnimator.SetBool("Up", false);
		PetAnimator.SetBool("Down", false);

	}

	/// <summary>
	/// Sets body part (bool) for the drying animation 
	/// </summary>
    void  DryingAnimParameters(PointerEventData eventData)
    {
        // Turns the pointer into a world point and collects every PetBodyPart collider within
        // DryerRange. It then sets one animator bool per known part, true when any covered part
        // has the same type.
        Vector2 inputPosition = eventData.position;
         Vector3 WorldPos = Camera.main.ScreenToWorldPoint(inputPosition); 
        Collider[] colliders = Physics.OverlapSphere(WorldPos, DryerRange);

        coveredBodyParts.Clear();
        for (int i = 0; i < colliders.Length; i++)
        {
            PetBodyPart part = colliders[i].gameObject.GetComponent<PetBodyPart>();
            if (part != null)
            {
                coveredBodyParts.Add(part);
            }
        }

        foreach (PetBodyPart allCurBodyPart in AllBodyParts)
        {
            PetBodyPart coveredPart = coveredBodyParts.Find(x => x.bodyPart == allCurBodyPart.bodyPart);

            if (coveredPart != null)
            {
                PetAnimator.SetBool(allCurBodyPart.bodyPart.ToString(), true);
            }
            else
            {
                PetAnimator.SetBool(allCurBodyPart.bodyPart.ToString(), false);
            }
        }
      


        // Picks the side from the half of the screen the pointer is on, with integer centre. For
        // example, x = 700 on a 1280-wide screen gives 700 - 640 = 60 > 0, so Left is set.
        if (( inputPosition.x - (Screen.width/2)) > 0)
        {
            PetAnimator.SetBool("Left", true);
            PetAnimator.SetBool("Right", false);
        }
        else
        {
            PetAnimator.SetBool("Right", true);
            PetAnimator.SetBool("Left", false);
        }
        PetAnimator.SetTrigger("StartTrigger");
    }

	/// <summary>
	/// Sets the direction (bool) for the animation
	/// </summary>
	private void GetDirectionChanged()
	{
        // Once more than posTimeMax seconds pass, timedPos takes the older sample and
        // intermediateTimedPos takes the latest. With 0.5, timedPos becomes the position stored
        // about 0.5 s earlier.
        posTime += Time.deltaTime;
        if (posTime>posTimeMax)
        {
            posTime = 0;
			timedPos = intermediateTimedPos;
            intermediateTimedPos = lastEventPosition;
		}
		currentDirection = GetDragDirection(lastEventPosition, true);

		// The direction bools are rewritten and StartTrigger fires only when the direction
		// changes, not on every frame.
		if (lastDirection != currentDirection) 
		{
			lastDirection = currentDirection;
			ResetDirectionAnimatorParameters();
			if (currentDirection != Direction.None)
			{
				PetAnimator.SetBool(currentDirection.ToString(), true);
			}
			PetAnimator.SetTrigger("StartTrigger");
		}
	}

	/// <summary>
	/// Measures the drag from timedPos when timed, otherwise from startPos, and takes the dominant
	/// axis, with equal magnitudes counting as vertical. With a tolerance of 10, (12, -5) gives
	/// Right and (6, 4) keeps lastDirection. A zero vector clears all direction bools and returns
	/// None.
	/// </summary>
	private Direction GetDragDirection(Vector2 currentPos, bool timed, PointerEventData eventData = null)
	{
		Vector2 currentPosition;
		if (eventData != null)
		{
			currentPosition =eventData.position;
		}
		else
		{
			currentPosition = currentPos;
		}
		Vector2 dragVectorDirection;
		if (!timed)
		{
			dragVectorDirection = (currentPosition - startPos);
		}
		else
		{
			dragVectorDirection = (currentPosition - timedPos);
		}

		if (dragVectorDirection == Vector2.zero)
		{
			PetAnimator.SetBool("Right", false);
			PetAnimator.SetBool("Left", false);
			PetAnimator.SetBool("Up", false);
			PetAnimator.SetBool("Down", false);

			return Direction.None;
		}

		if (Mathf.Abs(dragVectorDirection.x) > Mathf.Abs(dragVectorDirection.y)) // Horizontal
		{
			if (Mathf.Abs(dragVectorDirection.x) > directionTolerance)
			{
				if (dragVectorDirection.x > 0) //Right
				{
                    PetAnimator.SetBool("Right", true);
                    return Direction.Right;
				}
				else
				{
					PetAnimator.SetBool("Left", true);
                    return Direction.Left;
                }
            }
            return lastDirection;
			
		}
        else if (Mathf.Abs(dragVectorDirection.y) > directionTolerance)
        {
            if (dragVectorDirection.y > 0) //Up
            {
				PetAnimator.SetBool("Up", true);
                return Direction.Up;
            }
            else
            {
				PetAnimator.SetBool("Down", true);
				return Direction.Down;
            }
        }
        return lastDirection;

	}

	private void GetBodyPart(PointerEventData eventData)
	{
		// Raycasts through every collider under the pointer and keeps only hits that carry a
		// PetBodyPart.
		Ray ray = Camera.main.ScreenPointToRay(eventData.position);

        RaycastHit[] raycastHits = Physics.RaycastAll(ray);
        List<RaycastHit> petParts = new List<RaycastHit>(raycastHits);
        petParts = petParts.FindAll(x=>x.collider.gameObject.GetComponent<PetBodyPart>() != null);
        // With zero or one such hit the part is None. Otherwise the last non-None part wins, in
        // the array order RaycastAll returns, which is not sorted by distance.
        if (petParts.Count <= 1)
        {
            currentBodyPart = PetBodyParts.None;
            return;
        }
        else
        {
           
            foreach (RaycastHit hit in petParts)
            {
                PetBodyPart petPart = hit.collider.gameObject.GetComponent<PetBodyPart>();
                if (petPart.bodyPart != 0)
                {
                    currentBodyPart = petPart.bodyPart;
                }
            }    
        }
        
	}

	/// <summary>
	/// Compares the current step with the chart, shampoo and petting steps by StepOrder. From that
	/// it chooses the controller, whether the part colliders or the whole-body collider are active,
	/// and currentAnimationState. The checks run in order, so a later match overrides an earlier
	/// load.
	/// </summary>
	public void GamaeStepChanged()
	{
        GameStep chartStep = PetVetGameManager.Instance.gameSteps.Find(gs => gs.steps == PetVetGameManager.GameSteps.ChartTreatment);
        GameStep shampooStep = PetVetGameManager.Instance.gameSteps.Find(gs => gs.steps == PetVetGameManager.GameSteps.Shampoo);
        GameStep pettingStep = PetVetGameManager.Instance.gameSteps.Find(gs => gs.steps == PetVetGameManager.GameSteps.Petting);
        GameStep curStep = PetVetGameManager.Instance.currentGameStep;

        // Before the chart, the pet shows Sick, or Healthy for a pet-mania task, and the body-part
        // colliders are hidden. From the chart on, the bandage areas are hidden.
        if (curStep.StepOrder < chartStep.StepOrder) 
		{
			if (PetVetGameManager.Instance.isPetManiaTask)
			{
				ControllerToLoad(PetAnimationStates.Healthy.ToString(), false);
			}
			else
			{
				ControllerToLoad(PetAnimationStates.Sick.ToString(), false);
			}
            bodyPartsParent.SetActive(false);
           
        }
        else
        {
            bodyPartsParent.SetActive(true);
            foreach (BandageArea bandage in PetVetGameManager.Instance.petDisplayObject.bandageAreas)
            {
                bandage.gameObject.SetActive(false);
            }
        }
        if (curStep.steps == PetVetGameManager.GameSteps.ChartTreatment)
        {
            ControllerToLoad(PetAnimationStates.Wet.ToString(), false);
        }
		// During shampoo, the whole-body collider replaces the part colliders. The step right
		// after restores them.
		if (curStep.StepOrder == shampooStep.StepOrder)
		{
			bodyPartsParent.SetActive(false);
            bodyCollider.SetActive(true);
        }
        if (curStep.StepOrder == shampooStep.StepOrder + 1)
        {
            bodyPartsParent.SetActive(true);
            bodyCollider.SetActive(false);
        }
        if (curStep.steps == PetVetGameManager.GameSteps.Rinse)
        {
            currentAnimationState = PetAnimationStates.Wet;
        }
        // Dry and Brush only queue their controller, which loads once a tool is selected.
        if (curStep.steps == PetVetGameManager.GameSteps.Dry)
        {
            ControllerToLoad(PetAnimationStates.Dry.ToString(), true);
            currentAnimationState = PetAnimationStates.Dry;
        }
        
        if (curStep.steps == PetVetGameManager.GameSteps.Brush)
        {
            ControllerToLoad(PetAnimationStates.Brush.ToString(), true);
            currentAnimationState = PetAnimationStates.Brush;
        }

        if (curStep.steps == PetVetGameManager.GameSteps.Petting)
        {
            ControllerToLoad(PetAnimationStates.Petting.ToString(), false);
            currentAnimationState = PetAnimationStates.Petting;
        }
        // Disabling the component stops Update, but event callbacks can still arrive.
        if (curStep.StepOrder == pettingStep.StepOrder + 1 || curStep.steps == PetVetGameManager.GameSteps.Dressup)
        {
            enabled = false;

            ControllerToLoad(PetAnimationStates.Healthy.ToString(), false);
        }
	}

	private void ControllerToLoad(string Controller, bool wait = true)
	{
        // With wait true, the name is only stored and is loaded later by OnToolSelectionHandler.
        nextControllerToLoad = Controller;
		if (!wait)
		{
			LoadController();
		}
	}

	public void LoadController()
	{
        string petName = PetVetGameManager.Instance.currentPet.petName;

		// The previous controller and any unused assets are unloaded before the new controller for
		// this pet and state is assigned.
		if (PetAnimator.runtimeAnimatorController != null)
		{
			Resources.UnloadAsset(lastController);
			Resources.UnloadUnusedAssets();
		}

        // Towel drying uses the Brush controller in place of Dry.
        if (nextControllerToLoad == PetAnimationStates.Dry.ToString() && toolSelected.toolType == PetVetTools.Towel)
        {
            nextControllerToLoad = PetAnimationStates.Brush.ToString();
        }

		 lastController = PetVetAssetLoaderUtility.GetPetAnimationController(petName , nextControllerToLoad);
     


		PetAnimator.runtimeAnimatorController = lastController;
    }
    public void SetWet()
    {
        // These setters change only currentAnimationState and leave the loaded controller as it
        // is.
        currentAnimationState = PetAnimationStates.Wet;
    }
    public void SetDry()
    {
        currentAnimationState = PetAnimationStates.Dry;
    }
    public void SetBrush()
    {
        currentAnimationState = PetAnimationStates.Brush;
    }
}
