/*
 * A game step that, on Init, spawns only the first extra prefab under the UI root, plays an
 * optional sound, and then slides the popup in after a delay. Close slides the popup out. When
 * that tween ends, StepComplete destroys the spawned items, hides the popup and advances the game
 * state.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessagePopupSequence : PetVetGameStepBase 
{
	public GameObject						popup;
	public List<GameObject>					additionalSpawns = new List<GameObject>();
	public string							additionalSFX;
	public List<GameObject>					SpawnedItems = new List<GameObject>();
	public float							delay;

	public override void Init ()
	{
		if (additionalSpawns.Count > 0)
		{
			GameObject spawn = GameObject.Instantiate(additionalSpawns[0], PetVetGameManager.Instance.UIRoot.transform);
			spawn.transform.localScale = Vector3.one;
			spawn.transform.localPosition = Vector3.zero;
			spawn.transform.localRotation = Quaternion.Euler(Vector3.zero);
			SpawnedItems.Add(spawn);
		}

		if (additionalSFX.Length > 0)
		{
			SoundManager.Instance.PlayFX(additionalSFX, false);
		}

		base.Init ();

		// we don't show messages in petmania
		if (!PetVetGameManager.Instance.isPetManiaTask)
		{
			Intro(delay); 
		}
		else
		{
			StepComplete();
		}
	}

	void Intro(float delay)
	{
		popup.SetActive (true);

		iTween.MoveTo (popup, iTween.Hash ("islocal", true, "y", 0, "time", 0.75f, "delay", delay, "easeType", "easeInOutQuad"));
	}

	public void Close()
	{
		// iTween calls StepComplete by name on this object, so renaming that method would break
		// completion.
		iTween.MoveTo (popup, iTween.Hash ("islocal", true, "y", -1000, "time", 0.75f, "easeType", "easeInOutQuad", "oncompletetarget", this.gameObject, "onComplete", "StepComplete"));
	}

	void StepComplete()
	{
		foreach (var item in SpawnedItems)
		{
			Destroy(item);
		}

		popup.SetActive (false);
		PetVetGameManager.Instance.StepGameState ();
	}
}
