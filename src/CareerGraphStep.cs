/*
 * Holds the parts of one career graph step. HideStep deactivates every object in hideObjects and
 * leaves the other parts as they are.
 */
using UnityEngine;

public class CareerGraphStep : MonoBehaviour
{
	public UILabel countLabel;
	public UILabel titleLabel;
	public GameObject marker;
	public GameObject starIcon;
	public UITexture lineR;
	public GameObject[] hideObjects;
	public GameObject titleSparkle;
	public GameObject arrowMarker;
	
	
	public void HideStep ()
	{
			for (int i=0; i<hideObjects.Length; i++)
			{
				hideObjects [i].SetActive (false);
			}	
	}
}
