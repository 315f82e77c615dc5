/*
 * A context plugin that publishes one MiniGamesManager instance as an injection value during
 * binding and removes that binding on unbind, deferring to the base plugin each time.
 */
using UnityEngine;
using Zalvelix.Seed.Context;
using RSG;
using strange.extensions.injector.api;
using System;

[Obsolete]
public class GameManagerContext : ContextPlugin
{
    public PlayFabDataStore playFabDataStore;

    public MiniGamesManager miniGamesManager = new MiniGamesManager();

    public override IPromise BindComponents(StandardContext ctx)
    {
        var miniGameSettings = GetComponentsInChildren<IMiniGameSettings>();
        for (int i = 0; i < miniGameSettings.Length; i++)
        {
            var settings = miniGameSettings[i];
            string MiniGameTitle = settings.MiniGameTitle;
        }
        // CrossContext lets other contexts resolve this same manager instance, not only this
        // context.
        ctx.InjectionBinder.Bind<MiniGamesManager>().ToValue(miniGamesManager).CrossContext();
        return base.BindComponents(ctx);
    }

    public override void UnbindComponents(StandardContext ctx)
    {
        // This unbinds before the base call, which is the reverse of the order used in
        // BindComponents.
        ctx.InjectionBinder.Unbind<MiniGamesManager>();
        base.UnbindComponents(ctx);
    }
}
