/*
 * Holds two sound names; both event handler methods have empty bodies.
 */
using UnityEngine;

public class PlaySoundEvent : MonoBehaviour {

	public string soundNameToPlay;
	public string soundNameToPlay2;

	public void PlaySoundOnEvent()
	{
	}
	
	public void PlaySoundOnEvent2()
	{
	}
}
