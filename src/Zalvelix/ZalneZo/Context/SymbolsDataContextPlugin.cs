/*
 * Maps SymbolView to SymbolMediator and, once bindings are done, prepares the configured symbols
 * for the current theme. Each SymbolData in CoreSlotsSettings gets its array index as id. It also
 * gets a sprite when the SlotGameTheme's spriteMap has an entry for its SpritePath. Unbinding
 * removes the view mapping.
 */
namespace Zalvelix.ZalneZo.Context
{
    using Zalvelix.ZalneZo.Mediators;
    using Zalvelix.ZalneZo.Views;
    using Zalvelix.Seed.Context;
    using Zalvelix.Seed.Settings;
    using RSG;
    using UnityEngine;

    public class SymbolsDataContextPlugin : ContextPlugin
    {
        public override IPromise BindComponents(StandardContext ctx)
        {
            ctx.MediationBinder.BindView<SymbolView>().ToMediator<SymbolMediator>();
            return base.BindComponents(ctx);
        }

        public override IPromise AfterBind(StandardContext ctx)
        {
            var settings    = ctx.InjectionBinder.GetInstance<CoreSlotsSettings>();
            var gameTheme   = ctx.InjectionBinder.GetInstance<SlotGameTheme>();

            if (settings)
            {
                // Skipped when the settings are not bound, leaving symbol ids and sprites as they
                // were.
                this.CacheSymbolImagesForTheme(settings.SymbolData, gameTheme);
            }
            return base.AfterBind(ctx);
        }

        public override void UnbindComponents(StandardContext ctx)
        {
            ctx.MediationBinder.Unbind<SymbolView>();
            base.UnbindComponents(ctx);
        }

        private void CacheSymbolImagesForTheme(SymbolData[] symbols, SlotGameTheme theme)
        {
            if (symbols == null)
            {
                return;
            }

            if (!theme)
            {
                return;
            }

            Sprite sprite = null;
            for(int i = 0; i < symbols.Length; ++i)
            {
                SymbolData symbol = symbols[i];
                // Ids follow array order, so the third symbol gets id 2; with no theme the early
                // return above leaves ids unchanged.
                symbols[i].id = i; // set id at the same time just to be sure
                // A path missing from spriteMap keeps the symbol's existing sprite.
                if (theme.spriteMap.TryGetValue(symbol.SpritePath, out sprite))
                {
                    symbols[i].symbolSprite = sprite;
                }
            }
        }
    }
}
