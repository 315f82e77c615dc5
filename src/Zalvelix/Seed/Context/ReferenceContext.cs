using RSG;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using StrangeContext = strange.extensions.context.impl.Context;

namespace Zalvelix.Seed.Context
{
    /// <summary>
    /// Lets a scene without its own context join an existing one: the views under it register with
    /// the referenced context (the first context if none is set by Start).
    /// </summary>
    public class ReferenceContext : ContextView, IContextView
    {
        IPromise ready;

        public IPromise OnContextReady
        {
            get { return ready ?? (context?.GetContextView() as IContextView)?.OnContextReady; }
        }

        public void SetReference(IContext context, IPromise onContextReady)
        {
            ready = onContextReady;
            this.context = context;
        }

        protected virtual void Start()
        {
            if (context == null) context = StrangeContext.firstContext;
        }
    }
}
