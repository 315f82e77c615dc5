// Stand-in for UnityEngine (engine): AudioSource, AudioClip, AudioListener, Animator family, AnimationClip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    // Nothing is heard: a source "plays" for its clip's length of unscaled game time (forever while looping);
    // time stops at the clip's length when it does not loop.
    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float start, pausedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        float Elapsed => (paused ? pausedAt : Time.unscaledTime) - start;
        float Length => clip == null ? 0f : clip.length / Math.Max(Math.Abs(pitch), 1e-6f);
        public bool isPlaying => playing && !paused && clip != null && (loop || Elapsed < Length);
        public float time
        {
            get
            {
                if (clip == null || clip.length <= 0 || !playing) return 0f;
                float t = Elapsed * Math.Abs(pitch);
                return loop ? t % clip.length : Math.Min(t, clip.length);
            }
            set { start = (paused ? pausedAt : Time.unscaledTime) - value / Math.Max(Math.Abs(pitch), 1e-6f); }
        }
        public void Play() { playing = true; paused = false; start = Time.unscaledTime; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.unscaledTime; } }
        public void UnPause() { if (paused) { paused = false; start += Time.unscaledTime - pausedAt; } }
        /// <summary>
        /// Does nothing and leaves isPlaying and time unchanged, where Unity plays the clip once
        /// over whatever the source is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class RuntimeAnimatorController : Object { }

    // Holds its parameters; no states or clips are evaluated.
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public static int StringToHash(string name) => name == null ? 0 : Shader.PropertyToID("Animator:" + name);
        T Get<T>(int id) => parameters.TryGetValue(id, out var v) && v is T t ? t : default;
        public bool GetBool(string name) => Get<bool>(StringToHash(name));
        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
        public float GetFloat(string name) => Get<float>(StringToHash(name));
        public void SetFloat(string name, float value) => parameters[StringToHash(name)] = value;
        /// <summary>
        /// Stays true until ResetTrigger, since no transition ever consumes it as Unity's state
        /// machine would.
        /// </summary>
        public void SetTrigger(int id) => parameters[id] = true;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void ResetTrigger(string name) => parameters[StringToHash(name)] = false;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        /// <summary>
        /// Leaves the object untouched, unlike Unity, which poses it as the clip is at that time.
        /// </summary>
        public void SampleAnimation(GameObject go, float time) { }
    }
}
