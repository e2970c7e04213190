/*
 * Disables the Animator on Awake and re-enables it after a random 0 to 5 seconds, so copies of
 * this object start animating at different times.
 */
using System;
using System.Collections;
using UnityEngine;

public class StartAnimationAfterTime : MonoBehaviour 
{
	private Animator animator;

	void Awake()
	{
		animator = GetComponent<Animator>();
        float randDelay = UnityEngine.Random.Range(0, 5f);

        if(animator != null)
    		animator.enabled = false;

		StartCoroutine(WaitThenEnable(randDelay));
	}

	IEnumerator WaitThenEnable(float time)
	{
		yield return new WaitForSeconds(time);

        if(animator != null)
		    animator.enabled = true;
	}
}
