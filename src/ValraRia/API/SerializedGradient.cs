/*
 * A serializable copy of a Unity Gradient that keeps its alpha and color keys as plain fields so
 * they can be saved. Implicit conversions run in both directions, for the whole gradient and for
 * each key type. Colors are stored as Vector4 through Unity's implicit Color and Vector4
 * conversions. m_mode is neither read nor written by either gradient conversion.
 */
using System;
using UnityEngine;

namespace ValraRia.API
{
    [Serializable]
    public class SerializedGradient
    {
        public GradientMode m_mode;
        public SerializedAlphaKeys[] m_alphaKeys;
        public SerializedColorKeys[] m_colorKeys;

        public enum GradientMode
        {
            Blend,
            Fixed
        }

        [Serializable]
        public class SerializedAlphaKeys
        {
            public float m_alpha;
            public float m_time;

            public static implicit operator SerializedAlphaKeys(GradientAlphaKey key)
            {
                // Alpha and time are copied field for field.
                return new SerializedAlphaKeys() { m_alpha = key.alpha, m_time = key.time };
            }

            public static implicit operator GradientAlphaKey(SerializedAlphaKeys cache)
            {
                return new GradientAlphaKey(cache.m_alpha, cache.m_time);
            }
        }

        [Serializable]
        public class SerializedColorKeys
        {
            public Vector4 m_color;
            public float m_time;

            public static implicit operator SerializedColorKeys(GradientColorKey key)
            {
                // Unity's implicit Color to Vector4 conversion maps r, g, b, a to x, y, z, w.
                return new SerializedColorKeys() { m_color = key.color, m_time = key.time };
            }

            public static implicit operator GradientColorKey(SerializedColorKeys cache)
            {
                // Converts the Vector4 back to a Color through the same component mapping.
                return new GradientColorKey(cache.m_color, cache.m_time);
            }
        }

        /// <summary>
        /// Each stored key becomes a Unity key through the per-key implicit operators. A null
        /// m_alphaKeys or m_colorKeys array throws NullReferenceException here.
        /// </summary>
        public static implicit operator Gradient(SerializedGradient cache)
        {
            Gradient retVal = new Gradient();

            GradientAlphaKey[] alphaKeys = new GradientAlphaKey[cache.m_alphaKeys.Length];
            GradientColorKey[] colorKeys = new GradientColorKey[cache.m_colorKeys.Length];

            for (int i = 0; i < alphaKeys.Length; i++)
            {
                alphaKeys[i] = cache.m_alphaKeys[i];
            }

            for (int i = 0; i < colorKeys.Length; i++)
            {
                colorKeys[i] = cache.m_colorKeys[i];
            }

            retVal.alphaKeys = alphaKeys;
            retVal.colorKeys = colorKeys;

            return retVal;
        }

        public static implicit operator SerializedGradient(Gradient gradient)
        {
            // The result's m_mode is left at its default value.
            SerializedGradient retVal = new SerializedGradient();

            retVal.m_alphaKeys = new SerializedAlphaKeys[gradient.alphaKeys.Length];
            retVal.m_colorKeys = new SerializedColorKeys[gradient.colorKeys.Length];

            for (int i = 0; i < retVal.m_alphaKeys.Length; i++)
            {
                retVal.m_alphaKeys[i] = gradient.alphaKeys[i];
            }

            for (int i = 0; i < retVal.m_colorKeys.Length; i++)
            {
                retVal.m_colorKeys[i] = gradient.colorKeys[i];
            }

            return retVal;
        }
    }
}
