/*
 * Wraps a Unity CullingGroup in an asset so scene objects implementing ICullingGroupListener can
 * register a bounding sphere and receive visibility and distance-band callbacks. Each listener
 * owns one slot index, shared by the spheres and listeners arrays. The group is handed the spheres
 * array itself, so writing to a slot reaches culling without another call. Slots freed below the
 * group's active count are kept in freeIndexes for reuse, and the active count is kept equal to
 * sphereCount plus freeIndexes.Count. m_group exists only between OnEnable and OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using ValraRia.API;

namespace ValraRia.Models
{
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Models/Culling Group")]
    public class CullingGroupData : ScriptableObject
    {
        private CullingGroup m_group;

        /// <summary>
        /// Initial capacity of both slot arrays; AddSphere raises it when they fill, so the next
        /// OnEnable allocates at the grown size.
        /// </summary>
        public int MaximumBoundingSpheres = 100;
        private BoundingSphere[] spheres;
        private ICullingGroupListener[] listeners;

        /// <summary>
        /// Thresholds for the group's distance bands, measured from the reference point set in
        /// OnEnable or SetDispatcher.
        /// </summary>
        public float[] BoundingDistances = new float[] { 1, 10, 50 };

        /// <summary>
        /// Number of live listeners, which is not the same as the group's active sphere count.
        /// </summary>
        private int sphereCount;
        /// <summary>
        /// Maps each listener to its slot index; this makes AddSphere idempotent and lets
        /// RemoveSphere find the slot.
        /// </summary>
        private Dictionary<ICullingGroupListener, int> sphereMap = new Dictionary<ICullingGroupListener, int>();
        /// <summary>
        /// Holes left by RemoveSphere inside the active range, reused last-in first-out.
        /// </summary>
        private List<int> freeIndexes = new List<int>();

        private void OnEnable()
        {
            spheres = new BoundingSphere[MaximumBoundingSpheres];
            listeners = new ICullingGroupListener[MaximumBoundingSpheres];
            m_group = new CullingGroup();
            m_group.onStateChanged += WhenStateChanges;

            // This is zero on a re-enable, since OnDisable resets the count and clears the map.
            m_group.SetBoundingSphereCount(sphereCount);

            m_group.SetBoundingDistances(BoundingDistances);
            m_group.SetBoundingSpheres(spheres);
            // Distances are measured from the world origin until SetDispatcher supplies a
            // transform.
            m_group.SetDistanceReferencePoint(Vector3.zero);
        }

        protected virtual void OnDisable()
        {
            m_group.onStateChanged -= WhenStateChanges;
            sphereCount = 0;
            sphereMap.Clear();
            freeIndexes.Clear();
            // Listeners must register again after a re-enable, because the slot bookkeeping is
            // cleared along with the group.
            m_group.Dispose();
            m_group = null;
        }

        /// <summary>
        /// Flips the enabled state on each call rather than forcing it off.
        /// </summary>
        public void Pause()
        {
            m_group.enabled = !m_group.enabled;
        }

        /// <summary>
        /// Writes the argument straight through: true runs culling and false halts it.
        /// </summary>
        public void Pause(bool enabled)
        {
            m_group.enabled = enabled;
        }

        public void AddSphere(ICullingGroupListener listener)
        {
            // A known listener only has its sphere refreshed in the slot it already holds.
            if (sphereMap.ContainsKey(listener))
            {
                spheres[sphereMap[listener]] = listener.BoundingSphere;
                return;
            }

            //respawn list if already max
            if (sphereCount++ == spheres.Length)
            {
                // Growth adds the larger of 100 and half the current length, so 100 becomes 200
                // and 300 becomes 450; the group must be given the new array because it still
                // holds the old one.
                MaximumBoundingSpheres += Mathf.Max(100, Mathf.FloorToInt(spheres.Length * 0.5f));
                var newSpheres = new BoundingSphere[MaximumBoundingSpheres];
                var newListeners = new ICullingGroupListener[MaximumBoundingSpheres];

                spheres.CopyTo(newSpheres, 0);
                listeners.CopyTo(newListeners, 0);

                spheres = newSpheres;
                listeners = newListeners;

                m_group.SetBoundingSpheres(spheres);
            }

            var index = sphereCount - 1;
            // A reused hole already lies inside the active range, so the group's count stays as it
            // is; otherwise the new slot is the next one past the end.
            if (freeIndexes.Count > 0)
            {
                index = freeIndexes[freeIndexes.Count - 1];
                freeIndexes.RemoveAt(freeIndexes.Count - 1);
            }
            else
            {
                m_group.SetBoundingSphereCount(sphereCount);
            }

            spheres[index] = listener.BoundingSphere;
            listeners[index] = listener;
            sphereMap.Add(listener, index);
        }

        public void UpdateSphere(ICullingGroupListener listener)
        {
            int index;
            if (false == sphereMap.TryGetValue(listener, out index))
            {
                AddSphere(listener);
                index = sphereMap[listener];
            }

            spheres[index] = listener.BoundingSphere;
        }

        public void RemoveSphere(ICullingGroupListener listener)
        {
            int index;
            if (false == sphereMap.TryGetValue(listener, out index))
            {
                return;
            }

            sphereMap.Remove(listener);
            // The stale sphere stays in the array; clearing the listener is what stops its events.
            listeners[index] = null;
            sphereCount--;

            // After the decrement, a slot below sphereCount plus holes becomes a hole, while the
            // top slot shrinks the range instead. With slots 0 to 2 live, removing 2 sets the
            // count to 2, whereas removing 0 records 0 as a hole and keeps the count at 3.
            if (sphereCount + freeIndexes.Count > index)
            {
                freeIndexes.Add(index);
            }
            else
            {
                m_group.SetBoundingSphereCount(sphereCount + freeIndexes.Count);
            }
        }

        /// <summary>
        /// Distances are then measured from this transform's position as it moves.
        /// </summary>
        public void SetDispatcher(Transform dispatcher)
        {
            m_group.SetDistanceReferencePoint(dispatcher);
        }
        public void SetCamera(Camera targetCamera)
        {
            m_group.targetCamera = targetCamera;
        }

        public void SetCamera(GameObject targetCamera)
        {
            // Unity's bool conversion treats a destroyed object like null, so both cases clear the
            // target camera with a warning.
            if (false == targetCamera)
            {
                Debug.LogWarning("Target Camera Gameobject is null. Setting Target Camera for Culling Group to null");
                m_group.targetCamera = null;
                return;
            }
            var camera = targetCamera.GetComponent<Camera>();
            if (false == camera)
            {
                Debug.LogWarning("Target Gameobject does not have a Camera Component. Setting Target Camera for Culling Group to null");
                m_group.targetCamera = null;
                return;
            }

            m_group.targetCamera = camera;
        }

        public void SetToCurrentCamera()
        {
            m_group.targetCamera = Camera.main;
        }

        /// <summary>
        /// Routes each group event to the listener in the event's slot; freed slots are ignored.
        /// </summary>
        private void WhenStateChanges(CullingGroupEvent sphere)
        {
            var listener = listeners[sphere.index];
            if (null == listener)
            {
                return;
            }

            listener.WhenStateChanges(sphere);
        }
    }
}
