/*
 * Spins the object about the negative z axis by speedOfRotation degrees each physics step;
 * SlowDown lowers the speed by two per second until it reaches zero.
 */
using UnityEngine;
using System.Collections;

public class RotateObject : MonoBehaviour {

	public float speedOfRotation;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void FixedUpdate()
	{
		transform.Rotate(Vector3.back * speedOfRotation);
	}
	
	public void SlowDown () 
	{
		StartCoroutine(SlowDownRoutin());
		
	}
	
	IEnumerator SlowDownRoutin()
	{
		while(speedOfRotation > 0)
		{
			speedOfRotation -= Time.deltaTime * 2;
			yield return null;
		}
		yield return null;
		speedOfRotation = 0f;
	}
}
