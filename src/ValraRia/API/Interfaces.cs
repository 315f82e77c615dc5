/*
 * Defines contracts for saving and restoring an object's state, for pooled objects that activate
 * and deactivate on request, and for listeners of Unity culling group events.
 */
using UnityEngine;

namespace ValraRia.API
{
    public interface IWoofSavable
    {
        void Reset();
        object GetSerilizableObject();
        /// <summary>
        /// Returns false when the given data is not accepted; SerializableDictionary does this when
        /// the data has the wrong shape.
        /// </summary>
        bool SetSerilizableObject(object data);
    }

    public interface IPool { }

    public interface IPoolable
    {
        bool Active { get; }
        IPool Pool { get; set; }
        bool CanActivate();
        bool CanDeactivate();
        void Activate();
        void Deactivate();
        void Destroy();
    }

    public interface ICullingGroupListener
    {
        BoundingSphere BoundingSphere { get; }
        void WhenStateChanges(CullingGroupEvent sphere);
    }
}
