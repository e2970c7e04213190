/*
 * Holds inspector settings that name a music file and a sound file, each with a play flag.
 */
using UnityEngine;

public class PlayMeOnStart : MonoBehaviour
{
	public string mxFileName;
	public string sfxFileName;
	public bool playMusic = true;
	public bool playSound = true;

	// Use this for initialization
	void Start ()
	{
		if(playMusic)
		{
		}

		if (playSound)
		{
		}
	}
}
