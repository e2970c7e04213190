/*
 * Plays its tweens one after another each time it is enabled, splitting totalTweenDur evenly among
 * them.
 */
using System.Collections;
using UnityEngine;

public class MultiTweenObject : MonoBehaviour
{
	public UITweener[] tweens;
	
	public float totalTweenDur;

	private void OnEnable()
	{
		Go();
	}

	public void Go()
	{
		for(int i = 0; i < tweens.Length; i++)
		{
			tweens[i].ResetToBeginning();
			// With three tweens and totalTweenDur 1.5, each tween runs 0.5 seconds, and the
			// coroutine waits that long before starting the next.
			tweens[i].duration = totalTweenDur / tweens.Length;
		}
		
		StartCoroutine(RunTweens());
	}
	
	private IEnumerator RunTweens()
	{
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].PlayForward();

			yield return new WaitForSeconds(tweens[i].duration);
		}

		yield return null;
	}
}
