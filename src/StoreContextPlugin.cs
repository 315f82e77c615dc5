/*
 * Registers the legacy store with a context and removes it again. BindComponents binds the
 * inspector-assigned StoreSettingsModel as a cross-context singleton and maps the store panel and
 * item views to their mediators. It also binds the store signals, routing ShowStoreSignal and
 * LoadStoreSignal to their commands. UnbindComponents undoes each of those bindings. StoreSettings
 * is a component copy of the model's fields.
 */
using System.Collections.Generic;
using Zalvelix.Seed;
using Zalvelix.Seed.Context;
using Zalvelix.Seed.Settings;
using PlayFab.ClientModels;
using RSG;
using strange.extensions.mediation.impl;
using strange.extensions.context.impl;
using UnityEngine;

[System.Obsolete("StoreSettings is now a property defined in the StoreContextPlugin")]
public class StoreSettings : MonoBehaviour
{
    public StorePurchaseTypes StorePurchaseType;

    // Public properties
    public string PrimaryCatalogKey;
    public string TitleDataStoresKey;
    public string RealMoneyKey;
    public string VirtualCurrencyKey;

    // Type-specific values
    public string TitleDataStoresKeyWebGL = "StoreKeysWebGL";

    // Cached local objects
    public Dictionary<string, CatalogItem> PrimaryCatalog = new Dictionary<string, CatalogItem>();
    /// <summary>
    /// Keyed by store id, holding that store's item list.
    /// </summary>
    public Dictionary<string, List<StoreItem>> StoreLookup = new Dictionary<string, List<StoreItem>>();
}

[System.Obsolete("Depreciated, use TopBarContext and the Store classes contained there")]
public class StoreContextPlugin : ContextPlugin
{
    /// <summary>
    /// This instance is what every injected StoreSettingsModel receives, including the one
    /// LoadStoreCommand fills.
    /// </summary>
    public StoreSettingsModel storeSettings;

    public override IPromise BindComponents(StandardContext ctx)
    {
        // CrossContext exposes the same object to other contexts, so catalog and store caches
        // filled in one are visible in the rest.
        ctx.InjectionBinder.Bind<StoreSettingsModel>().To(storeSettings).ToSingleton().CrossContext();
        ctx.MediationBinder.Bind<StorePanelView>().To<StorePanelMediator>();
        ctx.MediationBinder.Bind<StoreItemView>().To<StoreItemMediator>();

        // These signals get no command; binding them makes them available for injection and
        // listening.
        ctx.CommandBinder.Bind<StoreLoadedSignal>();
        ctx.CommandBinder.Bind<StoreStartPurchaseSignal>();
        ctx.CommandBinder.Bind<StorePurchaseSuccess>();
        ctx.CommandBinder.Bind<StorePurchaseFailed>();
        ctx.CommandBinder.Bind<StorePurchaseSuccessCurrency>();

        ctx.CommandBinder.Bind<ShowStoreSignal>().To<ShowStoreCommand>();
        ctx.CommandBinder.Bind<LoadStoreSignal>().To<LoadStoreCommand>();
        
        return base.BindComponents(ctx);
    }

    public override void UnbindComponents(StandardContext ctx) 
    {
        // Each unbind mirrors a bind above; a binding added there needs its removal here.
        ctx.InjectionBinder.Unbind<StoreSettingsModel>();
        ctx.MediationBinder.Unbind<StorePanelView>();
        ctx.MediationBinder.Unbind<StoreItemView>();

        ctx.CommandBinder.Unbind<StoreLoadedSignal>();
        ctx.CommandBinder.Unbind<StoreStartPurchaseSignal>();
        ctx.CommandBinder.Unbind<StorePurchaseSuccess>();
        ctx.CommandBinder.Unbind<StorePurchaseFailed>();
        ctx.CommandBinder.Unbind<StorePurchaseSuccessCurrency>();

        ctx.CommandBinder.Unbind<ShowStoreSignal>();
        ctx.CommandBinder.Unbind<LoadStoreSignal>();
    }
}
