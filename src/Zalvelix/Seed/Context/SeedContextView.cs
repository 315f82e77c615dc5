using System;
using System.Collections.Generic;
using System.Linq;
using RSG;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using Zalvelix.Seed.Context.SceneService;
using StrangeContext = strange.extensions.context.impl.Context;

namespace Zalvelix.Seed.Context
{
    /// <summary>
    /// Starts a StandardContext on Start (once the scene has woken) and runs the ContextPlugins on
    /// its GameObject phase by phase in component order. After Launch the views are mediated,
    /// then OnContextReady resolves and the views get Loaded(). A failed phase stops the start
    /// and is logged. The root context also binds the scene service cross-context.
    /// </summary>
    public class SeedContextView : ContextView, IContextView
    {
        readonly Promise ready = new Promise();
        StandardContext ctx;
        ContextPlugin[] plugins = new ContextPlugin[0];
        /// <summary>The plugins whose Launch has run, in order.</summary>
        public readonly List<ContextPlugin> Launched = new List<ContextPlugin>();

        public IPromise OnContextReady { get { return ready; } }

        protected virtual void Start()
        {
            ctx = new StandardContext(this);
            if (StrangeContext.firstContext == ctx)
            {
                // The root context outlives the scene it came in: scene swaps (ButtonView) dispose the scene they start from.
                DontDestroyOnLoad(gameObject);
                ctx.InjectionBinder.Bind<ISceneService>().ToValue(new SceneManagerService(ctx, ready)).CrossContext();
            }
            context = ctx;
            plugins = GetComponents<ContextPlugin>();
            Promise.Resolved()
                .Then(() => Phase(p => p.BindComponents(ctx)))
                .Then(() => Phase(p => p.AfterBind(ctx)))
                .Then(() => Phase(p => p.Prelaunch(ctx)))
                .Then(() =>
                {
                    foreach (var p in plugins) { p.Launch(ctx); Launched.Add(p); }
                    ctx.MediateViews();
                    ready.Resolve();
                    ctx.ViewsLoaded();
                })
                .Catch(ex => Debug.LogException(ex));
        }

        IPromise Phase(Func<ContextPlugin, IPromise> phase)
        {
            return Promise.All(plugins.Select(phase).ToArray());
        }

        protected virtual void OnDestroy()
        {
            if (ctx == null) return;
            for (int i = plugins.Length - 1; i >= 0; i--)
            {
                try { plugins[i].UnbindComponents(ctx); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
            ctx.Remove();
            ctx = null;
        }
    }
}
