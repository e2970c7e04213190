/*
 * Component with an empty score update hook.
 */
using UnityEngine;

public class ScoreUpdater : MonoBehaviour 
{
	public void updateScores()
	{
		
	}
}
