using UnityEngine;
using System.Collections.Generic;

public class PositionAnchor : MonoBehaviour {

	/*
		SHOULD BE ENOUGH TO USE THIS MONOBEHAVIOUR TO PLACE ANIMATED OBJECTS PROPERLY IN RELATION TO ANY ANIMATED ANCHORS
	*/
	public List<ResolutionManager.CSAspectRatio> aspectRatioVariables;
	
	public List<Vector3> positionVariables;
	public List<Vector3> scaleVariables;
	
	void Start()
	{
		Execute();
	}
	
	void Execute () 
	{
		// 999 means no match was found. With duplicate ratios the last match wins. Both lists need
		// an entry at that index.
		int index = 999;
		for (int i=0;i<aspectRatioVariables.Count;i++)
		{
			if (aspectRatioVariables[i] == ResolutionManager.CurrentAspectRatio())
			{
				index = i;
			}
		}
		
		if (index != 999)
		{
			transform.localPosition = positionVariables[index];
			transform.localScale = scaleVariables[index];
		}
		else
		{
			Debug.LogError("No matching aspect ratios found.");
		}
	}
}
