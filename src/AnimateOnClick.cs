/*
 * Sets the Animator's "Animate" trigger each time this object is clicked.
 */
using UnityEngine;


public class AnimateOnClick : MonoBehaviour
{
	private Animator animator;

	void Awake()
	{
		animator = GetComponent<Animator>();
	}

	public void OnClick()
	{
		animator.SetTrigger("Animate");
	}
}
