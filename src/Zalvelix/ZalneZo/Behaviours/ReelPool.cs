namespace Zalvelix.ZalneZo.Behaviours
{
	using System.Collections.Generic;
	using System;
	using UnityEngine;
	using ValraRia.API;
	using ValraRia.Events;

	/// <summary>
	/// Pool of prefab instances. Inactive elements are reused before new ones are created, and
	/// spawn order is kept so the oldest can be despawned first.
	/// </summary>
	public class ReelPool : MonoBehaviour, IPool
	{
		// The prefab we want to pool up and down as necessary
		public GameObject prefab;
		public Transform PoolParent;
		public IPoolableEvent OnPreActivation = new IPoolableEvent();
		public IPoolableEvent OnPostActivation = new IPoolableEvent();
		public IPoolableEvent OnDeactivation = new IPoolableEvent();
		public IPoolableEvent OnElementDestroyed = new IPoolableEvent();

		private List<IPoolable> m_pool = new List<IPoolable>();
		/// <summary>
		/// Despawn and Destroy do not remove entries here, and a reused element is enqueued again,
		/// so entries can repeat.
		/// </summary>
		private Queue<IPoolable> m_activeOrder = new Queue<IPoolable>();

		public IPoolable DespawnOldest ()
		{
			// An empty queue returns null.
			if(m_activeOrder.Count < 1) return null;
	
			IPoolable deactivateTarget = null;
			// Entries are discarded from the front until one is non-null and can deactivate;
			// discarded entries leave the order for good.
			do {
				deactivateTarget = m_activeOrder.Dequeue();
				if(deactivateTarget != null && deactivateTarget.CanDeactivate()) break;
				deactivateTarget = null;
			} while(m_activeOrder.Count > 0);
			if(deactivateTarget == null) return null;
			// An element registered with another pool is returned without being deactivated.
			if(!m_pool.Contains(deactivateTarget)) return deactivateTarget;
			deactivateTarget.Deactivate();
			OnDeactivation.Invoke(deactivateTarget);
			return deactivateTarget;
		}

		#region Spawn Functions

		/// <summary>
		/// Spawns at the pool parent's position and rotation
		/// </summary>
		/// <param name="OnPreAwake">Helper delegate that is called before the Awake of the prefab is called</param>
		/// <returns></returns>
		public IPoolable Spawn(Action<GameObject> OnPreAwake = null)
		{
			// Without a PoolParent, this spawns at the world origin with no rotation.
			Vector3 spawnPosition = PoolParent ? PoolParent.position : Vector3.zero;
			Quaternion spawnRotation = PoolParent ? PoolParent.rotation : Quaternion.identity;
			return Spawn (spawnPosition, spawnRotation, OnPreAwake);
		}

		/// <summary>
		/// Spawns at the given position with the pool parent's rotation
		/// </summary>
		/// <param name="spawnPosition">Spawn position</param>
		/// <param name="OnPreAwake">Helper delegate that is called before the Awake of the prefab is called</param>
		/// <returns></returns>
		public IPoolable Spawn(Vector3 spawnPosition, Action<GameObject> OnPreAwake = null)
		{
			Quaternion spawnRotation = PoolParent ? PoolParent.rotation : Quaternion.identity;
			return Spawn (spawnPosition, spawnRotation, OnPreAwake);
		}

		/// <summary>
		/// Spawns at the pool parent's position with the given rotation
		/// </summary>
		/// <param name="spawnRotation">Spawn rotation</param>
		/// <param name="OnPreAwake">Helper delegate that is called before the Awake of the prefab is called</param>
		/// <returns></returns>
		public IPoolable Spawn(Quaternion spawnRotation, Action<GameObject> OnPreAwake = null)
		{
			Vector3 spawnPosition = PoolParent ? PoolParent.position : Vector3.zero;
			return Spawn (spawnPosition, spawnRotation, OnPreAwake);
		}

		/// <summary>
		/// Spawns at the given spawn point
		/// </summary>
		/// <param name="spawnPoint">Spawn point. Note: Rotation is Not a param</param>
		/// <param name="OnPreAwake">Helper delegate that is called before the Awake of the prefab is called</param>
		/// <returns></returns>
		public IPoolable Spawn(GameObject spawnPoint, Action<GameObject> OnPreAwake = null)
		{
			Vector3 spawnPosition = spawnPoint ? spawnPoint.transform.position : Vector3.zero;
			Quaternion spawnRotation = spawnPoint ? spawnPoint.transform.rotation : Quaternion.identity;
			return Spawn (spawnPosition, spawnRotation, OnPreAwake);
		}

		/// <summary>
		/// Spawns at the given spawn point
		/// </summary>
		/// <param name="spawnPoint">Spawn point. Note: Only Position and Rotation are used </param>
		/// <param name="OnPreAwake">Helper delegate that is called before the Awake of the prefab is called</param>
		/// <returns></returns>
		public IPoolable Spawn(Transform spawnPoint, Action<GameObject> OnPreAwake = null)
		{
			Vector3 spawnPosition = spawnPoint ? spawnPoint.position : Vector3.zero;
			Quaternion spawnRotation = spawnPoint ? spawnPoint.rotation : Quaternion.identity;
			return Spawn (spawnPosition, spawnRotation, OnPreAwake);
		}


		/// <summary>
		/// It's the main spawn function we will be using.
		/// </summary>
		/// <param name="spawnPosition">Spawn position</param>
		/// <param name="spawnRotation">Spawn rotation</param>
		/// <param name="OnPreAwake">Helper delegate that is called before the Awake of the prefab is called</param>
		/// <returns></returns>
		public IPoolable Spawn(Vector3 spawnPosition, Quaternion spawnRotation, Action<GameObject> OnPreAwake = null)
		{
			// First looking for an available instance that can be Activated
			IPoolable target = null;
			// The first pooled element that can activate is reused; for PoolableCanvas, that means
			// one whose canvas is disabled.
			for(int i = 0; i < m_pool.Count; i ++)
			{
				if(m_pool[i] == null) continue;
				if(!m_pool[i].CanActivate()) continue;
				target = m_pool[i];
				if(target is MonoBehaviour) ((MonoBehaviour)target).transform.SetPositionAndRotation(spawnPosition, spawnRotation);
				break;
			}

			// Creating an instance if one isn't available
			if(target == null)
			{
				target = CreateInstance(spawnPosition, spawnRotation, OnPreAwake);
				// Null when the prefab is missing or has no IPoolable component.
				if (target == null) return null;
			}

			// Every spawn, new or reused, becomes the first sibling, so sibling order runs from
			// newest to oldest.
			if(target is MonoBehaviour)
			{
				Transform t = ((MonoBehaviour)target).transform;
				if(t)t.SetAsFirstSibling();
			}

			// Adding a reference to the active order
			m_activeOrder.Enqueue(target);

			// Letting people know we are about to activate the new instance
			OnPreActivation.Invoke(target);
			// OnPreActivation sees the element still inactive; OnPostActivation sees it active.
			target.Activate();
			OnPostActivation.Invoke(target);
			return target;
		}
	
		/// <summary>
		/// Deactivates the target if it belongs to this pool and can be deactivated
		/// </summary>
		/// <param name="target">Target with IPoolable Interface</param>
		/// <returns></returns>
		public IPoolable Despawn (IPoolable target)
		{
			// Null input returns null. An element from another pool is returned unchanged. One
			// that cannot deactivate returns null.
			if(target == null) return null;
			if(!m_pool.Contains(target)) return target;
			if(!target.CanDeactivate()) return null;
			target.Deactivate();
			OnDeactivation.Invoke(target);
			return target;
		}

		#endregion

		#region Pool Manipulation

		// Triggers when there are no spawn targets availble
		public IPoolable CreateInstance(Vector3 spawnPosition = default(Vector3), Quaternion spawnRotation = default(Quaternion), Action<GameObject> OnPreAwake = null)
		{
			if(!prefab || prefab.GetComponent<IPoolable>() == null)
			{
				Debug.LogError("Pool Behaviour needs a Prefab that implements an IPoolable interface, (such as Symbol Element)", this);
				return null;
			}

			bool isPrefabActive = prefab.activeSelf;
			// The prefab is disabled first so the copy is created inactive and its Awake waits
			// until OnPreAwake has run.
			prefab.SetActive (false);
			// With a parent, the position and rotation are still applied in world space.
			GameObject instance = PoolParent != null ? Instantiate(prefab, spawnPosition, spawnRotation, PoolParent) as GameObject : Instantiate(prefab, spawnPosition, spawnRotation) as GameObject;
			IPoolable target = instance.GetComponent<IPoolable>();

			// Just to register the pool parent, but still...
			m_pool.Add(target);
			target.Pool = this;

			// Configuring the instance just a tad
			if(OnPreAwake != null) OnPreAwake.Invoke(instance);
			// Restores the prefab's own active state on the copy; if it was active, Awake runs
			// now.
			instance.SetActive(isPrefabActive);
			// The prefab asset is put back as it was.
			prefab.SetActive (isPrefabActive);
			return target;
		}

		// Takes care of all the IPoolable related actions then destroys the target
		public void Destroy(IPoolable target)
		{
			if(target == null) return;
			if(!m_pool.Contains(target)) return;
			// Deactivated first, so OnDeactivation fires before OnElementDestroyed.
			if(target.CanDeactivate())
			{
				target.Deactivate();
				OnDeactivation.Invoke(target);
			}
			m_pool.Remove(target);
			OnElementDestroyed.Invoke(target);
			target.Destroy ();
		}

		public void CleanPool()
		{
			// Destroys every element without deactivating it or firing OnDeactivation;
			// m_activeOrder is not cleared.
			for (int i = 0; i < m_pool.Count; i++)
			{
				IPoolable target = m_pool[i];
				if (target == null) continue;
				OnElementDestroyed.Invoke(target);
				target.Destroy();
			}
			m_pool.Clear();
		}

		#endregion
	}
}
