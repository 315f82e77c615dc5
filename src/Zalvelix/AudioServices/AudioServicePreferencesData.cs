/*
 * ScriptableObject holding master mute, master volume and named audio preferences, persisted in
 * PlayerPrefs. On enable it loads the stored values and pushes mute and volume to AudioListener;
 * on disable it saves them back. Each named preference keeps a current and a default value and
 * uses its dictionary key as its PlayerPrefs key.
 */
namespace Zalvelix.AudioServices {
    [UnityEngine.CreateAssetMenu(fileName = "Audio Service Preferences", menuName = "ScriptableObject Asset/ZalveLix/Audio Service/Preferences")]
    public class AudioServicePreferencesData : UnityEngine.ScriptableObject {

        public bool mute = false;
        public float masterVolume = 1;

        public AudioPlayerPreferencesDictionary audioPreferences;

        private void OnEnable() {
            Load();
            // Mute is applied as AudioListener.pause, so muting stops playback instead of setting
            // volume to 0.
            UnityEngine.AudioListener.pause = this.mute;
            UnityEngine.AudioListener.volume = this.masterVolume;
        }

        private void OnDisable() {
            Save();
        }

        private void OnValidate() { }

        public void Save() {
            UnityEngine.PlayerPrefs.SetFloat("MasterVolume", masterVolume);
            UnityEngine.PlayerPrefs.SetInt("MasterMute", (this.mute) ? 1 : 0);
            // Each entry writes its current value under its own dictionary key.
            audioPreferences.ForEach(kvp => kvp.Value.Save(kvp.Key));
        }

        public void Load() {
            // With nothing stored, volume is 1 and mute is off; mute is stored as 1 or 0, and any
            // positive stored value reads as muted.
            this.masterVolume = UnityEngine.PlayerPrefs.GetFloat("MasterVolume", 1);
            this.mute = (UnityEngine.PlayerPrefs.GetInt("MasterMute", 0) > 0);
            // Each preference falls back to its own serialized default when its key is absent.
            audioPreferences.ForEach(kvp => kvp.Value.Load(kvp.Key));
        }

        /// <summary>
        /// An unknown key is ignored, and a new value stays in memory until Save runs.
        /// </summary>
        public void SetValue(string key, float value) {
            AudioPreference a = null;
            if (audioPreferences.TryGetValue(key, out a))
                a.Current = value;
        }

        public float GetValue(string key) {
            AudioPreference a = null;
            if (audioPreferences.TryGetValue(key, out a))
                return a.Current;
            // -1 marks a key that has no preference.
            return -1;
        }

        [System.Serializable]
        public class AudioPlayerPreferencesDictionary : ValraRia.Collections.SerializableDictionary<string, AudioPreference> {
            public AudioPlayerPreferencesDictionary() : base("Key", "Value", "New Key") { }
            /// <summary>
            /// Does the same per-entry work as the outer Load and Save, without touching the master
            /// values.
            /// </summary>
            public void Load() {
                ForEach(kvp => kvp.Value.Load(kvp.Key));
            }
            public void Save() {
                ForEach(kvp => kvp.Value.Save(kvp.Key));
            }
        }

        [System.Serializable]
        public class AudioPreference {

            [UnityEngine.SerializeField]
            private float m_defaultValue;

            [UnityEngine.SerializeField]
            private float m_currentValue;

            public float Current { get { return m_currentValue; } set { m_currentValue = value; } }

            public void Load(string key) {
                m_currentValue = UnityEngine.PlayerPrefs.GetFloat(key, m_defaultValue);
            }

            public void Save(string key) {
                UnityEngine.PlayerPrefs.SetFloat(key, m_currentValue);
            }

            /// <summary>
            /// Sets the current value and writes it in one call.
            /// </summary>
            public void Save(string key, float value) {
                m_currentValue = value;
                Save(key);
            }
        }

    }
}
