// Stand-in for Unity's AssetBundleManager (outside code, plain stand-in): one asset load from a bundle the manager holds.
// Built with src/ (Game.csproj), beside the operation types it derives from.
using System;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// Loads one asset from a loaded bundle through an AssetBundleRequest.
    /// </summary>
    public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
    {
        protected string m_AssetBundleName;
        protected string m_AssetName;
        protected Type m_Type;
        protected AssetBundleRequest m_Request;

        public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, Type type)
        {
            m_AssetBundleName = bundleName;
            m_AssetName = assetName;
            m_Type = type;
        }

        /// <summary>
        /// Starts the request once the bundle is loaded. Returns true while still waiting for it.
        /// </summary>
        public override bool Update()
        {
            if (m_Request != null) return false;
            LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName);
            if (bundle == null) return true;
            m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
            return false;
        }

        public override bool IsDone()
        {
            return m_Request != null && m_Request.isDone;
        }

        public override T GetAsset<T>()
        {
            return m_Request != null && m_Request.isDone ? m_Request.asset as T : null;
        }
    }
}
