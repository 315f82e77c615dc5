using UnityEngine;

namespace BE
{
    /// <summary>The old music manager's background music source (one per scene).</summary>
    public class BEAudioManager : MonoBehaviour
    {
        public static BEAudioManager instance;
        public AudioSource AudioSourceBGM;

        void Awake() { instance = this; }

        public static void MusicPlay() { instance.AudioSourceBGM.Play(); }
    }
}
