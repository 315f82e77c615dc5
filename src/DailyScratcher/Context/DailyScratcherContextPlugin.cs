/*
 * Registers the daily scratcher service and four view-to-mediator bindings in a context, then
 * configures the service and loads it once the PlayFab store reports a login. BindComponents and
 * UnbindComponents add and remove the same bindings. AfterBind injects the scene-assigned service,
 * copies the minigame title and timer field name into it, and defers Load until the login promise
 * resolves. LoadData reads nested JSON strings. A title-data entry keyed by minigame title gives
 * the cooldown, spawn table, chance count and reveal threshold, and a player-data entry gives the
 * saved timer.
 */
using DailyScratcher.Mediators;
using DailyScratcher.Services;
using Zalvelix.Extensions;
using Zalvelix.Extensions.Services.api;
using Zalvelix.Seed.Context;
using PlayFab.ClientModels;
using RSG;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DailyScratcher.Context
{
    public class DailyScratcherContextPlugin : ContextPlugin
    {
        [SerializeField]
        private DailyScratcherService dailyScratcherService = null;
        [SerializeField]
        private string MinigameTitle = "DailyScratcher";
        [SerializeField]
        private string playerTimerField = "DailyScratcherTimer";
        public override IPromise BindComponents(StandardContext ctx)
        {
            ctx.InjectionBinder.Bind<DailyScratcherService>().ToValue(dailyScratcherService);
            ctx.MediationBinder.Bind<Views.ScratcherBoardView>().To<ScratcherBoardMediator>();
            ctx.MediationBinder.Bind<Views.ScratchFocusPanelView>().To<ScratchFocusPanelMediator>();
            ctx.MediationBinder.Bind<Views.ScratcherDailyTimerView>().To<ScratcherDailyTimerMediator>();
            ctx.MediationBinder.Bind<Views.ScratcherPurchaseButtonView>().To<ScratcherPurchaseButtonMediator>();
            return base.BindComponents(ctx);
        }

        public override IPromise AfterBind(StandardContext ctx)
        {
            IDependencyService ds = ctx.InjectionBinder.GetInstance<IDependencyService>();
            PlayFabDataStore playFabDataStore = ctx.InjectionBinder.GetInstance<PlayFabDataStore>();
            // The serialized instance is injected explicitly here so its dependencies are in place
            // before the deferred Load uses them.
            ctx.InjectionBinder.Injector.Inject(dailyScratcherService);
            dailyScratcherService.MinigameTitle = this.MinigameTitle;
            dailyScratcherService.TimerName = playerTimerField;
            // Load runs only after the login promise resolves, so the store's data can be read.
            playFabDataStore.OnLoggedIn.Promise.Then(() =>
            {
                dailyScratcherService.Load(playFabDataStore);
            });

            return base.AfterBind(ctx);
        }

        public override void UnbindComponents(StandardContext ctx)
        {
            // These remove exactly the bindings made in BindComponents.
            ctx.InjectionBinder.Unbind<DailyScratcherService>();
            ctx.MediationBinder.Unbind<Views.ScratcherBoardView>();
            ctx.MediationBinder.Unbind<Views.ScratchFocusPanelView>();
            ctx.MediationBinder.Unbind<Views.ScratcherDailyTimerView>();
            ctx.MediationBinder.Unbind<Views.ScratcherPurchaseButtonView>();
            base.UnbindComponents(ctx);
        }

        public override void Launch(StandardContext ctx)
        {
            base.Launch(ctx);
        }

        /// <summary>
        /// Each level is a JSON string that decodes to a string-to-string dictionary, and values
        /// are decoded again into their typed form. A key missing at any level leaves the matching
        /// service field as it was.
        /// </summary>
        private void LoadData(PlayFabDataStore datastore)
        {
            string dataString = string.Empty;
            string minigameJson = string.Empty;

            //load the title data
            if (datastore.TitleData.TryGetValue("Minigames_Title_Data", out minigameJson))
            {
                var minigameJsonDict = minigameJson.PlayfabJsonToObject<Dictionary<string, string>>();
                string scratcherJson = string.Empty;
                if (minigameJsonDict.TryGetValue(MinigameTitle, out scratcherJson))
                {
                    Dictionary<string, string> dailyScratcherDict = scratcherJson.PlayfabJsonToObject<Dictionary<string, string>>();
                    //RetryCooldownTicks
                    if (dailyScratcherDict.TryGetValue("RetryCooldownTicks", out dataString))
                    {
                        // RetryCooldownTicks is decoded as a long and wrapped in
                        // SerialiableTimeSpan.
                        this.dailyScratcherService.CooldownTimeSpan = new SerialiableTimeSpan(dataString.PlayfabJsonToObject<long>());
                    }
                    //SpawnData
                    if (dailyScratcherDict.TryGetValue("SpawnData", out dataString))
                    {
                        // SpawnData decodes as a JSON array of ScratcherSpawnData and replaces the
                        // whole array.
                        this.dailyScratcherService.spawnData = dataString.PlayfabJsonToObject<DailyScratcher.API.ScratcherSpawnData[]>();
                    }
                    //MaxScratchChances
                    if (dailyScratcherDict.TryGetValue("MaxScratchChances", out dataString))
                    {
                        this.dailyScratcherService.maxChances = dataString.PlayfabJsonToObject<int>();
                    }
                    //RevealThreshold
                    if (dailyScratcherDict.TryGetValue("RevealThreshold", out dataString))
                    {
                        // RevealThreshold is decoded as a float and stored unchanged.
                        this.dailyScratcherService.revealPercentageThreshold = dataString.PlayfabJsonToObject<float>();
                    }
                }
            }

            UserDataRecord playerMinigameJson = null;
            //Load the Player Data
            if (datastore.UserData.TryGetValue("Minigames_Player_Data", out playerMinigameJson))
            {
                // User data entries are UserDataRecord objects, so the JSON string is taken from
                // Value.
                Dictionary<string, string> playerMinigameDict = playerMinigameJson.Value.PlayfabJsonToObject<Dictionary<string, string>>();
                if (playerMinigameDict.TryGetValue(MinigameTitle, out dataString))
                {
                    Dictionary<string, string> scratcherMinigameDict = dataString.PlayfabJsonToObject<Dictionary<string, string>>();
                    //PlayerTimer
                    if (scratcherMinigameDict.TryGetValue("Timer", out dataString))
                    {
                        // The stored long is used as DateTime ticks, so the resulting DateTimeKind
                        // is Unspecified.
                        this.dailyScratcherService.coolDownTimer = new DateTime(dataString.PlayfabJsonToObject<long>());
                    }
                }
            }
        }
    }
}
