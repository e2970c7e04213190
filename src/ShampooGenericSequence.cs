using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shampoo step played with a ShampooObject bottle: the bottle shows on Init and adds a bubble
/// for each spot it lathers (it parents them here and calls OnBubbleCreated). When the pet's
/// numBubblesToCover is reached the bottle hides, the bubbles go to the rinse step and the game
/// moves on.
/// </summary>
public class ShampooGenericSequence : PetVetGameStepBase
{
	public ShampooObject shampooBottle;
	public RinseSequence rinseSequenceRef;
	public List<GameObject> bubbles = new List<GameObject>();

	bool complete;

	public override void Init()
	{
		base.Init();
		if (!Skip)
		{
			bubbles = new List<GameObject>();
			complete = false;
			shampooBottle.Show(this);
		}
	}

	public void OnBubbleCreated()
	{
		if (!complete && bubbles.Count >= PetVetGameManager.Instance.petDisplayObject.numBubblesToCover)
			OnStepComplete();
	}

	public override void OnStepComplete()
	{
		complete = true;
		base.OnStepComplete();
		shampooBottle.Hide();
		rinseSequenceRef.bubbles = bubbles;
		PetVetGameManager.Instance.StepGameState();
	}
}
