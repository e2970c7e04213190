/*
 * Builds a row of empty star slots and, once the session reaches the completed phase, animates one
 * award per newly earned star into the next empty slot. The same handler listens to both the
 * session-end and key-ingredient events. completeStars counts the slots filled so far, so repeated
 * events only award stars earned since the last call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StarBarLogic : CSMonoBehaviour {

	public GameObject parent = null;
	public GameObject starPrefab = null;
	public GameObject starCompletedPrefab = null;
	public GameObject LargeStarPrefab = null;
	/// <summary>
	/// Local position of the first slot; later slots sit 100 units further right.
	/// </summary>
	public Vector3 startPos = new Vector3 (-368, -56, 0);
	List<Transform> starTargets;
	int completeStars;

	void Start ()
	{
        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.SessionEndPhase, this, AwardStarHandler);
        NotificationCenter.Instance.SubscribeToEvent(NotificationNames.KeyIngredientAdded, this, AwardStarHandler);

        starTargets = new List<Transform> ();
		SetupStars ();
	}

	void SetupStars ()
	{
		for(int i = 0; i < Constants.maxNumberOfStarsPerProduct; i++)
		{
			GameObject starSlot = NGUITools.AddChild(parent, starPrefab);
			// Slot i is placed at startPos.x + 100·i; with the default start, slots 0 to 2 land at
			// x = -368, -268 and -168.
			starSlot.transform.localPosition = new Vector3(startPos.x + 100 * i, startPos.y, startPos.z);

			starTargets.Add (starSlot.transform);
		}
	}

    private void AwardStarHandler(Dictionary<string, object> parms) 
    {
        // Events before CompletedPhase are ignored. Stars earned earlier are still awarded later,
        // because the handler compares against the total stars earned.
        if (Singleton<GameSessionManager>.Instance.gameState >= GameStates.CompletedPhase)
        {
            var starsEarned = Singleton<GameSessionManager>.Instance.GetCurrentStarsEarned();
            // One star is added per slot until completeStars catches up with starsEarned or the
            // slots run out.
            while (completeStars < starsEarned && completeStars < starTargets.Count)
            {
                // The coroutine gets completeStars + 1, so the slot index is the next empty slot.
                StartCoroutine(AddStar(completeStars + 1));
                completeStars++;
            }
        }
    }

	/// <summary>
	/// starValue is the 1-based slot number. StartCoroutine runs this body up to its first yield,
	/// so the check below sees completeStars before the caller increments it.
	/// </summary>
	IEnumerator AddStar (int starValue)
	{
        Debug.LogError("Need Updated Star Animation");
		if (completeStars < Constants.maxNumberOfStarsPerProduct)
		{
			Singleton<SoundManager>.Instance.PlayFX(SFXNames.GeneralCompletionFX, false);
			
			GameObject completedStar = NGUITools.AddChild (parent,  starCompletedPrefab);
			GameObject largeStar = NGUITools.AddChild (parent, LargeStarPrefab);
			completedStar.transform.localPosition = starTargets [starValue - 1].localPosition;
			
			completedStar.SetActive (false);
			largeStar.SetActive (true);
			
			// The large star starts at world (0, 0.5, 0) and fades in over 1.1 s. It is punched,
			// then shrunk to 0.2 after 1.5 s, and moves to the slot's local position after 1 s.
			largeStar.transform.position = new Vector3 (0, 0.5f, 0);
			
			largeStar.GetComponentInChildren<UITexture>().alpha = 0;
			TweenAlpha.Begin (largeStar.gameObject, 1.1f, 1);
			
			iTween.PunchRotation (largeStar, new Vector3 (0f, 0f, 440f), 1.25f);
			iTween.PunchScale (largeStar, new Vector3 (1.5f, 1.5f, 1.5f), 1.85f);
			iTween.ScaleTo ( largeStar, iTween.Hash("scale", new Vector3(0.2f, 0.2f, 0.2f), "delay", 1.5f, "time", 0.55f, "islocal", true, "easeType", "easeInOutBack"));
			
			iTween.MoveTo ( largeStar, iTween.Hash("position", starTargets [starValue - 1].localPosition, "delay", 1f, "time", 1.05f, "islocal", true, "easeType", "easeInOutBack", "oncompletetarget", gameObject, "oncomplete", "MoveStepThree"));
			
			// After 2 s the large star fades out and the completed star appears at 0.7 scale in
			// the slot, fading in over 0.5 s with a 2.85 s punch.
			yield return new WaitForSeconds (2);

			TweenAlpha.Begin (largeStar.gameObject, 0.5f, 0);
			
			completedStar.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
			completedStar.SetActive (true);
			UISprite tempSprite = completedStar.GetComponentInChildren<UISprite> ();
			tempSprite.alpha = 0;
			TweenAlpha.Begin (tempSprite.gameObject, 0.5f, 1);
			iTween.PunchScale (completedStar, new Vector3 (1.7f, 1.7f, 1.7f), 2.85f);
			completedStar.transform.localPosition = starTargets [starValue - 1].localPosition;
			
			yield return new WaitForSeconds (0.25f);
		}
	}

	void Update ()
	{
		
	}
}
