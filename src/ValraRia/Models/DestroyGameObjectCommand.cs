/*
 * Command that destroys the GameObject stored in the state under the name held by gameobject,
 * after an optional delay read under the name held by duration. Execute returns quietly on a null
 * state, a missing parameter, or an object that is null or already destroyed.
 */
using UnityEngine;
using ValraRia.API;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Destroy GameObject Command", menuName = "ScriptableObject Asset/ValraRia/Delegators/Commands/Destroy GameObject")]
    public class DestroyGameObjectCommand : DelegatorCommandData
    {
        public string duration = "duration";
        public string gameobject = "gameobject";

        public override void Execute(CommandStateCache state)
        {
            if(null == state)
            {
                return;
            }

            if(false == state.HasParameter(gameobject))
            {
                return;
            }
            var target = state.GetObject(gameobject);

            if (false == target)
            {
                return;
            }

            if(state.HasParameter(duration))
            {
                // The float is a delay in seconds; even without it, Destroy takes effect at the
                // end of the frame.
                Destroy(target, state.GetFloat(duration));
            }
            else
            {
                Destroy(target);
            }
        }

        public void DestroyGameObject(GameObject target)
        {
            Destroy(target);
        }

        public void DestroyGameObjectImmediate(GameObject target)
        {
            // Removes the object at once instead of at the end of the frame.
            DestroyImmediate(target);
        }
    }
}
