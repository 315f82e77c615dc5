/*
 * Command that can translate, rotate and rescale the state's Transform in one call, with each part
 * switched on by its own flag. A single factor, timeScale.Amount() times speedMultiplier times
 * state.Float, scales the move, caps the rotation in degrees and caps the scale change. The space
 * chooses the axes: world, the parent's local frame, or the frame of the first Transform found in
 * state.Relative. In Relative space nothing is done when no such Transform is found.
 */
using UnityEngine;
using ValraRia.API;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Transform Command", menuName = "ScriptableObject Asset/ValraRia/Commands/Transform")]
    public class TransformCommandData : DelegatorCommandData
    {
        public TransformSpace space;

        public bool translate;
        public Vector3 offset;

        public bool rotate;
        public Vector3 rotation;

        public bool scale;
        public Vector3 localScale;

        public TimeScale timeScale;
        public float speedMultiplier = 1.0f;

        public override void Execute(CommandStateCache state)
        {
            if (null == state)
            {
                return;
            }

            var transform = state.GetComponent<Transform>();
            // For example, Amount() 0.02, multiplier 1 and state.Float 50 give 1: an offset of
            // (0,0,2) moves 2 units, rotation turns at most 1 degree, and scale moves at most 1
            // unit toward its target. A negative factor makes RotateTowards and MoveTowards move
            // away from their targets.
            var speedScale = timeScale.Amount() * speedMultiplier * state.Float;
            var quaternion = Quaternion.Euler(rotation);

            switch (space)
            {
                case TransformSpace.World:
                    if (translate)
                    {
                        transform.position += (offset * speedScale);
                    }
                    if (rotate)
                    {
                        // The target is rebuilt from the current rotation on each call, so the
                        // Transform keeps turning by rotation's Euler offset.
                        transform.rotation = Quaternion.RotateTowards(transform.rotation, transform.rotation * quaternion, speedScale);
                    }
                    if (scale)
                    {
                        // Scale is always applied to localScale, even in World space.
                        transform.localScale = Vector3.MoveTowards(transform.localScale, localScale, speedScale);
                    }
                    break;
                case TransformSpace.Local:
                    if (translate)
                    {
                        transform.localPosition += (offset * speedScale);
                    }
                    if (rotate)
                    {
                        transform.localRotation = Quaternion.RotateTowards(transform.localRotation, transform.localRotation * quaternion, speedScale);
                    }
                    if (scale)
                    {
                        transform.localScale = Vector3.MoveTowards(transform.localScale, localScale, speedScale);
                    }
                    break;
                case TransformSpace.Relative:
                    var relative = GetRelative(state);
                    if (false == relative)
                    {
                        return;
                    }
                    if (translate)
                    {
                        // offset is turned into the relative Transform's frame before it is
                        // applied in world space.
                        transform.position += (relative.rotation * offset) * speedScale;
                    }
                    if (rotate)
                    {
                        // Relative rotation aims at a fixed orientation, the relative's rotation
                        // times the offset, so it settles there instead of spinning.
                        transform.rotation = Quaternion.RotateTowards(transform.rotation, relative.rotation * quaternion, speedScale);
                    }
                    if (scale)
                    {
                        // The target scale is the relative's localScale multiplied per axis by
                        // localScale.
                        transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.Scale(relative.localScale, localScale), speedScale);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the Transform of the first non-null Component or GameObject entry, or null.
        /// </summary>
        private Transform GetRelative(CommandStateCache state)
        {
            var targets = state.Relative;

            if (null == targets || targets.Length < 1)
            {
                return null;
            }

            for (int i = 0; i < targets.Length; ++i)
            {
                if (null == targets[i])
                {
                    continue;
                }

                if (targets[i] is Component)
                {
                    return (targets[i] as Component).transform;
                }
                else if (targets[i] is GameObject)
                {
                    return (targets[i] as GameObject).transform;
                }
            }

            return null;
        }
    }
}
