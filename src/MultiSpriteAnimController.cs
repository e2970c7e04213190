/*
 * Runs a group of sprite animations that share one fade. Start configures them with random start
 * frames and leaves them hidden and disabled. Show enables them and fades in; Hide fades out and
 * disables them when the fade ends.
 */
using System;
using UnityEngine;

public class MultiSpriteAnimController : MonoBehaviour
{
	public  UISpriteAnimationCustom[] 	sprites;
	public  int maxFrames = 9;
	public  int fps = 24;
	public  bool loop = true;
	
	public  string prefix;
	public  bool snap;
	
	public  float maxAlpha = 0.25f;
	public  float fadeSpeed = 0.25f;
	
	private  UIWidget widget;
	
	private bool bShowing;
	
	void Start ()
	{
        if (sprites == null || sprites.Length == 0)
        {
            sprites = GetComponentsInChildren<UISpriteAnimationCustom>();
        }
		widget = GetComponent<UIWidget>();
		widget.alpha = 0f;
		
		Init();
	}
	
	public void Init()
	{
		for (int i = 0, imax = sprites.Length; i < imax; i++)
		{
			sprites[i].SetValues(fps, prefix, loop, snap);
			
			// Integer Random.Range excludes its upper bound, so with maxFrames 9 each animation
			// starts on a frame from 0 to 8, which keeps them out of step.
			sprites[i].SetStart(UnityEngine.Random.Range(0, maxFrames));
			
			sprites[i].enabled = false;
		}
	}
	
	public void  Show()
	{
		if (!bShowing)
		{
			for (int i = 0, imax = sprites.Length; i < imax; i++)
			{
				sprites[i].enabled = true;
			}
			
			TweenAlpha tween = TweenAlpha.Begin(gameObject, fadeSpeed, maxAlpha);
			// Clearing onFinished drops a DisableAnims callback that an earlier Hide left on the
			// tween, so a Show during a fade-out keeps its animations running.
			tween.onFinished.Clear();
			
			bShowing = true;
		}
	}
	
	public void  Hide()
	{
		if (bShowing)
		{
			bShowing = false;
			
			TweenAlpha tween = TweenAlpha.Begin(gameObject, fadeSpeed, 0f);
			tween.onFinished.Clear();
			// The callback is bound by method name, so DisableAnims must keep that name.
			EventDelegate.Add(tween.onFinished, new EventDelegate(this, "DisableAnims"));
		}
	}

	public void DisableAnims()
	{
		for(int i = 0, imax = sprites.Length; i < imax; i++)
		{
			sprites[i].enabled = false;
		}
	}
}
