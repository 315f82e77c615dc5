/*
 * Scales a list of transforms together in a smooth pulse between minPulse and maxPulse, driven by
 * unscaled time so game time scaling does not affect it. Load sets the targets and rate, Update
 * must be called each frame, and UnLoad returns the targets to minPulse and drops the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Zalvelix.ZalneZo.Utility
{
    public class PulseAnimator
    {
        public Vector3 minPulse = Vector3.one;

        public Vector3 maxPulse = new Vector3(1.2f, 1.2f, 1f);

        float pulseAge;

        float pulseFrequency = 2;

        List<Transform> transformsToPulse;

        public void Load(List<Transform> transforms, float frequency)
        {
            pulseAge = 0f;
            pulseFrequency = frequency;
            transformsToPulse = transforms;
        }

        public void Update()
        {
            this.pulseAge += Time.unscaledDeltaTime;

            // Age advances even when nothing is loaded; Load resets it to 0.
            if (this.transformsToPulse == null) { return; }
            // 0.5 − 0.5·cos gives 0 at age 0 and 1 when frequency × age reaches π; with frequency
            // 2, the scale peaks at (1.2, 1.2, 1) after about 1.57 s.
            var currentSize = 0.5f - 0.5f * Mathf.Cos(this.pulseFrequency * this.pulseAge);
            var scale = Vector3.Lerp(this.minPulse, this.maxPulse, currentSize);
            for (int i = 0; i < transformsToPulse.Count; i++)
            {
                var trans = this.transformsToPulse[i];
                if (!trans) { continue; }
                trans.localScale = scale;
            }
        }

        public void UnLoad()
        {
            pulseFrequency = 0;
            if (this.transformsToPulse == null) { return; }
            for (int i = 0; i < transformsToPulse.Count; i++)
            {
                var trans = transformsToPulse[i];
                if (!trans) { continue; }
                trans.localScale = minPulse;
            };
            transformsToPulse = null;
        }
    }
}
