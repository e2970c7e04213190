/*
 * Lets the user rotate an NGUI widget about its z axis by dragging around the widget's position,
 * and pulses the widget until it is touched. OnDrag starts a drag and records the pointer's angle.
 * While the drag lasts, Update adds each frame's change in angle to the rotation. Releasing the
 * press ends the drag, optionally snaps the angle to a multiple of ClampParam, and tells the
 * InputListener. ShowFlash runs ping-pong colour and scale tweens. The listener receives
 * OnDragStart, OnDragUpdate, OnDragRotationComplete and OnTap.
 */
using UnityEngine;

public class InputRotator : MonoBehaviour
{
    public bool bDraggable = false;
    public int ClampParam = 30; // For allowing input each multiple of 30
    public bool ClampAngle = true;
    InputListener InputListener;

    public InputListener Listener {
        get { return InputListener; }
        set { InputListener = value; }
    }

    //----------------------------------
    //  POSITION restriction
    //---------------------------------- 
    //vector3 that holds the staring position of the widget which can be modified
    private Vector3 startPos;
    //bool used to determine if the widget can be dragged
    public bool bDragging = false;


    //----------------------------------
    //  ROTATION restriction
    //----------------------------------    

    private float startAngle;
    public float restrictedMaxRange;
    /// <summary>
    /// Lower edge of the band of z angles that Update refuses to apply. The upper edge is fixed at
    /// 45 degrees.
    /// </summary>
    public float restrictedMinRange = -90;

    Vector3 startScale, swellScale;
    private Color startColor = new Color(0.84313726f, 0.84313726f, 0.84313726f, 1.0f);
    private Color flashColor = Color.white;
    TweenColor colorFlash = null;
    private float tweenDur = 1.0f;


    void Awake()
    {
        startPos = GetPosition();
        startScale = transform.localScale;
        // Each axis grows by 0.035, so a scale of 1 pulses up to 1.035.
        swellScale = startScale + new Vector3(0.035f,0.035f,0.035f);
        // A UITexture must be on the same GameObject, since both this line and ShowFlash fetch it.
        GetComponent<UITexture>().color = startColor;
    }

// Use this for initialization
	void Start ()
	{
        bDragging = false;
        ShowFlash(true);
    }
	
	// Update is called once per frame
	void Update ()
	{
	    if (bDragging)
	    {
	        // Gives the pointer's world position relative to the widget. Atan2 then returns its
	        // angle in radians.
	        Vector3 pointerOffset = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
	        pointerOffset -= startPos;
	        float newAngle = Mathf.Atan2(pointerOffset.y, pointerOffset.x);
	        float angleDiff = newAngle - startAngle;
	        // startAngle is advanced every frame, even when the rotation is rejected below, so
	        // each frame applies only the new change in angle.
	        startAngle = newAngle;

	        Vector3 eulerAngles = transform.localRotation.eulerAngles;
	        eulerAngles.z += angleDiff * Mathf.Rad2Deg;
	     
	        // A result strictly between restrictedMinRange and 45 degrees is dropped for this
	        // frame. For example, z = 30 turned by +10 gives 40, which is dropped, while z = 350
	        // turned by +20 gives 370, which is applied.
	        if (eulerAngles.z > restrictedMinRange && eulerAngles.z < 45.0f)
	        {
	            
	        }
	        else
	        {
	            Quaternion temp = transform.localRotation;
	            temp.eulerAngles = eulerAngles;
	            transform.localRotation = temp;
	        }

	        if (InputListener != null)
	        {
	            InputListener.OnDragUpdate(gameObject);
	        }

	    }
	}

    // Helper Functions
    Vector3 GetPosition()
    {
        // Change This for 3D Based Widget
        return transform.position;
    }

    void SetPosition(Vector3 pos)
    {
        // Change This for 3D Based Widget
        transform.position = pos;
    }

    /// <summary>
    /// NGUI can call OnDrag repeatedly during one drag, so setup runs only when no drag is in
    /// progress.
    /// </summary>
    void OnDrag()
    {
        if (!bDragging)
        {
            startPos = GetPosition();

            Vector3 pointerOffset = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
            pointerOffset -= startPos;
            startAngle = Mathf.Atan2(pointerOffset.y, pointerOffset.x);

            bDragging = true;
            if (InputListener != null)
            {
                InputListener.OnDragStart(gameObject);
            }
            ShowFlash(false);
        }
    }

    /// <summary>
    /// A press going down is ignored. Only the release ends a drag.
    /// </summary>
    void OnPress(bool bDown)
    {
       
        if (bDown)
        {
            return;
        }

        if (bDragging)
        {
            bDragging = false;

            if (InputListener != null)
            {
                
                if (ClampAngle)
                {
                  Vector3 eulerAngles = transform.localRotation.eulerAngles;
                  // Rounds to the nearest multiple of ClampParam. For example, 47 / 30 = 1.57,
                  // which rounds to 2, giving 60 degrees.
                  eulerAngles.z = Mathf.RoundToInt(eulerAngles.z / ClampParam) * ClampParam;
                  Quaternion temp = transform.localRotation;
                  temp.eulerAngles = eulerAngles;
                  transform.localRotation = temp;
                }

               
                // The listener is told after snapping, so it sees the final angle.
                InputListener.OnDragRotationComplete(gameObject);
            }
            else
            {
                // Without a listener, the widget goes back to pulsing. With one, it stays still.
                ShowFlash(true);
            }
        }
    }

    void OnClick()
    {
        if (InputListener != null)
        {
            InputListener.OnTap(gameObject);
        }
    }


    public void ShowFlash(bool show)
    {
        if (show)
        {
            GetComponent<UITexture>().color = startColor;
            transform.localScale = startScale;
            // PingPong makes the colour and scale tweens run back and forth, so the pulse keeps
            // repeating.
            colorFlash = TweenColor.Begin(gameObject, tweenDur, flashColor);
            colorFlash.style = UITweener.Style.PingPong;
            TweenScale tweenScale = TweenScale.Begin(gameObject, tweenDur, swellScale);
            tweenScale.style = UITweener.Style.PingPong;
        }
        else
        {
            colorFlash = TweenColor.Begin(gameObject, tweenDur/2, startColor);
            TweenScale.Begin(gameObject, tweenDur, startScale);
        }
    }

    public void StopFlashRevertColor()
    {
        // Unlike ShowFlash(false), this tweens the colour to flashColor rather than back to
        // startColor.
        colorFlash = TweenColor.Begin(gameObject, tweenDur/2, flashColor);
        TweenScale.Begin(gameObject, tweenDur, startScale);

    }

}
