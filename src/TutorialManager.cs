/*
 * Runs the tutorial hints. In the start_Certificate state it dims the background and, after 4
 * seconds, starts a guided hand animation over the objects tagged TutorialTarget1 to
 * TutorialTarget3. That animation loops through iTween completion callbacks, MoveTutorial to
 * MoveStepTwo to MoveStepThree and back. Update stops it once the session holds at least one
 * ingredient. Notification events drive the other hints: the pouring tilt, scale and rotate hints,
 * the completion check, fireworks, and dimming or restoring the background.
 */
using UnityEngine;
using System.Collections.Generic;


public class TutorialManager : CSMonoBehaviour {
    public GameObject backgroundToTintDecor, backgroundToTint;
    public GameObject tutorialObject;
	public UITexture tiltObject;
	public UITexture scaleObject;
	public UITexture rotateObject;

    /// <summary>
    /// One-shot guard so EndDirections runs only the first time ingredients appear.
    /// </summary>
    private bool runTutorial = true;
	
    public List<GameObject> targets;
    public GameObject completedObject;
    public GameObject fireWorksObject;
    private bool doneScaleRotate = false;

	private void Start (){

		// The list is replaced here, so targets set in the inspector are discarded;
		// StartDryTutorial fills it later.
		targets = new List<GameObject>();
        if (GameObject.Find("GameController").GetComponent<GameControllerV2>().gameStateStart == GameControllerV2.GameState.start_Certificate)
        {
			Invoke("StartDryTutorial", 4.0f);	
        }
			
		NotificationCenter.Instance.SubscribeToEvent(NotificationNames.ShowPouring, this, ShowPouringHandler);
		NotificationCenter.Instance.SubscribeToEvent(NotificationNames.ShowScaleRotate, this, ShowScaleRotateHandler);
		NotificationCenter.Instance.SubscribeToEvent(NotificationNames.CompletedAction, this, CompletedActionHandler);
        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.ShowFireworks, this, ShowFireWorksHandler);
        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.DimBackground, this, DimBackgroundHandler);
        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.ReturnBackground, this, ReturnBackgroundHandler);
		
		if (GameObject.Find("GameController").GetComponent<GameControllerV2>().gameStateStart == GameControllerV2.GameState.start_Certificate)
		{
			Invoke("StartDryTutorial", 4.0f);
			
			// 90/255 is about 0.35, a grey tint for the opening dim; the later hints use 50/255,
			// about 0.2.
			TweenColor.Begin(backgroundToTint, 0.2f, new Color(90.0f/255.0f, 90.0f/255.0f, 90.0f/255.0f));
			
			tiltObject.gameObject.SetActive(false);
		}
	}
    private void DimBackgroundHandler(Dictionary<string, object> parms)
    {
        TweenColor.Begin(backgroundToTint, 0.5f, new Color(50f/255f, 50f/255f, 50f/255f));
    }
    private void ReturnBackgroundHandler(Dictionary<string, object> parms)
    {
		TweenColor.Begin(backgroundToTint, 0.5f, new Color(1f, 1f, 1f));   
    }
	private void ShowFireWorksHandler(Dictionary<string, object> parms)
    {
        fireWorksObject.gameObject.SetActive(true);
        fireWorksObject.GetComponentInChildren<ParticleSystem>().Play();
        Invoke("HideFireWorks", 5.35f);
    }

    private void HideFireWorks()
    {
        fireWorksObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// InputHandler posts CompletedAction when mixing first completes. The check is shown, punched
    /// for 2 seconds, and hidden by HideCheck at the same time.
    /// </summary>
    private void CompletedActionHandler(Dictionary<string, object> parms)
    {
        completedObject.gameObject.SetActive(true);
        iTween.PunchScale(completedObject, new Vector3(1.2f, 1.2f, 1.2f), 2.0f);
        Invoke("HideCheck", 2f);
    }

    private void ShowScaleRotateHandler(Dictionary<string, object> parms)
    {
        // Skipped once HideScaleRotate has set doneScaleRotate.
        if (!doneScaleRotate)
        {
			scaleObject.gameObject.SetActive(true);
			rotateObject.gameObject.SetActive(true);
			TweenColor.Begin(backgroundToTint, 1.1f, new Color(50.0f / 255.0f, 50.0f / 255.0f, 50.0f / 255.0f));
		}
    }

    private void HideCheck()
    {
        completedObject.gameObject.SetActive(false);
        // Removes the iTween component that the punch added to the check object.
        Destroy(completedObject.GetComponent<iTween>());
    }

    private void HideScaleRotate()
    {
		scaleObject.gameObject.SetActive(false);
		rotateObject.gameObject.SetActive(false);
        completedObject.gameObject.SetActive(false);
		TweenColor.Begin(backgroundToTint, 0.45f, new Color(1f, 1f, 1f));

		doneScaleRotate = true;
    }

	private void ShowPouringHandler(Dictionary<string, object> parms)
	{
		if(parms.ContainsKey("isRightRotating"))
		{ 
			// The value is matched as text in lowercase, so a bool true and the string "True" both
			// select this branch. A value containing neither word changes nothing.
			if(parms["isRightRotating"].ToString().ToLower().Contains("true"))
			{
				tiltObject.gameObject.SetActive(true);
				
				TweenColor.Begin(backgroundToTint, 0.7f, new Color(50.0f/255.0f, 50.0f/255.0f, 50.0f/255.0f));
				
				tiltObject.flip = UIBasicSprite.Flip.Nothing;
				// Rotating right shows the hint unflipped and tilting to -55 degrees; the left
				// case mirrors it with a horizontal flip and +55.
				tiltObject.gameObject.GetComponent<TweenRotation>().to = new Vector3(0,0,-55);
			}
			else if(parms["isRightRotating"].ToString().ToLower().Contains("false"))
			{
				tiltObject.gameObject.SetActive(true);
				TweenColor.Begin(backgroundToTint, 0.7f, new Color(50.0f/255.0f, 50.0f/255.0f, 50.0f/255.0f));

				
				tiltObject.flip = UIBasicSprite.Flip.Horizontally;
				tiltObject.gameObject.GetComponent<TweenRotation>().to = new Vector3(0,0,55);
			}
		}
		else
		{
			// With no isRightRotating key, the event is taken as the end of pouring: the
			// background is restored and the tilt hint hidden.
			TweenColor.Begin(backgroundToTint, 0.45f, new Color(1f, 1f, 1f));


			tiltObject.gameObject.SetActive(false);
		}
	}
	

	private void StartDryTutorial()
	{
		TweenColor.Begin(backgroundToTint, 0.7f, new Color(50.0f/255.0f, 50.0f/255.0f, 50.0f/255.0f));

        // A missing tag is skipped, which shifts later targets down the list. For example, without
        // TutorialTarget2, TutorialTarget3 becomes targets[1].
        GameObject target = GameObject.FindGameObjectWithTag("TutorialTarget1");
        if (target != null)
        {
			targets.Add(target);
        }

        target = GameObject.FindGameObjectWithTag("TutorialTarget2");
        if (target != null)
        {
			targets.Add(target);
        }
        target = GameObject.FindGameObjectWithTag("TutorialTarget3");
        if (target != null)
        {
			targets.Add(target);
        }

		Invoke("MoveTutorial", 0.6f);
    }

	private void MoveTutorial()
	{
        Debug.Log("MoveTutorial called");
        if (targets == null)
        {
            return;
        }

        // A path of two equal points moves the hand straight to the first target.
        if (targets.Count > 0 && targets[0] != null)
        {
            tutorialObject.SetActive(true);
            Vector3[] pathToUse = new Vector3[] { targets[0].transform.position, targets[0].transform.position };


            // The collider is off for the 1.25-second punch, which matches the delay before
            // reEnableCollider turns it back on.
            targets[0].GetComponent<Collider>().enabled = false;
			iTween.PunchScale(targets[0].gameObject, new Vector3(0.5f, 0.5f, 0.5f), 1.25f);
			Invoke("reEnableCollider", 1.25f);
            iTween.MoveTo(tutorialObject, iTween.Hash("path", pathToUse,
                "movetopath", true,

                "orienttopath", true, "looktime", 0.1f, "lookahead", 0.15f,
                "time", 1.25f,
                "islocal", false, "easeType", "easeOutBack",
               "oncompletetarget", gameObject, "oncomplete", "MoveStepTwo"));
        }
    }
	private void reEnableCollider()
	{
		if(targets[0] != null)
		{
			targets[0].GetComponent<Collider>().enabled = true;
		}
	}
	/// <summary>
	/// Assumes at least two targets were found, since targets[1] is read directly.
	/// </summary>
	private void MoveStepTwo()
	{
        tutorialObject.SetActive(true);


        if (targets[1] != null)
        {
            Vector3[] pathToUse = new Vector3[] { targets[1].transform.position, targets[1].transform.position};


            iTween.MoveTo(tutorialObject, iTween.Hash("path", pathToUse, 
                "movetopath", true,
                "orienttopath", false,
                "delay", 0f, "looktime", 0.2f, "lookahead", 0.25f,
                "time", 1.05f,
                "islocal", false, "easeType", "easeOutBack",
               "oncompletetarget", gameObject, "oncomplete", "MoveStepThree"));
        }
    }
	private void MoveStepThree()
	{
		// This is the average of the two positions, then nudged up 0.45 and
		// left 0.6 to bend the path.
		Vector3 midpoint = (targets[1].transform.position + targets[2].transform.position) * 0.5f;
		midpoint += Vector3.up * 0.45f;	
		midpoint += Vector3.left * 0.6f;
		
		Vector3[] pathToUse = new Vector3[]{targets[1].transform.position,midpoint, targets[2].transform.position} ;
		
		
		// With movetopath false the hand starts the curve from its current spot. Finishing calls
		// MoveTutorial, which repeats the sequence until EndDirections stops it.
		iTween.MoveTo(tutorialObject, iTween.Hash ("path", pathToUse,
				"movetopath", false,
				"orienttopath", true,
				"delay", 1f, "looktime", 0.1f, "lookahead" , 0.15f,
				"time", 5.25f,
				"islocal", false, "easeType", "easeOutBack",
				"oncompletetarget", gameObject, "oncomplete", "MoveTutorial"));
		
    }
	/// <summary>
	/// Stopping the tween also stops the completion callback chain, and cancelling the pending
	/// invokes prevents a restart.
	/// </summary>
	private void EndDirections()
	{
		TweenColor.Begin(backgroundToTint, 0.45f, new Color(1f, 1f, 1f));

		tutorialObject.SetActive(false);
		iTween.Stop(tutorialObject);
		CancelInvoke("StartDryTutorial");
		CancelInvoke("MoveTutorial");
	}
	private void Update()
	{
        if (runTutorial)
        {
            // Checked every frame until the first ingredient is added, which ends the directions.
            if (Singleton<GameSessionManager>.Instance.currentIngredients != null
                && Singleton<GameSessionManager>.Instance.currentIngredients.Count >= 1)
            {
                runTutorial = false;
                EndDirections();
            }

        }        
	}
}
// End of TutorialManager.cs
