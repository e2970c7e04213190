using UnityEngine;

public class BackgroundAspectRatioChange : MonoBehaviour 
{
	void Start () 
	{	
		//iPhone 4,4s are the only devices <2048
		if (Screen.width < 2048)
		{	
			// Screens narrower than 2048 pixels get a fixed 1370 by 1017 texture size.
			GetComponent<UITexture>().width = 1370;
			GetComponent<UITexture>().height = 1017;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
