/*
 * Shows and hides tutorial hints. ShowHint maps a step to its hint objects, can move them, toggles
 * them, and tints or clears the background along with them. ShowSparklePointToPoint flies a
 * sparkle along a curved three-point path, and HideSparkle deactivates it when that tween
 * completes.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetVetTutorialManager : MonoBehaviour 
{
	public GameObject scaleIndicator;
	public GameObject rotateIndicator;
	public GameObject tutorialObject;
	public GameObject bandageHint;
	public GameObject sideToSideHint;
	public GameObject petHint;
	public GameObject backgroundToTint;
	/// <summary>
	/// Stands for "no position given". Only its x of -10000 is compared, so any position with that
	/// x is treated as absent.
	/// </summary>
	public static Vector3 defaultVec = new Vector3(-10000, 0, 0);
	/// <summary>
	/// The dark gray target color for the background while a hint is showing.
	/// </summary>
	private Color backgroundTint = new Color(50 / 255.0f, 50 / 255.0f, 50 / 255.0f);
	private float fadeInDur = 1.1f;
	private float fadeOutDur = 0.45f;

	public enum eStep {BANDAGE, SHAMPOO, DECORATION, PETTING};
	
	public void ShowHint(eStep step, bool bShow){
		ShowHint(step, bShow, defaultVec);
	}
	
	public void ShowHint(eStep step, bool bShow, Vector3 pos)
	{
		List<GameObject> toShow = new List<GameObject>();
		// A step with no case here leaves the list empty, so only the background changes.
		switch(step)
		{
		case eStep.BANDAGE:
			toShow.Add(bandageHint);
			break;
		case eStep.SHAMPOO:
			toShow.Add(sideToSideHint);
			break;
		case eStep.DECORATION:
			toShow.Add(scaleIndicator);
			toShow.Add(rotateIndicator);
			break;
		case eStep.PETTING:
			toShow.Add(petHint);
			break;
		}
		for(int i = 0, imax = toShow.Count; i < imax; ++i)
		{
			if(bShow && pos.x != defaultVec.x)//make sure that if we pass in a pos we don't pass in the default
			{
				toShow[i].transform.position = pos;
			}
			toShow[i].SetActive(bShow);
		}
		FadeBackground(bShow);
	}

	/// <summary>
	/// True tints the background and false clears it.
	/// </summary>
	public void FadeBackground(bool show)
	{
		if(show) {
			TweenColor.Begin(backgroundToTint, fadeInDur, backgroundTint);
		} else {
			TweenColor.Begin(backgroundToTint, fadeOutDur, new Color(1, 1, 1));
		}
	}

	public void ShowSparklePointToPoint(Vector3 start, Vector3 end, Vector3 midPointOffset)
	{
		// The path bends through the midpoint plus the offset: start (0,0,0), end (4,0,0) and
		// offset (0,2,0) give a middle point of (2,2,0).
		Vector3 middle = (start + end) / 2;
		middle += midPointOffset;
		tutorialObject.transform.position = start;
		tutorialObject.SetActive(true);
		Vector3[] vecPath = new Vector3[3] {start, middle, end};
		// The completion target points at this manager, so HideSparkle runs here after the 1
		// second delay and the 5.25 second flight.
		iTween.MoveTo (tutorialObject, iTween.Hash(
			"path", vecPath,
			"movetopath", false,
			"orienttopath", true,
			"delay", 1f,
			"looktime", 0.1f,
			"lookahead", 0.15f,
			"time", 5.25f,
			"islocal", false,
			"easeType", "easeOutBack",
			"oncompletetarget", gameObject,
			"oncomplete", "HideSparkle"
			));
	}

	public void HideSparkle()
	{
		tutorialObject.SetActive(false);
		// Destroying any iTween component still on the object clears it before the sparkle is
		// shown again.
		iTween tween = tutorialObject.GetComponent<iTween>();
		if (tween != null)
			Destroy(tween);
	}
}
