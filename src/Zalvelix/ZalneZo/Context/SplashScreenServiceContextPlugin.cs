/*
 * Registers a splash screen servicer and a set of SplashScreenData assets, assigned in the
 * Inspector, with the context's injection binder, and removes them again on teardown. Each data
 * asset is bound under its own string name, so an injection point asks for a particular splash by
 * that name.
 */
using UnityEngine;

using RSG;                  // Promises
using Zalvelix.Seed.Context;
using Zalvelix.AudioServices;
using Zalvelix.ZalneZo.Impl;
using Zalvelix.ZalneZo.Models;
using Zalvelix.ZalneZo.Views;
using Zalvelix.ZalneZo.Mediators;
using Zalvelix.ZalneZo.Services;
using Zalvelix.ZalneZo.Behaviours;
using Zalvelix.WinFactory.Services;
using Zalvelix.Seed.Context.Models;
using ValraRia.Context;
using Zalvelix.Audio.Services;

namespace Zalvelix.ZalneZo.Context
{
    public class SplashScreenServiceContextPlugin : ContextPlugin
    {
        /// <summary>
        /// Assigned in the Inspector and passed to the binder as it is.
        /// </summary>
        public SplashScreenServicer splashScreenServicer;

        [Header("Splash screens shown at Stand")]
        public SplashScreenData m_freeSpinSplash;
        public SplashScreenData m_bigWinSplash;
        public SplashScreenData m_freeSpinEndSplash;

        [Header("Splash screens shown instantly on request")]
        public SplashScreenData m_missedPayoutsMessage;
        public SplashScreenData m_newLevelMessage;
        public SplashScreenData m_outOfCreditsStandardMessage;
        public SplashScreenData m_outOfCreditsTournamentMessage;
        public SplashScreenData m_spinErrorMessage;
        public SplashScreenData m_bombBoostActivatedMessage;
        public SplashScreenData m_multiBoostActivatedMessage;
        public SplashScreenData m_miniGameXPTestMessage;


        public override IPromise BindComponents(StandardContext ctx)
        {
            #region Bind components

            // Binds this one servicer instance, so every injected SplashScreenServicer in the
            // context gets this same object.
            ctx.InjectionBinder.Bind<SplashScreenServicer>().ToValue(splashScreenServicer);

            // All of these bindings share the type SplashScreenData, so only the name tells them
            // apart. Each name string must match exactly the name used where the value is
            // injected.
            ctx.InjectionBinder.Bind<SplashScreenData>().ToName("FreeSpinSplash").ToValue(m_freeSpinSplash);
            ctx.InjectionBinder.Bind<SplashScreenData>().ToName("BigWinSplash").ToValue(m_bigWinSplash);
            ctx.InjectionBinder.Bind<SplashScreenData>().ToName("FreeSpinEndSplash").ToValue(m_freeSpinEndSplash);

            ctx.InjectionBinder.Bind<SplashScreenData>().ToName("MissedPayoutsMessage").ToValue(m_missedPayoutsMessage);
            ctx.InjectionBinder.Bind<SplashScreenData>().ToName("NewLevelMessage").ToValue(m_newLevelMessage);
            ctx.InjectionBinder.Bind<SplashScreenData>().ToName("OutOfCreditsStandardMessage").ToValue(m_outOfCreditsStandardMessage);
            ctx.InjectionBinder.Bind<SplashScreenData>().ToName("OutOfCreditsTournamentMessage").ToValue(m_outOfCreditsTournamentMessage);
            ctx.InjectionBinder.Bind<SplashScreenData>().ToName("SpinErrorMessage").ToValue(m_spinErrorMessage);
            ctx.InjectionBinder.Bind<SplashScreenData>().ToName("BombBoostActivatedMessage").ToValue(m_bombBoostActivatedMessage);
            ctx.InjectionBinder.Bind<SplashScreenData>().ToName("MultiBoostActivatedMessage").ToValue(m_multiBoostActivatedMessage);
            ctx.InjectionBinder.Bind<SplashScreenData>().ToName("MiniGameXPTestMessage").ToValue(m_miniGameXPTestMessage);
            #endregion

            // This plugin's bindings are registered before the base call, and the base promise is
            // returned to the caller unchanged.
            return base.BindComponents(ctx);
        }

        /// <summary>
        /// Unbinds the same type and the same names, string for string, that BindComponents bound.
        /// </summary>
        public override void UnbindComponents(StandardContext ctx)
        {
            ctx.InjectionBinder.Unbind<SplashScreenServicer>();

            ctx.InjectionBinder.Unbind<SplashScreenData>("FreeSpinSplash");
            ctx.InjectionBinder.Unbind<SplashScreenData>("BigWinSplash");
            ctx.InjectionBinder.Unbind<SplashScreenData>("FreeSpinEndSplash");

            ctx.InjectionBinder.Unbind<SplashScreenData>("MissedPayoutsMessage");
            ctx.InjectionBinder.Unbind<SplashScreenData>("NewLevelMessage");
            ctx.InjectionBinder.Unbind<SplashScreenData>("OutOfCreditsStandardMessage");
            ctx.InjectionBinder.Unbind<SplashScreenData>("OutOfCreditsTournamentMessage");
            ctx.InjectionBinder.Unbind<SplashScreenData>("SpinErrorMessage");
            ctx.InjectionBinder.Unbind<SplashScreenData>("BombBoostActivatedMessage");
            ctx.InjectionBinder.Unbind<SplashScreenData>("MultiBoostActivatedMessage");
            ctx.InjectionBinder.Unbind<SplashScreenData>("MiniGameXPTestMessage");

            // The base teardown runs only after this plugin's own bindings are removed.
            base.UnbindComponents(ctx);
        }
    }
}
