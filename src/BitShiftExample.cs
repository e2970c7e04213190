/*
 * Buttons shift a stored int left or right by one or two bits and show the result.
 */
using UnityEngine;

public class BitShiftExample : MonoBehaviour {

	private int value = 1;

	void OnGUI()
	{
		if (GUILayout.Button("<<1"))
		{
			value = value << 1;
		}
		if (GUILayout.Button(">>1"))
		{
			// For example, 1 >> 1 is 0, and once the value is 0 no shift changes it.
			value = value >> 1;
		}
		
		if (GUILayout.Button("<<2"))
		{
			value = value << 2;
		}
		if (GUILayout.Button(">>2"))
		{
			value = value >> 2;
		}
		GUILayout.Label("Value: " + value);
	}
}
