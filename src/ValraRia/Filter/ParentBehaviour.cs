using System;
using UnityEngine;

namespace ValraRia.Filter
{
    /// <summary>
    /// Re-parents this object and can snap it to the target's world position and rotation.
    /// </summary>
    [Obsolete]
    [AddComponentMenu("ValraRia/Behaviours/Parent")]
    public class ParentBehaviour : MonoBehaviour
    {
        /// <summary>
        /// This is ONLY usefull if the target has NO position change after this operation. 
        /// This is because the position does not synchronize frames to properly match while changing the parent. 
        /// </summary>
        /// <param name="target"></param> The target parent object.
        public void ParentAndMatchTransform(GameObject target) => ParentAndMatchTransform(!target ? null : target.transform);
        public void ParentAndMatchTransform(Transform target)
        {
            // Setting parent keeps the world pose; a null target detaches the object to the scene
            // root.
            transform.parent = target;
            // Matching happens after re-parenting, so the world pose equals the target's whatever
            // the new parent is.
            MatchTransform(target);
        }

        /// <summary>
        /// This only sets the new parent of the child Transform; its position and rotation are left as they are.
        /// </summary>
        /// <param name="target"></param> The target parent object.
        public void ParentTransform(GameObject target) => ParentTransform(!target ? null : target.transform);
        public void ParentTransform(Transform target)
        {
            transform.parent = target;
        }

        /// <summary>
        /// This sets the position and rotation of this Transform to match the target, without changing the parent.
        /// Nothing happens if the target is missing.
        /// </summary>
        /// <param name="target"></param> The target object to match.
        public void MatchTransform(GameObject target) => MatchTransform(!target ? null : target.transform);
        public void MatchTransform(Transform target)
        {
            // A missing target leaves the pose unchanged.
            if (target == null) return;
            transform.position = target.position;
            transform.rotation = target.rotation;
        }
    }
}
