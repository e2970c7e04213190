using UnityEngine;

public class FillMeter : MonoBehaviour
{
	public UIWidget mainWidget;

	public UIBasicSprite foreground;

	public float currFill;

	public bool bIsChecking;

	private UISpriteAnimation[] spriteAnimations;

	private bool animsEnabled;

	private bool isFadingIn = false;

	private bool isFadingOut = false;
	
	//currFill will set desiredFill to make things more dynamic :)
	private float desiredFill;
	
	private float fillChaseSpeed = 1;
	
	void Awake()
	{
		mainWidget.alpha = 0;
		spriteAnimations = GetComponentsInChildren<UISpriteAnimation>();
	}

	void OnEnable()
	{
		Debug.Log("Meter Enabled");
	}

	void Update()
	{
		// When the fill was just changed, fade-out is skipped for this frame.
		bool skipFadeEvaluation = desiredFill != currFill;
		
		desiredFill = currFill; //this way the coders can always set the "fill" and not care whether or not it will be eased
		
		// The displayed fill chases currFill at 1 unit per second, so going from empty to full
		// takes one second.
		foreground.fillAmount = Mathf.MoveTowards(foreground.fillAmount, desiredFill, Time.deltaTime * fillChaseSpeed);
		
		if(spriteAnimations != null)
		{
			// Sprite animations run only while partly filled, and are toggled only when that state
			// changes.
			bool enable = foreground.fillAmount != 0 && foreground.fillAmount != 1;
			if(animsEnabled != enable)
			{
				for(int i = 0, imax = spriteAnimations.Length; i < imax; ++i)
					spriteAnimations[i].enabled = enable;
				animsEnabled = enable;
			}
		}

		//currFill only changes as a result of member actions, so use those as a signal
		if(bIsChecking && mainWidget.alpha < 1)
		{
			FadeIn();
		}
		else if(!bIsChecking && mainWidget.alpha > 0 && !skipFadeEvaluation)
		{
			FadeOut();
		}
	}

	public void FadeIn()
	{
		if(!isFadingIn)
		{
			isFadingIn = true;
			isFadingOut = false;
			TweenAlpha.Begin(mainWidget.gameObject, 0.25f, 1);
		}
	}

	/// <summary>
	/// Fade-out happens only when the meter is empty. The flags stop a fade from restarting every
	/// frame.
	/// </summary>
	public void FadeOut()
	{
		if(!isFadingOut && currFill == 0)
		{
			isFadingIn = false;
			isFadingOut = true;
			TweenAlpha.Begin(mainWidget.gameObject, 0.25f, 0);
		}

	}
}
