/*
 * Sets the Animator's "Animate" trigger repeatedly, waiting a new random 1 to 5 seconds before
 * each one.
 */
using System;
using System.Collections;
using UnityEngine;


public class RandomAnimationPlay : MonoBehaviour 
{
	private Animator animator;
	private float minDelay = 1.0f;
	private float maxDelay = 5.0f;
	private float delayBetweenShow;

	void Awake()
	{
		animator = GetComponent<Animator>();
		delayBetweenShow = UnityEngine.Random.Range(minDelay, maxDelay);
		StartCoroutine(WaitThenSetTrigger());
	}
	
	IEnumerator WaitThenSetTrigger()
	{
		yield return new WaitForSeconds(delayBetweenShow);
		animator.SetTrigger("Animate");
		delayBetweenShow = UnityEngine.Random.Range(minDelay, maxDelay);
		// Each wait chains a fresh coroutine, and the chain continues only while the object itself
		// is active.
		if (gameObject.activeSelf)
		{
			StartCoroutine(WaitThenSetTrigger());
		}
	}
}
