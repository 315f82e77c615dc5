/*
 * Wires minigame support into a strange context. BindComponents registers the shared
 * MiniGamesManager, the reward, testing and tools views and ExitMiniGameSignal. AfterBind injects
 * the manager, creates a minigame for each IMiniGameSettings found on this object's hierarchy,
 * and, once a chosen feature is ready, initializes them from a PlayFab catalog and resolves a
 * named resettable promise. UnbindComponents removes the bindings and resets that promise so it
 * can be settled again.
 */
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using Zalvelix.Extensions;
using Zalvelix.Extensions.ResettablePromise;
using Zalvelix.Seed;
using Zalvelix.Seed.Context;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using RSG;
using UnityEngine;
using Zalvelix.AssetServices;
using Zalvelix.Extensions.Services;
using Zalvelix.Extensions.Services.Unity;
using Zalvelix.Extensions.Services.api;
using Zalvelix.Extensions.UnityAsync;
using Zalvelix.ZalneZo;
using Zalvelix.ZalneZo.Context;
using PlayFab.ClientModels;
using strange.extensions.injector.api;
using UnityEngine.Events;
using UnityEngine.Purchasing;

namespace Zalvelix.ZalneZo.Context
{
    public class MiniGamesContextPlugin : ContextPlugin
    {
        /// <summary>
        /// Passed to IDependencyService.WaitFor; catalog loading starts only after it resolves.
        /// </summary>
        [Tooltip("Designate which feature the should we wait to be ready before we Load Minigames")]
        public DependencyFeatureData WaitForFeature;
        /// <summary>
        /// Key into PlayFabDataStore.Catalog; when absent the promise is rejected.
        /// </summary>
        [Tooltip("Specify which Playfab Catalogue to grab the data from")]
        public string CatalogVersion = "Mini Games";
        /// <summary>
        /// Name of the promise in ResettablePromiseDictionary that this plugin settles; if none has
        /// this name, catalog initialization is skipped.
        /// </summary>
        [Tooltip("Specify which Playfab Catalogue to grab the data from")]
        public string OnMiniGamesSetPromiseName = "OnMiniGamesSet";
        /// <summary>
        /// Created with the plugin and bound by value, so the context shares this one instance.
        /// </summary>
        public MiniGamesManager miniGamesManager = new MiniGamesManager();

        public override IPromise BindComponents(StandardContext ctx)
        {
            ctx.InjectionBinder.Bind<MiniGamesManager>().ToValue(miniGamesManager);
            ctx.MediationBinder.BindView<MiniGameRewardsView>();
            ctx.CommandBinder.Bind<ExitMiniGameSignal>();
            // Only the testing view gets an explicit mediator; the other views are bound with
            // BindView alone.
            ctx.MediationBinder.Bind<MiniGameTestingView>().To<MiniGameTestingMediator>();
            ctx.MediationBinder.BindView<MiniGameTools>();
            return base.BindComponents(ctx);
        }

        public override IPromise AfterBind(StandardContext ctx)
        {
            ResettablePromiseDictionary promDic = ctx.InjectionBinder.GetInstance<ResettablePromiseDictionary>();
            IDependencyService dependencyService = ctx.InjectionBinder.GetInstance<IDependencyService>();
            IMiniGameSettings[] minigames = GetComponentsInChildren<IMiniGameSettings>();
            // Injection runs before the CreateMinigame calls below, so the manager's injected
            // members are set when they run.
            ctx.InjectionBinder.Injector.Inject(miniGamesManager);
            // Create minigames in editor
            if (minigames != null)
            {
                for (int i = 0; i < minigames.Length; i++)
                {
                    miniGamesManager.CreateMinigame(minigames[i]);
                }
            }
         
            // Without the dependency service or the named promise, minigames are created but never
            // initialized from the catalog.
            if(dependencyService != null)
            {
                ResettablePromise OnMiniGamesSet = null;
                if (promDic.TryGetValue(OnMiniGamesSetPromiseName, out OnMiniGamesSet))
                {
                    // Continues asynchronously, so AfterBind returns before initialization
                    // finishes; completion is signalled only through the promise.
                    dependencyService.WaitFor(WaitForFeature)
                    .Then(() =>
                    {
                        ICrossContextInjectionBinder injectionBinder = ctx.InjectionBinder;
                        PlayFabDataStore dataStore = injectionBinder.GetInstance<PlayFabDataStore>();
                        // The data store is fetched when the feature becomes ready, not at bind
                        // time.
                        if (dataStore == null) { 
                            OnMiniGamesSet.Reject("PlayFabDataStore has not been binded");
                            return;
                        }
                        
                        Dictionary<string, CatalogItem> catalog = null;
                        if (dataStore.Catalog.TryGetValue(CatalogVersion, out catalog))
                        {
                            // The promise resolves only when InitializeAllMinigames invokes its
                            // completion callback.
                            miniGamesManager.InitializeAllMinigames(catalog, injectionBinder, () =>
                            {
                                OnMiniGamesSet.Promise.Resolve();
                            });
                        }
                        else
                        {
                            OnMiniGamesSet.Reject("PlayFabDataStore does not contain the MiniGame Catalogue");
                        }

                    })
                    .CatchAndDone();  
                }
            }
          
            
            return base.AfterBind(ctx);
        }
        
        public override void UnbindComponents(StandardContext ctx)
        {
            ctx.InjectionBinder.Unbind<MiniGamesManager>();
            ctx.MediationBinder.Unbind<MiniGameRewardsView>();
            ctx.CommandBinder.Unbind<ExitMiniGameSignal>();
            ctx.MediationBinder.Unbind<MiniGameTestingView>();
            ctx.MediationBinder.Unbind<MiniGameTools>();
            ResettablePromiseDictionary promDic = ctx.InjectionBinder.GetInstance<ResettablePromiseDictionary>();
            IDependencyService dependencyService = ctx.InjectionBinder.GetInstance<IDependencyService>();
            
            if(dependencyService != null)
            {
                ResettablePromise OnMiniGamesSet = null;
                if (promDic.TryGetValue(OnMiniGamesSetPromiseName, out OnMiniGamesSet))
                {
                    // Resetting lets a later AfterBind settle the promise again; it is reached
                    // only when the dependency service and the named promise are both present.
                    OnMiniGamesSet.Reset();
                }
            }
            
        }
    }
}
