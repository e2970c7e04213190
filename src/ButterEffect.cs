/*
 * On Awake, the object grows slightly and tilts back and forth. After wiggleDur seconds the scale
 * wiggle stops, objectToActivate is shown and this object fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ButterEffect : MonoBehaviour
{
	public GameObject objectToActivate;
	
	private TweenScale scaleTween;
	private TweenRotation tweenRot;
	
	private float wiggleSpeed = 0.25f;
	private float wiggleDur = 1f;
	
	private UITexture itemTexture;
	
	void Awake()
	{
		itemTexture = GetComponent<UITexture>();
		WiggleEffect();
	}
	
	private void WiggleEffect()
	{
		// Each half cycle lasts wiggleSpeed seconds; the scale target is the current scale plus
		// 0.075 on each axis, and the rotation target is 10 degrees about z.
		scaleTween = TweenScale.Begin(gameObject, wiggleSpeed, transform.localScale + new Vector3(0.075f, 0.075f, 0.075f));
		scaleTween.style = UITweener.Style.PingPong;
		
		tweenRot = TweenRotation.Begin(gameObject, wiggleSpeed, Quaternion.Euler(new Vector3(0, 0, 10)));
		tweenRot.style = UITweener.Style.PingPong;
		
		StartCoroutine(WiggleHold());
	}
	
	IEnumerator WiggleHold()
	{
		yield return new WaitForSeconds(wiggleDur);
		
		scaleTween.enabled = false;
		objectToActivate.SetActive(true);

		TweenAlpha.Begin(this.gameObject, wiggleSpeed, 0f);
	}
}
