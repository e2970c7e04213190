using UnityEngine;

/// <summary>
/// Updater for our sounds and music volume.
/// </summary>
public class SoundMusicUpdater : MonoBehaviour
{
    private UIProgressBar uiProgress;
    public GameObject soundBar;
    public GameObject musicBar;
    /// <summary>
    /// Set again in Start. Nothing else here reads it.
    /// </summary>
    private bool justLoaded = true;

    private void Start()
    {
        justLoaded = true;
        // Looks for our current volume in SoundManager and pushes it to the slider bar.
        uiProgress = soundBar.GetComponent<UIProgressBar>();
        uiProgress.value = SoundManager.sfxVolumen;

        //Looks for our current volume in Music Manager and pushes it to the slider bar.
        NewMusicManager instance = NewMusicManager.Instance;
        uiProgress = musicBar.GetComponent<UIProgressBar>();
        // Reads the music volume from the static music manager. The Instance access before it
        // seems to be needed to create that manager first.
        uiProgress.value = NewMusicManager.mxManager.mxVolumen;
    }


    /// <summary>
    /// Pushes our new settings into SoundManager or MusicManager whenever our slider is moved.
    /// </summary>
    /// <param name="barName">The name of our GameObject that has it's OnClick attacked to</param>
    public void pushVolumenUpdate(string barName)
    {
        // The case strings must match the slider GameObject names set in the inspector's On Click.
        // Other names are only logged.
        switch (barName)
        {
            case ("Bar_SoundVolumen"):
                // UIProgressBar.current is the NGUI bar that raised this event, so this is only
                // valid inside its callback.
                Singleton<SoundManager>.Instance.volumenUpdate(UIProgressBar.current.value);
                break;

            case ("Bar_MusicVolumen"):
                NewMusicManager.mxManager.volumenUpdate(UIProgressBar.current.value);
                break;

            default:
                Debug.Log("SOUND: Something went wrong! Check button reference 'On Click' in UIBUtton");
                break;

        }
    }

    public void playSound(GameObject gameObj)
    {
    }


}
