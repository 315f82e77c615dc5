/*
 * Wraps asset bundle loads as IEnumerator objects so a Unity coroutine can yield on them. MoveNext
 * returns true until the subclass's IsDone reports completion, and Current is always null. Update
 * is a separate per-frame hook whose return value says whether more polling is needed. The
 * simulation subclass is finished from the start and hands back a preset object.
 */
using System;
using System.Collections;
using UnityEngine;


namespace AssetBundles
{
	// Asynchronous operation coroutine.
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current
		{
			get 
			{ 
				return null;
			}
		}

		public bool MoveNext()
		{
			return !IsDone ();
		}

		public void Reset()
		{
		}

		abstract public bool Update ();

		abstract public bool IsDone ();
	}

	// Returns an asset when done.
	public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
	{
		abstract public T GetAsset<T>() where T : UnityEngine.Object;
	}

	public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
	{
		UnityEngine.Object m_SimulatedObject;
			
		public AssetBundleLoadAssetOperationSimulation(UnityEngine.Object simulatedObject)
		{
			m_SimulatedObject = simulatedObject;
		}
			
		public override T GetAsset<T>()
		{
			// The as cast gives null when the stored object is not of the requested type.
			return m_SimulatedObject as T;
		}

		public override bool Update()
		{
			return false;
		}

		public override bool IsDone()
		{
			return true;
		}
	}

	public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
	{
		public AssetBundleLoadManifestOperation (string bundleName, string assetName, System.Type type)
			: base(bundleName, assetName, type)
		{
		}

		public override bool Update ()
		{
			base.Update();

			// Once the base request completes, the loaded manifest is published on
			// AssetBundleManager and false stops further polling.
			if (m_Request != null && m_Request.isDone)
			{
				AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
				return false;
			}
			else
				return true;
		}
	}
}
