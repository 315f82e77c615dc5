// Stand-in for StrangeIoC (context): contexts with cross-context bindings, the context view, view registration.
using System;
using System.Collections.Generic;
using RSG;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
    public interface IContext
    {
        void AddView(object view);
        void RemoveView(object view);
        object GetContextView();
    }

    public interface IContextView
    {
        IPromise OnContextReady { get; }
    }
}

namespace strange.extensions.context.impl
{
    public class Context : IContext
    {
        public static IContext firstContext;
        static readonly List<View> orphans = new List<View>();   // views that woke before any context existed
        readonly object contextView;

        // The first context made is the root; later ones are its children.
        public Context(object contextView)
        {
            // Unlike StrangeIoC, building a context runs no startup here; bindings are mapped and
            // views mediated only when MediateViews and ViewsLoaded are called.
            this.contextView = contextView;
            if (firstContext == null) firstContext = this;
        }

        public virtual object GetContextView() { return contextView; }
        public virtual void AddView(object view) { }
        public virtual void RemoveView(object view) { }

        public virtual void Remove()
        {
            if (firstContext == this) firstContext = null;
        }

        internal static void AddOrphan(View view)
        {
            if (firstContext != null) firstContext.AddView(view);
            else orphans.Add(view);
        }

        internal static View[] TakeOrphans()
        {
            var a = orphans.ToArray();
            orphans.Clear();
            return a;
        }
    }

    public class CrossContext : Context
    {
        public ICrossContextInjectionBinder InjectionBinder { get; }

        public CrossContext(object contextView) : base(contextView)
        {
            var root = firstContext == this ? null : (InjectionBinder)((CrossContext)firstContext).InjectionBinder;
            InjectionBinder = new InjectionBinder(root);
            InjectionBinder.Bind<IInjectionBinder>().ToValue(InjectionBinder);
        }
    }

    public class MVCSContext : CrossContext
    {
        readonly List<View> views = new List<View>();
        readonly List<View> pending = new List<View>();
        bool mediating, loaded;

        public ICommandBinder CommandBinder { get; }
        public IMediationBinder MediationBinder { get; }

        public MVCSContext(object contextView) : base(contextView)
        {
            CommandBinder = new CommandBinder((InjectionBinder)InjectionBinder);
            MediationBinder = new MediationBinder();
        }

        // Views wait until MediateViews (bindings made); then each is injected and gets its mediators.
        public override void AddView(object view)
        {
            var v = (View)view;
            if (!mediating) { if (!pending.Contains(v)) pending.Add(v); return; }
            if (v == null || v.context != null) return;
            v.context = this;
            views.Add(v);
            var injector = (Injector)InjectionBinder.Injector;
            injector.Inject(v);
            var extra = new[] { new KeyValuePair<Type, object>(v.GetType(), v) };
            foreach (var t in ((MediationBinder)MediationBinder).MediatorsOf(v.GetType()))
            {
                var m = (Mediator)v.gameObject.AddComponent(t);
                injector.Inject(m, extra);
                v.mediators.Add(m);
                m.OnRegister();
            }
            if (loaded) v.Loaded();
        }

        // Works from any context: the view leaves the context it registered with.
        public override void RemoveView(object view)
        {
            var v = view as View;
            if ((object)v == null || v.context == null) return;
            v.context.views.Remove(v);
            v.context = null;
            var ms = v.mediators.ToArray();
            v.mediators.Clear();
            foreach (var m in ms)
            {
                m.OnRemove();
                if (m != null) UnityEngine.Object.Destroy(m);
            }
        }

        public void MediateViews()
        {
            mediating = true;
            var list = new List<View>(pending);
            pending.Clear();
            if (firstContext == this) list.AddRange(TakeOrphans());
            // Each view registers on its own, as Unity's views do: one that throws does not stop the others.
            foreach (var v in list) Guard(() => AddView(v));
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception ex) { UnityEngine.Debug.LogException(ex); }
        }

        public void ViewsLoaded()
        {
            loaded = true;
            foreach (var v in views.ToArray()) if (v != null) Guard(v.Loaded);
        }

        public override void Remove()
        {
            ((CommandBinder)CommandBinder).UnbindAll();
            base.Remove();
        }
    }

    /// <summary>
    /// Unlike StrangeIoC's ContextView, destroying this component does not remove its context.
    /// </summary>
    public class ContextView : MonoBehaviour
    {
        readonly List<View> pending = new List<View>();
        IContext ctx;

        // Views that woke before the context was set are handed to it when it is.
        public IContext context
        {
            get { return ctx; }
            set
            {
                ctx = value;
                if (value == null) return;
                foreach (var v in pending) value.AddView(v);
                pending.Clear();
            }
        }

        internal void AddView(View view)
        {
            if (ctx != null) ctx.AddView(view);
            else pending.Add(view);
        }
    }
}
