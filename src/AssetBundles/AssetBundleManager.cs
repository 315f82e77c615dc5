using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// Keeps the loaded asset bundles by name and starts asset loads from them. Nothing in the
    /// game downloads bundles, so a load from a bundle that is not loaded gives null.
    /// </summary>
    public static class AssetBundleManager
    {
        static readonly Dictionary<string, LoadedAssetBundle> s_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();

        public static AssetBundleManifest AssetBundleManifestObject { private get; set; }

        internal static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName)
        {
            LoadedAssetBundle bundle;
            s_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
            return bundle;
        }

        /// <summary>
        /// Null when the bundle is not loaded; otherwise an operation whose request has started.
        /// </summary>
        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            if (GetLoadedAssetBundle(assetBundleName) == null) return null;
            var operation = new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type);
            operation.Update();
            return operation;
        }
    }
}
