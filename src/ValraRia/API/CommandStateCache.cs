/*
 * Holds a single value for a command in one of several typed slots, on top of a scene object cache
 * built from a running script and a target GameObject. Each setter calls Clear before it stores a
 * value, but reading a slot clears nothing. Clear resets the bool, float, int, string, object and
 * ScriptableObject slots. It leaves the three vectors and Relative as they were, so setting
 * Vector3 and then Int leaves both readable. Setting Float to 2.5 and then Int to 3 leaves Float
 * at 0.
 */
using System;
using UnityEngine;
using ValraRia.Commands;

namespace ValraRia.API
{
    [System.Serializable()]
    public class CommandStateCache : SceneObjectCache
    {
        private bool m_bool;
        private float m_float;
        private int m_int;
        private string m_string;
        private object m_systemObject;
        private ScriptableObject m_scriptableObject;
        private Vector2 m_vector2;
        private Vector3 m_vector3;
        private Vector4 m_vector4;
        private UnityEngine.Object[] m_relative;


        /// <summary>
        /// Targets the running script's own GameObject. A null runningScript throws here, because
        /// its gameObject is read for the base call.
        /// </summary>
        public CommandStateCache(MonoBehaviour runningScript) : base(runningScript, runningScript.gameObject)
        {
        }

        public CommandStateCache(MonoBehaviour runningScript, GameObject targetGameObject) : base(runningScript,
            targetGameObject)
        {
        }

        public bool Bool
        {
            get { return m_bool; }
            set
            {
                Clear();
                m_bool = value;
            }
        }

        public float Float
        {
            get { return m_float; }
            set
            {
                Clear();
                m_float = value;
            }
        }

        public int Int
        {
            get { return m_int; }
            set
            {
                Clear();
                m_int = value;
            }
        }

        public string String
        {
            get { return m_string; }
            set
            {
                Clear();
                m_string = value;
            }
        }

        public object SystemObject
        {
            get { return m_systemObject; }
            set
            {
                Clear();
                m_systemObject = value;
            }
        }

        public ScriptableObject ScriptableObject
        {
            get { return m_scriptableObject; }
            set
            {
                Clear();
                m_scriptableObject = value;
            }
        }

        public Vector2 Vector2
        {
            get { return m_vector2; }
            set
            {
                Clear();
                m_vector2 = value;
            }
        }

        public Vector3 Vector3
        {
            get { return m_vector3; }
            set
            {
                Clear();
                m_vector3 = value;
            }
        }

        public Vector4 Vector4
        {
            get { return m_vector4; }
            set
            {
                Clear();
                m_vector4 = value;
            }
        }

        public UnityEngine.Object[] Relative
        {
            get { return m_relative; }
            set
            {
                Clear();
                m_relative = value;
            }
        }


        /// <summary>
        /// Because every setter calls this first, a slot set to its default, such as Int = 0,
        /// cannot be told apart from a slot that was never set.
        /// </summary>
        public void Clear()
        {
            m_bool = false;
            m_float = 0f;
            m_int = 0;
            m_string = null;
            m_systemObject = null;
            m_scriptableObject = null;
        }
    }
}
