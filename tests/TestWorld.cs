using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Every test's start: a fresh world as a new app process on a fresh device finds it. The old world ends first
/// (what it saves on its way out is wiped after it), then the data folder, the back ends, the billing store and
/// the statics of src/ that a real process would start with afresh.
/// </summary>
public static class TestWorld
{
    public static void Fresh()
    {
        PlayerLoop.Reset();
        foreach (var file in Directory.GetFiles(Application.persistentDataPath)) File.Delete(file);
        PlayFab.PlayFabBackEnd.Reset();
        Obnerex.ObnerexAPI.Reset();
        UnityEngine.Purchasing.FakeStore.PayNextPurchases = false;
        UnityEngine.Purchasing.FakeStore.Pending.Clear();
        // The statics of src/ that outlive a world: the billing connection, a scene change left in flight,
        // the signed-in Obnerex player, the card shuffler's generator (seeded, as the host seeds Random) and the loaded asset bundles.
        Static(typeof(UnityIAPPlugin.UnityIAPService), "_StoreController", null);
        Static(typeof(UnityIAPPlugin.UnityIAPService), "_StoreExtensionProvider", null);
        Static(typeof(ButtonView), "LoadingASceneMutex", false);
        Obnerex.Settings.PlayerId = null;
        Obnerex.Settings.DeviceOnlyAuth = false;
        Static(typeof(ValraRia.Utilities.LinqExtensions), "rng", new System.Random(1));
        ((System.Collections.IDictionary)typeof(AssetBundles.AssetBundleManager).GetField("s_LoadedAssetBundles", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        UnityEngine.Random.InitState(1);
    }

    /// <summary>Runs a test with the run's title data keys overridden, as the GAME_TITLE_DATA setting names them.</summary>
    public static void WithTitleData(string json, System.Action test)
    {
        var file = Path.Combine(Path.GetTempPath(), "title-data-" + System.Environment.ProcessId + ".json");
        File.WriteAllText(file, json);
        System.Environment.SetEnvironmentVariable("GAME_TITLE_DATA", file);
        try { test(); }
        finally { System.Environment.SetEnvironmentVariable("GAME_TITLE_DATA", null); }
    }

    /// <summary>Runs a test with asset bundles loaded from a new, empty folder, as the GAME_BUNDLE_PATH setting names it.</summary>
    public static void WithBundleFolder(System.Action<string> test)
    {
        string dir = Path.Combine(Path.GetTempPath(), "bundles-" + System.Guid.NewGuid().ToString("N")), before = AssetBundles.AssetBundleManager.BaseDownloadingURL;
        Directory.CreateDirectory(dir);
        AssetBundles.AssetBundleManager.BaseDownloadingURL = dir;
        try { test(dir); }
        finally { AssetBundles.AssetBundleManager.BaseDownloadingURL = before; Directory.Delete(dir, true); }
    }

    static void Static(System.Type type, string name, object value) =>
        type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).SetValue(null, value);
}
