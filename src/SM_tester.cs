/*
 * Calls SoundManager once at start to fire an encouragement and queue three tutorial voice-over
 * clips in order.
 */
using UnityEngine;

public class SM_tester : MonoBehaviour
{
    void Start()
    {
        Singleton<SoundManager>.Instance.PlayRandomEncouragement();
        Singleton<SoundManager>.Instance.PlayVO(VONames.DryPhase);
        Singleton<SoundManager>.Instance.PlayVO(VONames.DryMixPhase);
        Singleton<SoundManager>.Instance.PlayVO(VONames.WetPhase);
    }
}
