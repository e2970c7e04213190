/*
 * Keeps one persistent music player that plays clips from mxList by name on the attached
 * AudioSource. Awake or the Instance getter sets up the single instance, and Awake restores the
 * saved volume from PlayerPrefs. playMusicByName stops any running playback and starts the
 * playAndLoop coroutine. That coroutine relies on Update refreshing playingMusic each frame to
 * know when the source has gone quiet. Volume changes are written back to PlayerPrefs under the
 * same key that Awake reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewMusicManager : MonoBehaviour {

    public static NewMusicManager mxManager;
    public List<AudioClip> mxList;
    public bool mxON = true;
    public float mxVolumen = 0.5f;
    public bool playingMusic = false;

    public bool useIntroductoryMusic = false;

    public string IntroductoryMusicString = "";
    public string MusicToPlayInitially = "";

    protected static NewMusicManager _instance;

    //voice related
    public List<AudioClip> VO;
    public Object[] VOclipsObjects;

    public string musicClipName = "";    

    void Awake( )  {
        if ( _instance == null ) {
            _instance = this;
            mxVolumen = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
            volumenUpdate(mxVolumen);
            DontDestroyOnLoad( this );

        } else if ( this != _instance ) {
            Destroy( gameObject );
        }
        // This also runs for a duplicate that is about to be destroyed, but Instance returns the
        // surviving object, so mxManager still points at the kept manager.
        mxManager = Instance;

    }

    public static NewMusicManager Instance {
        get {
            if ( _instance == null ) {
                _instance = GameObject.FindObjectOfType<NewMusicManager>();
                if ( _instance == null ) {
                    // When no scene object has this component, a prefab is loaded from Resources;
                    // it must carry a NewMusicManager, or _instance stays null.
                    GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Audio/NewMusicManager"));
                    go.name = "NewMusicManager";
                    _instance = go.GetComponent<NewMusicManager>();
                }
                DontDestroyOnLoad( _instance.gameObject );
            }
            return _instance;

        }
    }

    void Update () {
        // This is refreshed every frame so playAndLoop can tell when a clip has ended; between
        // frames it can lag the real state of the source.
        playingMusic = GetComponent<AudioSource> ().isPlaying;
	}

    public void volumenUpdate(float volumen)
    {
        if (GetComponent<AudioSource>().volume != volumen)
        {
            GetComponent<AudioSource>().volume = volumen;
            mxVolumen = volumen;

            // The level is saved under the key Awake reads, so it survives restarts; an unchanged
            // value skips both the assignment and the save.
            PlayerPrefs.SetFloat ("MusicVolume", mxVolumen);
        }
    }

    /// <summary>
    /// Play music by name.
    /// </summary>
    /// <param name="clipName">Clip name.</param>
    public void playMusicByName( string clipName, bool loop = true, float delay = 0) {
        if (mxON)
        {
            musicClipName = clipName;
            // The previous coroutine and audio are stopped first so that two playAndLoop loops
            // never compete for the one AudioSource.
            stopAllMusic();
            StartCoroutine(playAndLoop(clipName, loop, delay));
        }
    }

    IEnumerator playAndLoop(string clipName, bool loop, float delay) {        
        
        //find clip to play in the list
        if (mxList.Exists (x => x.name == clipName)) {            
            
            while(true){

              // Right after stopAllMusic, playingMusic may still read true until the next Update,
              // so the loop yields a frame and plays once the flag is refreshed.
              if (!playingMusic)
              {
                GetComponent<AudioSource> ().clip = mxList.Find (x => x.name == clipName);
                GetComponent<AudioSource> ().Play ();
                playingMusic = true;

                // The coroutine waits one clip length. With loop true it goes round again and
                // replays as soon as playingMusic reads false; with loop false it ends after a
                // single play.
                yield return new WaitForSeconds(GetComponent<AudioSource> ().clip.length);
                  if(loop == false)
                  {
                      break;
                  }
              }
              yield return null;
            }
        } else {
            Debug.Log ("MUSICMANAGER: Sound requested not found. (" + clipName + ")");
        }
        yield return null;
    }

    /// <summary>
    /// Stop the music.
    /// </summary>
    public void stopAllMusic(){
        StopAllCoroutines();
        GetComponent<AudioSource> ().Stop ();
    }

    public bool CanPlayMusic()
    {
        return true;
    }

}
