using UnityEngine;

public class ParallaxScrollView : MonoBehaviour {

	public UIScrollView scrollViewToParallax;
	
	public float parallaxFactor = 1.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Each frame the scroll view takes this object's local position times parallaxFactor; 0.5
		// moves it half as far.
		scrollViewToParallax.gameObject.transform.localPosition = this.transform.localPosition * parallaxFactor;
	}
	
}
