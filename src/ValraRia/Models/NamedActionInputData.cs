/*
 * An input entry bound to a list of key codes, reporting a press when any listed key matches and
 * restoring its bindings from defaultKeys on Reset.
 */
using UnityEngine;
using System.Collections.Generic;
namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Named Action Input", menuName = "ScriptableObject Asset/ValraRia/InputManager/Named Action Input")]
    public class NamedActionInputData : NamedInputData
    {
        public List<KeyCode> keys = new List<KeyCode>();
        public List<KeyCode> defaultKeys = new List<KeyCode>();

        /// <summary>
        /// Exists is true as soon as one key matches, so an empty list always reads false.
        /// </summary>
        public override bool GetKey { get { return m_Enabled && keys.Exists((KeyCode kc) => Input.GetKey(kc)); } }
        public override bool GetKeyUp { get { return m_Enabled && keys.Exists((KeyCode kc) => Input.GetKeyUp(kc)); } }
        public override bool GetKeyDown { get { return m_Enabled && keys.Exists((KeyCode kc) => Input.GetKeyDown(kc)); } }
        public override bool GetMouseButton { get { return m_Enabled && keys.Exists((KeyCode kc) => Input.GetKey(kc)); } }
        public override bool GetMouseButtonUp { get { return m_Enabled && keys.Exists((KeyCode kc) => Input.GetKeyUp(kc)); } }
        public override bool GetMouseButtonDown { get { return m_Enabled && keys.Exists((KeyCode kc) => Input.GetKeyDown(kc)); } }
        /// <summary>
        /// A null key list disables the entry on top of the base flag.
        /// </summary>
        protected override bool m_Enabled { get { return base.m_Enabled && keys != null; } }

        public override void Reset()
        {
            enabled = true;
            // Copies defaultKeys into a new list so later edits to keys leave the defaults intact.
            keys = new List<KeyCode>(defaultKeys);
        }

        public override object GetSerilizableObject() { return this; }
        public override bool SetSerilizableObject(object data)
        {
            var objectData = data as NamedActionInputData;
            if (objectData == null) return false;
            enabled = objectData.enabled;
            description = objectData.description;
            // Takes the other entry's list instance itself, so later edits to either entry's keys
            // show in both.
            keys = objectData.keys;
            return true;
        }
    }
}
