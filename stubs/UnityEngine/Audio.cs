// Stand-in for Unity's AudioClip and AudioSource: no sound is made, but a source "plays" for its clip's length
// (forever if looping) and one-shots for theirs, reckoned from the engine clock (Time.unscaledTime) when asked.
// Clips are placeholders that last 1 second.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length => 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        static float Now => Time.unscaledTime;
        float startedAt;                              // clock time at which the clip started
        bool playing;
        float oneShotsEnd = float.NegativeInfinity;   // when the last one-shot ends

        // Host hook (the start program's prints): called with the source and clip whenever a clip starts (Play, PlayOneShot).
        public static Action<AudioSource, AudioClip> HostPlayed;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        bool Live => enabled && gameObject != null && gameObject.activeInHierarchy;

        public bool isPlaying => Live && (Now < oneShotsEnd || playing && clip != null && (loop || Now - startedAt < clip.length));

        public void Play()
        {
            if (!Live) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = true; startedAt = Now;
            if (clip != null) HostPlayed?.Invoke(this, clip);
        }
        public void Stop() { playing = false; oneShotsEnd = float.NegativeInfinity; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null || !Live) return;
            oneShotsEnd = Math.Max(oneShotsEnd, Now + clip.length);
            HostPlayed?.Invoke(this, clip);
        }
    }
}
