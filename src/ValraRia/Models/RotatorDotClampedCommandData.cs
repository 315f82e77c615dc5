/*
 * A command asset that keeps a transform's rotation within a cone of angle degrees around the look
 * rotation of LookConstraint. Each Execute checks the rotation in world, local or relative space.
 * Outside the cone, it either snaps to a fixed rotation at the cone's edge or turns toward the
 * look rotation. Each turning step is at most timeScale.Amount() times speedMultiplier degrees.
 */
using UnityEngine;
using ValraRia.API;
using ValraRia.Utilities;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Rotator Dot Clamped", menuName = "ScriptableObject Asset/ValraRia/Commands/Rotators/Dot Clamped")]
    public class RotatorDotClampedCommandData : DelegatorCommandData
    {
        public TransformSpace space;
        public TimeScale timeScale;

        public bool clampInstantly = false;
        [Range(0, 180)]
        public float angle = 20;
        public Vector3 LookConstraint = Vector3.forward;
        public float speedMultiplier = 1;
        public override void Execute(CommandStateCache state)
        {
            if (state == null)
                return;
            Transform target = state.GetComponent<Transform>();
            // Used as the maximum degrees turned in one Execute when not clamping instantly.
            float timeStepMultiplier = timeScale.Amount() * speedMultiplier;
            switch (space)
            {
                case TransformSpace.World:
                    target.rotation = RotateTo(target.rotation, timeStepMultiplier);
                    break;

                case TransformSpace.Local:
                    target.localRotation = RotateTo(target.localRotation, timeStepMultiplier);
                    break;

                case TransformSpace.Relative:
                    // Reads the rotation of the first usable relative object but writes the result
                    // to the target's world rotation, so the relative object is left unchanged.
                    Transform relative = GetRelative(state);
                    // When no relative entry is usable, the target is left as it was.
                    if (!relative)
                        return;
                    target.rotation = RotateTo(relative.rotation, timeStepMultiplier);
                    break;
            }
        }

        Quaternion RotateTo(Quaternion current, float modifier)
        {
            Quaternion target = Quaternion.LookRotation(LookConstraint);
            // PingPong keeps the angle within 0 to 180 even if it is set outside the inspector
            // range; within that range the value is unchanged.
            float dotAngle = Mathf.PingPong(angle, 180);
            // Threshold compared directly with the quaternion dot product, which is the cosine of
            // half the angle; for example, 20 degrees gives cos(10°) ≈ 0.985.
            float dotRadians = Mathf.Cos(dotAngle * 0.5f * Mathf.Deg2Rad);
            // Quaternion dot can be negative for the same orientation, so its size is compared.
            float dot = Mathf.Abs(Quaternion.Dot(current, target));

            if (dot < dotRadians)
            {
                if (clampInstantly)
                {
                    Quaternion negTarget = Quaternion.LookRotation(-LookConstraint);
                    // For angle 20, lerpAmount is (20 − 180) / (0 − 180) ≈ 0.889 of the way from
                    // the reversed look rotation to target, a result that does not depend on
                    // current.
                    float lerpAmount = Mathf.InverseLerp(180, 0, dotAngle);
                    return Quaternion.Slerp(negTarget, target, lerpAmount);
                }
                else
                {
                    // Turns toward the look rotation itself, not just back to the cone's edge, by
                    // at most modifier degrees this step.
                    return Quaternion.RotateTowards(current, target, modifier);
                }
            }
            // Inside the cone, the rotation is returned as it is.
            return current;
        }

        Transform GetRelative(CommandStateCache state)
        {
            var relative = state.Relative;
            if (relative == null || relative.Length < 1)
                return null;
            for (int i = 0; i < relative.Length; i++)
            {
                // Destroyed Unity objects test false here and are skipped, as are entries of other
                // types; the first Component or GameObject wins.
                if (!relative[i])
                    continue;
                if (relative[i] is Component)
                    return (relative[i] as Component).transform;
                else if (relative[i] is GameObject)
                    return (relative[i] as GameObject).transform;
            }
            return null;

        }
    }
}
