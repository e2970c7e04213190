/*
 * Scales the object uniformly to percentageScale / 10, so 10 gives scale 1 and 15 gives 1.5.
 */
using UnityEngine;

public class ScalableTaskObject : MonoBehaviour {
	
	public int percentageScale;
	public int startPercentageScale;
	public int maxPercentageScale;
	
	// Use this for initialization
	void Start () {
		percentageScale = startPercentageScale;
		
		float localScale = ((float)startPercentageScale/10f);
		transform.localScale = new Vector3(localScale, localScale,localScale);	
	}
	

	public void IncrementStep(int incrementAmount)
	{
		// The maximum is checked before adding, so the value can pass it: with 18, max 20 and +5
		// the result is 23 (scale 2.3).
		if(percentageScale < maxPercentageScale)
			percentageScale += incrementAmount;
		
		float incrementX = (float)percentageScale/10f;
		
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(incrementX, incrementX, incrementX), 
																		  "time", .5f, 
																		  "easeType", iTween.EaseType.easeInOutQuad));
	}
	
}
