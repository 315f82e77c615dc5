/*
 * Maps an input value through an AnimationCurve and writes the result as a float shader property
 * on every material of the renderers. The property ID is looked up once and cached. Null
 * renderers, null materials and materials without the property are skipped.
 */
using UnityEngine;
using UnityEngine.Rendering;
using ValraRia.Utilities;

namespace ValraRia.MonoBehaviours
{
    [AddComponentMenu("ValraRia/Behaviours/Shader Property Tweener")]
    public class ShaderPropertyTweener : MonoBehaviour
    {
        public Renderer[] Renderers
        {
            get
            {
                return this.GetComponentsInChildren(ref m_renderers, false);
            }
            set
            {
                m_renderers = value;
            }
        }
        [SerializeField]
        Renderer[] m_renderers;
        public string propertyName;
        public AnimationCurve curve;

        /// <summary>
        /// -1 means not yet looked up. After the first read the ID is cached, so a later change to
        /// propertyName is not picked up.
        /// </summary>
        int m_propertyID = -1;
        int Property
        {
            get
            {
                if (m_propertyID < 0)
                    m_propertyID = Shader.PropertyToID(propertyName);
                return m_propertyID;
            }
        }

        public void Evaluate(float value)
        {
            if (Renderers.Length < 1)
                return;
            // The curve is evaluated once, and every material receives the same value.
            float t = curve.Evaluate(value);

            for (int r = 0; r < Renderers.Length; ++r)
            {
                if (!Renderers[r])
                    continue;

                // Renderer.materials gives this renderer its own material instances, so the change
                // does not reach the shared material assets.
                var materials = Renderers[r].materials;
                for (int i = 0; i < materials.Length; ++i)
                {
                    if (!materials[i])
                        continue;
                    SetShaderFloat(materials[i], t);
                }
            }
        }

        void SetShaderFloat(Material material, float value)
        {
            if (!material)
                return;

            // Materials whose shader lacks the property are left untouched.
            if (!material.HasProperty(Property))
                return;

            material.SetFloat(Property, value);
        }
    }
}
