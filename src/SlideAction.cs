/*
 * Start shows the indicator object that matches SwipeDirection. Once Success is true and
 * AwardAtEnd is non-empty, Update destroys this object.
 */
using UnityEngine;

public class SlideAction : MonoBehaviour {
	
	public bool Success = false;
	
	private Vector3 StartPosition;
	public int SwipeAmount;

	public string AwardAtEnd;
	
	public string SwipeDirection = "up";
	
	public GameObject UpObject;
	public GameObject DownObject;
	public GameObject LeftObject;
	public GameObject RightObject;

	public string upSoundEffect;
	public string downSoundEffect;
	public string leftSoundEffect;
	public string rightSoundEffect;
	
	// Use this for initialization
	void Start () {
		// "left" is tested in its own if, followed by the up/right/down chain. Any other string
		// activates no indicator.
		if(SwipeDirection == "left")
			LeftObject.SetActive(true);
		if(SwipeDirection == "up")
			UpObject.SetActive(true);
		else if (SwipeDirection == "right")
			RightObject.SetActive(true);
		else if (SwipeDirection == "down")
			DownObject.SetActive(true);
		
	}
	
	
	void Update()
	{
		if(!Success)
		{
		}
		else
		{
			if(AwardAtEnd != null && AwardAtEnd != string.Empty)
			{
				Destroy(gameObject);
			}
		}
	}
	
}
