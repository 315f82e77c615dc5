/*
 * An input entry that answers true for any key or mouse press while m_Enabled holds; the
 * mouse-button queries report exactly the same as the key queries.
 */
using UnityEngine;
namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Any Key Input", menuName = "ScriptableObject Asset/ValraRia/InputManager/Any Key Input")]
    public class AnyInputData : NamedInputData
    {
        public override bool GetKey { get { return m_Enabled && Input.anyKey; } }
        public override bool GetKeyDown { get { return m_Enabled && Input.anyKeyDown; } }
        public override bool GetMouseButton { get { return m_Enabled && Input.anyKey; } }
        public override bool GetMouseButtonDown { get { return m_Enabled && Input.anyKeyDown; } }

        public override void Reset()
        {
            enabled = true;
        }
        public override object GetSerilizableObject() { return this; }
        /// <summary>
        /// Copies only enabled and description; data that isn't an AnyInputData returns false and
        /// changes nothing.
        /// </summary>
        public override bool SetSerilizableObject(object data)
        {
            var objectData = data as AnyInputData;
            if (objectData == null) return false;
            enabled = objectData.enabled;
            description = objectData.description;
            return true;
        }
    }
}
