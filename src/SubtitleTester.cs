/*
 * Draws three IMGUI buttons labelled 1 to 3, and each click asks the SoundManager singleton to
 * play one voice-over clip; Start caches the SubtitleController instance.
 */
using UnityEngine;

using Ramjet;

public class SubtitleTester : MonoBehaviour {

    private SubtitleController subtitleController;

	// Use this for initialization
	void Start () 
    {
        subtitleController = SubtitleController.Instance;
	}
	
	void OnGUI () 
    {
        if (GUILayout.Button("1"))
        {
            SoundManager.Instance.PlayVO(VONames.AddWetToDryPhase);
        }

        if (GUILayout.Button("2"))
        {
            SoundManager.Instance.PlayVO(VONames.DryPhase);
        }

        if (GUILayout.Button("3"))
        {
            SoundManager.Instance.PlayVO(VONames.WetPhase);
        }
	}
}
