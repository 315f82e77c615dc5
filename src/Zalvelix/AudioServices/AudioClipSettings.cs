/*
 * Serializable clip set that configures an AudioSource with a randomly chosen clip, a random
 * volume and pitch from inspector-editable ranges, and its loop flag.
 */
namespace Zalvelix.AudioServices {
    [System.Serializable]
    public class AudioClipSettings {
        [UnityEngine.SerializeField]
        private UnityEngine.AudioClip[] audio;
        public bool loop;
        public ValraRia.API.RangeFloat volumeRange = new ValraRia.API.RangeFloat(0.9f, 1.1f, 0f, 2f);
        public ValraRia.API.RangeFloat pitchRange = new ValraRia.API.RangeFloat(0.8f, 1.2f, 0f, 2f);

        public UnityEngine.AudioSource InjectAudioSource(UnityEngine.AudioSource source) {
            // A missing or destroyed source returns null and nothing is set.
            if (!source) return null;
            source.clip = GetRandomClip();
            source.volume = volumeRange.Random;
            source.pitch = pitchRange.Random;
            source.loop = loop;
            return source;
        }

        public UnityEngine.AudioClip GetRandomClip() {
            if (audio == null || audio.Length < 1) return null;
            if (audio.Length == 1) return audio[0];
            // Integer Range excludes its maximum, so i runs from 0 to Length-1; a null entry at i
            // yields null rather than another pick.
            var i = UnityEngine.Random.Range(0, audio.Length);
            if (!audio[i]) return null;
            return audio[i];
        }
    }
}
