/*
 * Binds a chosen theme and its game resources for injection across contexts when a context starts,
 * and unbinds both when it stops.
 */
using Zalvelix.Seed.Context;
using RSG;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using Zalvelix.Seed.Context.SceneService;
using Zalvelix.Extensions.Services.api;

[System.ObsoleteAttribute("A InspectorContextPlugin in the specific Slots scene should be handling this")]
public class ThemeContextPlugin : ContextPlugin
{
    public string targetTheme = string.Empty;
    public ThemeGroup themeGroup;

    public override IPromise BindComponents(StandardContext ctx) 
    {
        if (themeGroup != null)
        {
            Theme chosen = null;
            SlotGameResources chosenResources = null;

            // targetTheme names the entry to use. When that name is absent from a dictionary, the
            // group's current theme or current resources are used instead, chosen separately for
            // each.
            if (!themeGroup.themes.TryGetValue(targetTheme, out chosen))
                chosen = themeGroup.CurrentTheme;

            if (!themeGroup.resources.TryGetValue(targetTheme, out chosenResources))
                chosenResources = themeGroup.CurrentGameResources;

            // Cleared so that a later BindComponents call on this plugin skips the binding block.
            themeGroup = null;

            // chosenResources must not be null here. chosen is bound as null when it is not a
            // SlotGameTheme.
            chosenResources.SetDatabase();
            ctx.InjectionBinder.Bind<SlotGameTheme>().ToValue(chosen as SlotGameTheme).CrossContext();
            ctx.InjectionBinder.Bind<SlotGameResources>().ToValue(chosenResources).CrossContext();
        }

        return base.BindComponents(ctx);
    }

    public override void UnbindComponents(StandardContext ctx)
    {
        ctx.InjectionBinder.Unbind<SlotGameTheme>();
        ctx.InjectionBinder.Unbind<SlotGameResources>();
    }
}
