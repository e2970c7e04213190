/*
 * When a press is released (isDown false), plays soundName through SoundManager, optionally at
 * NewMusicManager's music volume.
 */
using UnityEngine;

public class PlaySoundOnRelease : MonoBehaviour
{
    public bool useMusicVolume;
    public string soundName = SFXNames.GeneralCompletionFX;

    void OnPress(bool isDown)
    {
        if (!isDown)
        {
            if(useMusicVolume)
            {
                SoundManager.Instance.PlayFX(soundName, NewMusicManager.Instance.mxVolumen);
            }
            else
            {
                SoundManager.Instance.PlayFX(soundName);
            }
            
        }
    }
}
