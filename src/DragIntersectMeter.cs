/*
 * Each frame, shows a drag item's timer on the sibling FillMeter as elapsed over total time (1.5
 * of 3 gives 0.5) and copies its checking flag.
 */
using UnityEngine;

public class DragIntersectMeter : MonoBehaviour {

	public DragItem dragControl;
	FillMeter fillMeter;

	void Awake()
	{
		fillMeter = GetComponent<FillMeter>();
	}
	// Update is called once per frame
	void Update () {
		fillMeter.currFill = dragControl.dragElapsedTime / dragControl.dragTimerLength;
		fillMeter.bIsChecking = dragControl.bIsChecking;
	}
}
