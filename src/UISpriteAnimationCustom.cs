/*
 * Extends UISpriteAnimation so its base settings and starting frame can be set from code, as
 * MultiSpriteAnimController does for each of its animations.
 */
using UnityEngine;

public class UISpriteAnimationCustom : UISpriteAnimation {
	public int startFrame;
	public int maxFrame;
	
	public void SetValues(int fps, string prefix, bool loop, bool snap)
	{
		mFPS = fps;
		mPrefix = prefix;
		mLoop = loop;
		mSnap = snap;
	}
	
	public int GetMaxFrames()
	{
		return maxFrame;
	}
	
	public void SetStart(int frame)
	{
		mIndex = frame;
		startFrame = mIndex;
	}
	
	public void SetAlpha(float amt)
	{
		mSprite.alpha = amt;
	}
	
}
