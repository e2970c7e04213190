/*
 * Drives a modal purchase-progress dialog: ShowDialog grows the dialog in and swings its sprite
 * back and forth, then OnSuccess or OnFail swaps in the result label and texture, plays a
 * punch-scale bounce on the sprite and reports completion to IAPManager. StopAllTweens halts any
 * iTween on the dialog or its sprite and then hides the dialog, and OnFail schedules that call two
 * seconds later. TweenSprite builds the same rotate or punch tweens from one Hashtable, first
 * resetting the sprite to the pose captured in Start.
 */
#define PROCESSINGDIALOG

using UnityEngine;
using System;
using System.Collections;



public class ProcessingDialog : MonoBehaviour 
{
	
	#region Processing Params
	public enum AnimType {
		None,
		Rotate,		MoveTo,		ScaleTo,	PunchScale,
	}
	#endregion
	
	#region Component Knobs - Inspector)
	public UILabel label;
	public GameObject sprite;
	public AnimType aType = AnimType.Rotate;
	public float displayTime = 3.0f;

	/// <summary>
	/// Sprite local position captured in Start; TweenSprite restores it before each tween so every
	/// tween starts from the same place.
	/// </summary>
	protected Vector3 startPos;


	public Texture onSuccessTexture;
	public Texture onFailTexture;

	public Texture startTexture;

	public bool animateResultSprite;

	public bool animateSprite;
	public float time = 1f;
	public iTween.EaseType easeType = iTween.EaseType.linear;
	public iTween.LoopType loopType;
	public float amount;
	public bool active;
	
	#endregion

	string processName = "LOC_KEY_InAppStore_Processing";
	/// <summary>
	/// Keys passed to I2 localization by OnSuccess and OnFail when the result text is shown.
	/// </summary>
	string onSuccessText = "LOC_KEY_InAppStore_Success";
	string onFailText = "LOC_KEY_InAppStore_Failed";

	#region MonoBehaviour Methods

	// Use this for initialization
	void Start () 
	{
		startPos = sprite.transform.localPosition;
    }

    public void OnSuccess()
    {
        Debug.Log("Processing Dialog: Success");
        label.text = I2.Loc.ScriptLocalization.Get(onSuccessText);
        // The UITexture is resized to the result texture's own pixel size, so it isn't drawn at
        // the previous texture's dimensions.
        sprite.GetComponent<UITexture>().mainTexture = onSuccessTexture;
        sprite.GetComponent<UITexture>().width = onSuccessTexture.width;
        sprite.GetComponent<UITexture>().height = onSuccessTexture.height;
        iTween.PunchScale(sprite, iTween.Hash(
                "amount", Vector3.one * 1.5f,
                "time", 1.5f,
                "islocal", true,
                "easetype", iTween.EaseType.easeInBounce
                ));
        Singleton<IAPManager>.Instance.FinishProcess();
    }

    public void OnFail(string reason)
    {
        Debug.Log("Processing Dialog: Fail");
        // The localized failure text and the caller's reason go on two lines; a null reason
        // concatenates as an empty second line.
        label.text = I2.Loc.ScriptLocalization.Get(onFailText) + "\n" + reason;
        sprite.GetComponent<UITexture>().mainTexture = onFailTexture;
        sprite.GetComponent<UITexture>().width = onFailTexture.width;
        sprite.GetComponent<UITexture>().height = onFailTexture.height;
        iTween.PunchScale(sprite, iTween.Hash(
                "amount", Vector3.one * 1.5f,
                "time", 1.5f,
                "islocal", true,
                "easetype", iTween.EaseType.easeInBounce
                ));
        Singleton<IAPManager>.Instance.FinishProcess();
        // Hides the dialog by name-based Invoke two seconds after the failure, once the 1.5 second
        // punch has finished.
        this.Invoke("StopAllTweens", 2.0f);
    }

    /// <summary>
    /// After waiting timeDelay seconds, runs the close steps in order: stop tweens, tween to zero
    /// scale for 0.25 seconds, pin the scale at zero, clear active and report completion to
    /// IAPManager.
    /// </summary>
    private IEnumerator ProcessTransactionFinish (float timeDelay, bool result)
    {
		yield return new WaitForSeconds(timeDelay);

		StopAllTweens();
		
		iTween.ScaleTo(this.gameObject, iTween.Hash(
				"scale", Vector3.zero,
				"time", 0.25f,
				"islocal", true,
				"easetype", iTween.EaseType.easeOutQuad
			));

        yield return new WaitForSeconds(0.25f);

        StopAllTweens();
        gameObject.transform.localScale = Vector3.zero;
        active = false;

        Singleton<IAPManager>.Instance.FinishProcess();
    }
	#endregion
	
	#region Public Methods
	public void ShowDialog()
	{
		active = true;
        this.gameObject.SetActive(true);
        label.text = I2.Loc.ScriptLocalization.Get("LOC_KEY_InAppStore_Processing");
        sprite.GetComponent<UITexture>().mainTexture = startTexture;
        // The start texture is shown at a fixed 103 by 128 size rather than at its own pixel size.
        sprite.GetComponent<UITexture>().width = 103;
        sprite.GetComponent<UITexture>().height = 128;
		iTween.ScaleTo (this.gameObject, iTween.Hash (
			"scale", Vector3.one,
			"time", 0.8f,
			"islocal", true,
			"easetype", iTween.EaseType.easeOutBack
			));
		// Starting at -amount and rotating to +amount gives the swing; for example amount 20 with
		// a ping-pong loopType rocks the sprite between -20 and +20 degrees, one second per sweep.
		sprite.transform.localEulerAngles = new Vector3(0f,0f,-amount);
		iTween.RotateTo(sprite, iTween.Hash(
                "z", amount,
			    "time", 1f,
			    "islocal", true,
                "looptype", loopType,
                "easetype", easeType
			));
	}
	
	public void StopAllTweens()
	{
        // The component check skips the stop call on an object that has nothing tweening.
        if (this.gameObject.GetComponent<iTween>())
        {
            iTween.Stop(this.gameObject);
        }

        if (sprite.GetComponent<iTween>())
        {
            iTween.Stop(sprite);
        }

        // Deactivation comes last, so the tweens on both objects are already stopped when the
        // dialog disappears.
        this.gameObject.SetActive(false);
	}
	#endregion
	
	#region	Private Methods
	private void TweenSprite(
		AnimType type,
		GameObject onStartTarget = null,
		string onStartCallbackName = null,
		GameObject onCompleteTarget = null,
		string onCompleteCallbackName = null
		) 
	{   
		// Resetting rotation, scale and position first means each tween starts from the resting
		// pose, whatever a previous tween left behind.
		sprite.transform.localEulerAngles = Vector3.zero;
		sprite.transform.localScale = Vector3.one;
		sprite.transform.localPosition = startPos;
		Hashtable controlTable = new Hashtable();
		// Each tween is named processTween and ignores Time.timeScale, so it keeps running while
		// the time scale is zero.
		controlTable.Add("name", "processTween");
		controlTable.Add("ignoretimescale", true);
		// Callback keys are added only for a non-empty callback name, so null or empty names add
		// no callbacks.
		if (!String.IsNullOrEmpty(onStartCallbackName)) {
			controlTable.Add("onstarttarget", onStartTarget);
			controlTable.Add("onstart", onStartCallbackName);
		}
		if (!String.IsNullOrEmpty(onCompleteCallbackName)) {
			controlTable.Add("oncompletetarget", onCompleteTarget);
			controlTable.Add("oncomplete", onCompleteCallbackName);					
		}
		// Only Rotate and PunchScale start a tween; None, MoveTo and ScaleTo leave the sprite at
		// its reset pose.
		switch(type) {
			case AnimType.Rotate:				
				sprite.transform.localEulerAngles = new Vector3(0f,0f,-amount);
				controlTable.Add("z", amount);
				controlTable.Add("time", 1.0f);
				controlTable.Add("islocal", true);		
				controlTable.Add("looptype", loopType);
				controlTable.Add("easetype", easeType);
				iTween.RotateTo(sprite, controlTable);
				break;
			case AnimType.PunchScale:
				controlTable.Add("amount", Vector3.one * 1.5f);
				controlTable.Add("time", 1.5f);
				controlTable.Add("islocal", true);
				controlTable.Add("ignoretimescale", true);
				controlTable.Add("looptype", iTween.LoopType.none);
				controlTable.Add("easetype", iTween.EaseType.easeInBounce);
				iTween.PunchScale(sprite, controlTable);
				break;
		}		
	}
	
	#endregion
	
}
