/*
 * Replays a non-looping sprite animation with a pause of timeBetweenAnimations between runs,
 * keeping the sprite hidden until the first run. Enabling the object restarts the cycle, and the
 * first run plays at once when bPlayOnAwake is set.
 */
using System.Collections;
using UnityEngine;

public class TimedSpriteAnim : MonoBehaviour
{
	private UISprite 			sprite;
	private UISpriteAnimation 	spriteAnim;
	
	public  float 				timeBetweenAnimations;
	private bool 				isWaitingToPlay;
	public  bool 				bPlayOnAwake;

	void OnEnable()
	{
		sprite = GetComponent<UISprite>();
		spriteAnim = GetComponent<UISpriteAnimation>();

		sprite.enabled = false;
		spriteAnim.loop = false;
		spriteAnim.enabled = false;
		
		if (bPlayOnAwake)
			Play();
		else
			StartCoroutine(WaitThenPlay());
	}

	void Update()
	{
		if (spriteAnim != null)
		{
			// isWaitingToPlay stops Update from starting another wait every frame while one is
			// already pending.
			if (!spriteAnim.isPlaying && !isWaitingToPlay)
				StartCoroutine(WaitThenPlay());
		}
	}

	private IEnumerator WaitThenPlay()
	{
		isWaitingToPlay = true;
		yield return new WaitForSeconds(timeBetweenAnimations);
		this.Play();
	}
	
	private void Play()
	{
		sprite.enabled = true;
		spriteAnim.enabled = true;
		
		spriteAnim.Reset();
		
		isWaitingToPlay = false;
	}
}
