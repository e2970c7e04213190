// Stand-in for Unity's AudioClip, AudioSource and AudioListener: no sound is made, but a source "plays" for its
// clip's length (divided by pitch; forever if looping) and one-shots for theirs, reckoned from the engine clock
// (Time.unscaledTime) when asked. A clip lasts 1 second unless made with AudioClip.Create.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; } = 44100;
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 1;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        static float Now => Time.unscaledTime;
        float startedAt, pausedAt = -1f;   // clock time at which time 0 of the clip was playing; pause position
        bool playing;
        float oneShotsEnd = float.NegativeInfinity;   // when the last one-shot ends

        // Host hook (the start program's prints): called with the source and clip whenever a clip starts (Play, PlayOneShot).
        public static Action<AudioSource, AudioClip> HostPlayed;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        bool Live => enabled && gameObject != null && gameObject.activeInHierarchy;
        float Duration => clip == null ? 0f : clip.length / Math.Max(Math.Abs(pitch), 1e-6f);

        public bool isPlaying
        {
            get
            {
                if (!Live) return false;
                return Now < oneShotsEnd || MainPlaying;
            }
        }
        bool MainPlaying => playing && pausedAt < 0f && clip != null && (loop || Now - startedAt < Duration);

        // Seconds into the clip.
        public float time
        {
            get
            {
                if (clip == null || !playing) return 0f;
                float t = (pausedAt >= 0f ? pausedAt : Now - startedAt) * Math.Abs(pitch);
                return loop ? t % clip.length : Math.Min(t, clip.length);
            }
            set
            {
                float at = value / Math.Max(Math.Abs(pitch), 1e-6f);
                if (pausedAt >= 0f) pausedAt = at; else startedAt = Now - at;
            }
        }

        public void Play()
        {
            if (!Live) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = true; pausedAt = -1f; startedAt = Now;
            HostPlayed?.Invoke(this, clip);
        }
        public void Stop() { playing = false; pausedAt = -1f; oneShotsEnd = float.NegativeInfinity; }
        public void Pause() { if (MainPlaying) pausedAt = Now - startedAt; }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !Live) return;
            oneShotsEnd = Math.Max(oneShotsEnd, Now + clip.length / Math.Max(Math.Abs(pitch), 1e-6f));
            HostPlayed?.Invoke(this, clip);
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
