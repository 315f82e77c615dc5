/*
 * Plays an animation clip on a target object toward a requested time. The clip is sampled at a
 * time smoothed from the last one with Mathf.SmoothDamp. The last sampled time and the damping
 * velocity are kept between calls and exposed as Time and Momentum.
 */
using UnityEngine;
using ValraRia.Utilities;
namespace ValraRia.Models
{
    [System.Serializable]
    public class AnimationInterpolateModel
    {
        public AnimationClip m_animationClip;
        public WrapMode m_mode;
        public GameObject m_animatedTarget;

        float m_previousTime;
        /// <summary>
        /// Velocity that SmoothDamp reads and updates by ref; it carries over between calls and is
        /// reset to 0 whenever the time is snapped.
        /// </summary>
        float animationRate;
        [Tooltip("Animation Inertia dampens the rate of change in the Animation clip (helps prevent blend popping). Higher inertia means it takes longer for the animation to reach the target value, while near 0 values reach target values almost instantly")]
        public float animationInertia = 5;

        public AnimationInterpolateModel() { }

        public float Momentum { get { return animationRate; } set { animationRate = value; } }
        public float Time { get { return m_previousTime; } set { m_previousTime = value; } }
        public enum WrapMode
        {
            Clamped,
            Wrap
        }

        public void Interpolate(float normalizedTime)
        {
            if (!m_animatedTarget)
                return;
            if (!m_animationClip)
                return;

            //Calculate the new Time.
            if (m_mode == WrapMode.Clamped)
            {
                m_previousTime = Mathf.Clamp(m_previousTime, 0, m_animationClip.length);
                // normalizedTime is bounded by the clip length in seconds, so it is a clip time in
                // seconds, not a 0–1 fraction.
                normalizedTime = Mathf.Clamp(normalizedTime, 0, m_animationClip.length);
            }
            else
            {
                // Wrapped against the clip length by Mathw.Modulus; m_previousTime is not clamped
                // in this mode.
                normalizedTime = Mathw.Modulus(normalizedTime, m_animationClip.length);
            }

            //Interpolate if Needed. Otherwise zero out animation rate.
            if (m_previousTime != normalizedTime && animationInertia > float.Epsilon)
                m_previousTime = Mathf.SmoothDamp(m_previousTime, normalizedTime, ref animationRate, animationInertia);
            else
            {
                // Reached when the time already matches or inertia is 0 or below, so the clip
                // jumps straight to the requested time.
                m_previousTime = normalizedTime;
                animationRate = 0;
            }
            m_animationClip.SampleAnimation(m_animatedTarget, m_previousTime);
        }
    }
}
