/*
 * Fires an Animator trigger on the assigned object every two seconds for as long as it runs. Two
 * coroutines start each other in turn, and each ends right after starting the other, so only one
 * is ever pending.
 */
using UnityEngine;
using System.Collections;

public class AnimateOnCommand : MonoBehaviour
{
	public GameObject objectToAnimate;
	int animationInt;
	int animationInt2;

	// Use this for initialization
	void Start()
	{
		// Get the animation string as integers
		animationInt = Animator.StringToHash ("whisk_anim2");
		animationInt2 = Animator.StringToHash ("whisk_anim");

		// Starts the alternating chain. The first trigger fires two seconds after Start, and
		// objectToAnimate must carry an Animator because each step calls GetComponent on it.
		StartCoroutine(LoopAnimation());
	}

	IEnumerator LoopAnimation()
	{
		yield return new WaitForSeconds(2);

		objectToAnimate.GetComponent<Animator>().ResetTrigger("whisk_anim2");
		objectToAnimate.GetComponent<Animator>().SetTrigger("whisk_anim2_trigger");
		StartCoroutine(LoopAnimation2());
	}
		
	IEnumerator LoopAnimation2()
	{
		yield return new WaitForSeconds(2);

		objectToAnimate.GetComponent<Animator>().ResetTrigger("whisk_anim2");
		objectToAnimate.GetComponent<Animator>().SetTrigger("whisk_anim2_trigger");
		StartCoroutine(LoopAnimation());
	}
}
