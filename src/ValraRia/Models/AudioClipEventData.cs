using UnityEngine;
using ValraRia.Events;

namespace ValraRia.Models
{
    //
    // AudioClip
    //
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Events/AudioClip")]
    public class AudioClipEventData : AbstractEventData<AudioClip, AudioClipEvent>
    {
        //empty
    }
}
