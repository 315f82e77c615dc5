// Stand-in for Unity's AssetBundleManager (outside code, plain stand-in): bundles loaded by name from a folder on this
// machine (setting GAME_BUNDLE_PATH, else the streaming assets). Built with src/ (Game.csproj), beside its operation types.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// Keeps the loaded asset bundles by name and starts asset loads from them; a bundle not yet
    /// loaded is loaded from BaseDownloadingURL first.
    /// </summary>
    public static class AssetBundleManager
    {
        static readonly Dictionary<string, LoadedAssetBundle> s_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();

        /// <summary>Where the bundles are: a folder on this machine (setting GAME_BUNDLE_PATH, else the streaming assets).</summary>
        public static string BaseDownloadingURL = Environment.GetEnvironmentVariable("GAME_BUNDLE_PATH") ?? Application.streamingAssetsPath;

        public static AssetBundleManifest AssetBundleManifestObject { private get; set; }

        internal static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName)
        {
            LoadedAssetBundle bundle;
            s_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
            return bundle;
        }

        /// <summary>
        /// Null when the bundle can't be loaded; otherwise an operation whose request has started.
        /// </summary>
        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            if (GetLoadedAssetBundle(assetBundleName) == null)
            {
                var bundle = AssetBundle.LoadFromFile(System.IO.Path.Combine(BaseDownloadingURL, assetBundleName));
                if (bundle == null) return null;
                s_LoadedAssetBundles[assetBundleName] = new LoadedAssetBundle(bundle);
            }
            var operation = new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type);
            operation.Update();
            return operation;
        }
    }
}
