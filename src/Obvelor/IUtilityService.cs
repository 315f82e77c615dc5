using System;
using RSG;

namespace Obvelor
{
    /// <summary>
    /// Shared utility service (implemented by Utilites): one-shot setup, timed waits and asset loading.
    /// </summary>
    public interface IUtilityService
    {
        IPromise ExecuteExternalSetup();
        IPromise WaitForSeconds(float cooldown);
        IPromise WaitOnLoadingAssets();
        bool LoadExternal(Type assetType, string assetPath, Action<UnityEngine.Object> callOnDone);
        void LoadAssetFromAssetBundle(string package, string fileName, Action<UnityEngine.Object> callOnDone);
    }
}
