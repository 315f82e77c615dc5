using UnityEngine;
using UnityEngine.Events;

namespace ValraRia.Models
{
    /// <summary>
    /// Event data wrapper. Not suitable to be used as a ScriptableObject. 
    /// </summary>
    public abstract class AbstractEventWrapper : ScriptableObject
    {
        /// <summary>
        /// Generic UntiyEvent to be bind to wrapped event.
        /// </summary>
        public UnityEventBase genericEvent;

        /// <summary>
        /// Binds generic event to wrapped event.
        /// </summary>
        public abstract void Bind();

        /// <summary>
        /// Unbinds generic event from wrapped event.
        /// </summary>
        public abstract void UnBind();
    }
}
