/*
 * Each frame that has at least one touch, passes the first touch, boxed as an object, to the
 * single callback. Subscribing again replaces the previous callback.
 */
using System;
using UnityEngine;

public class InputManager : MonoBehaviour 
{
	public			Action<object>	touch;

	void Start () 
	{
	}

	public void SubscribeToInputManager(Action<object> onTouch = null)
	{
		touch = onTouch;
	}

	void Update () 
	{
		if (Input.touchCount > 0)
		{
			Touch();
		}
	}

	void Touch()
	{
		if (touch != null)
		{
			touch(Input.GetTouch(0));
		}
	}
}
