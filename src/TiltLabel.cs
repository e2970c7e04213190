using UnityEngine;

/// <summary>
/// Readout showing the fixed 0.6 reference beside the live gyro attitude z.
/// </summary>
public class TiltLabel : MonoBehaviour {
	
	 float startingGyroZValue;

	// Use this for initialization
	void Start () 
	{
		startingGyroZValue = .6f;

	}
	
	// Update is called once per frame
	void Update () 
	{
		if((Input.gyro != null))
		{
			gameObject.GetComponent<UILabel>().text = startingGyroZValue  + ", " + Input.gyro.attitude.z.ToString();
		}
	}
}
