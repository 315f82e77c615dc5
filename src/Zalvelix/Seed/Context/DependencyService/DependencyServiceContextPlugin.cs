/*
 * Context plugin that registers one DependencyService as a cross-context singleton behind
 * IDependencyService, so every context injecting the interface shares the same feature registry,
 * and unbinds it on teardown.
 */
using RSG;
using strange.extensions.context.impl;
using Zalvelix.Extensions.Services.api;
using Zalvelix.Extensions.Services.impl;
using Zalvelix.Seed.Context;
namespace Zalvelix.Seed.Context.DependencyService {
    public class DependencyServiceContextPlugin : ContextPlugin {

        public DependencyServiceContextPlugin() : base() { }

        public override IPromise BindComponents(StandardContext ctx) {

            ctx.InjectionBinder
                .Bind<IDependencyService>()
                .To<Zalvelix.Extensions.Services.impl.DependencyService>()
                .ToSingleton()
                .CrossContext();

            return base.BindComponents(ctx);
        }

        public override void UnbindComponents(StandardContext ctx) {

            ctx.InjectionBinder
                .Unbind<IDependencyService>();

        }
    }
}
