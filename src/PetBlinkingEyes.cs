/*
 * Blinks the eyes sprite: frames 1 to maxFrame and back, then the sprite is hidden and a random 2
 * to 6 second wait begins before the next blink. Squint stops blinking and holds squintFrame until
 * StopSquint hides it.
 */
using System;
using System.Collections;
using UnityEngine;


public class PetBlinkingEyes : MonoBehaviour
{
	public string animPrefix;
	public int maxFrame = 2;
	public int squintFrame = 1;

	private UISprite sprite;
	private float minDelay = 2f;
	private float maxDelay = 6f;
	private float delayBetweenBlinks;
	private int currFrame = 1;
	private float timeBetweenFrames = 0.05f;
	
	void Awake()
	{
		sprite = GetComponent<UISprite>();
	}

	void OnDisable()
	{
		StopCoroutine("BlinkRoutine");
	}
	
	public void StartBlink()
	{
		currFrame = 1;
		sprite.enabled = true;
		delayBetweenBlinks = UnityEngine.Random.Range(minDelay, maxDelay);

		// The coroutine is started and stopped by name because StopCoroutine with a string only
		// stops coroutines started with that string.
		StopCoroutine("BlinkRoutine");
		StartCoroutine("BlinkRoutine");
	}
	
	public void StopBlink()
	{
		StopCoroutine("BlinkRoutine");
		sprite.enabled = false;
	}

	public void Squint()
	{
		StopCoroutine("BlinkRoutine");
		sprite.enabled = true;
		sprite.spriteName = animPrefix + "_0" + squintFrame;
	}

	public void StopSquint()
	{
		sprite.enabled = false;
	}
	
	IEnumerator BlinkRoutine()
	{
		while (currFrame <= maxFrame)
		{
			// Sprite names are animPrefix, "_0" and the frame number, so frame 2 gives animPrefix
			// + "_02". With maxFrame 2, the frames shown are 1, 2, 2, 1, each for 0.05 seconds.
			sprite.spriteName = animPrefix + "_0" +  currFrame;
			yield return new WaitForSeconds(timeBetweenFrames);
			
			currFrame++;
		}
		
		currFrame = maxFrame;

		while (currFrame >= 1)
		{
			sprite.spriteName = animPrefix + "_0" +  currFrame;
			yield return new WaitForSeconds(timeBetweenFrames);
			
			currFrame--;
		}
		
		sprite.enabled = false;
		
		yield return new WaitForSeconds(delayBetweenBlinks);
		StartBlink();
	}
}
