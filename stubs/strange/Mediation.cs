// Stand-in for StrangeIoC (mediation): views that register with their context on waking, mediators bound to view types.
using System;
using System.Collections.Generic;
using strange.extensions.context.impl;
using strange.extensions.mediation.api;
using strange.framework.api;
using strange.framework.impl;
using UnityEngine;

namespace strange.extensions.mediation.api
{
    public interface IView { }

    public interface IMediator
    {
        void OnRegister();
        void OnRemove();
    }

    public interface IMediationBinding : IBinding
    {
        IMediationBinding To<T>();
        IMediationBinding To(object mediator);
        IMediationBinding ToMediator<T>();
    }

    public interface IMediationBinder
    {
        IMediationBinding Bind<T>();
        IMediationBinding BindView<T>();
        IMediationBinding Bind(object view);
        void Unbind<T>();
        void Unbind(IBinding binding);
        IBinding GetBinding(object key, object name, BindScope scope);
    }
}

namespace strange.extensions.mediation.impl
{
    public class MediationBinding : Binding, IMediationBinding
    {
        internal readonly List<Type> mediators = new List<Type>();

        public MediationBinding(object key) : base(key) { }

        public IMediationBinding To<T>() { return To(typeof(T)); }
        public IMediationBinding ToMediator<T>() { return To(typeof(T)); }
        public IMediationBinding To(object mediator) { var t = (Type)mediator; if (!mediators.Contains(t)) mediators.Add(t); return this; }
    }

    // Binding a view type again adds to its mediators.
    public class MediationBinder : Binder, IMediationBinder
    {
        public IMediationBinding Bind<T>() { return Bind(typeof(T)); }
        public IMediationBinding BindView<T>() { return Bind(typeof(T)); }

        public IMediationBinding Bind(object view)
        {
            if (Find(view, null) is MediationBinding old) return old;
            var b = new MediationBinding(view);
            bindings.Add(b);
            return b;
        }

        public void Unbind<T>() { Unbind(typeof(T), null); }

        public IBinding GetBinding(object key, object name, BindScope scope)
        {
            return scope == BindScope.CONTEXT ? Find(key, name) : null;
        }

        internal Type[] MediatorsOf(Type view)
        {
            return (Find(view, null) as MediationBinding)?.mediators.ToArray() ?? Type.EmptyTypes;
        }
    }

    public class Mediator : MonoBehaviour, IMediator
    {
        public virtual void OnRegister() { }
        public virtual void OnRemove() { }
        public virtual void OnEnabled() { }
    }

    public class EventMediator : Mediator { }

    // Registers with the nearest context right after its Awake (whatever Awake the subclass declares).
    public class View : MonoBehaviour, IView
    {
        internal MVCSContext context;
        internal readonly List<Mediator> mediators = new List<Mediator>();

        static View() { PlayerLoop.Awoken += b => (b as View)?.Register(); }

        void Register()
        {
            var cv = GetComponentInParent<ContextView>();
            // Unlike StrangeIoC's View, which only walks up its parents before falling back to the
            // first context, this stub also searches every root object of the scene for a
            // ContextView.
            if (cv == null)
                foreach (var root in gameObject.scene.GetRootGameObjects())
                    if ((cv = root.GetComponentInChildren<ContextView>()) != null) break;
            if (cv != null) cv.AddView(this);
            else Context.AddOrphan(this);
        }

        public virtual void OnEnable()
        {
            if (context != null) foreach (var m in mediators.ToArray()) m.OnEnabled();
        }

        protected virtual void OnDisable() { }

        protected virtual void OnDestroy() { context?.RemoveView(this); }

        public virtual void Loaded() { }
    }
}
