// Stand-in for StrangeIoC (injector): bindings by type and name, values, singletons, cross-context bindings, [Inject] property injection.
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.injector.api;
using strange.framework.api;
using strange.framework.impl;
using Binder = strange.framework.impl.Binder;

namespace strange.extensions.injector.api
{
    public interface IInjectionBinding : IBinding
    {
        IInjectionBinding To<T>();
        IInjectionBinding To(object o);
        IInjectionBinding ToSingleton();
        IInjectionBinding ToValue(object value);
        IInjectionBinding ToName(object name);
        IInjectionBinding CrossContext();
    }

    public interface IInjector
    {
        void Inject(object target);
    }

    public interface IInjectionBinder
    {
        IInjector Injector { get; }
        IInjectionBinding Bind<T>();
        IInjectionBinding Bind(object key);
        void Unbind(IBinding binding);
        void Unbind<T>();
        void Unbind<T>(object name);
        void Unbind(object key, object name);
        T GetInstance<T>();
        T GetInstance<T>(object name);
        object GetInstance(Type key);
        object GetInstance(Type key, object name);
        IInjectionBinding GetBinding(object key);
        IInjectionBinding GetBinding(object key, object name);
        IInjectionBinding GetBinding(object key, object name, BindScope scope);
    }

    public interface ICrossContextInjectionBinder : IInjectionBinder { }
}

namespace strange.extensions.injector.impl
{
    public class InjectionException : Exception
    {
        public InjectionException(string message) : base(message) { }
    }

    public class InjectionBinding : Binding, IInjectionBinding
    {
        readonly InjectionBinder binder;
        Type type;
        object value;
        bool hasValue, singleton, injected;

        public InjectionBinding(InjectionBinder binder, object key) : base(key) { this.binder = binder; }

        public IInjectionBinding To<T>() { return To(typeof(T)); }
        public IInjectionBinding To(object o) { if (o is Type t) type = t; else ToValue(o); return this; }
        public IInjectionBinding ToSingleton() { singleton = true; return this; }
        public IInjectionBinding ToValue(object v) { value = v; hasValue = true; injected = false; return this; }
        public IInjectionBinding ToName(object name) { Name = name; return this; }
        public IInjectionBinding CrossContext() { binder.MakeCross(this); return this; }

        // Instances are made and injected by the binder that owns the binding, whichever context asks.
        internal object Resolve()
        {
            if (!hasValue)
            {
                var t = type ?? (Type)Key;
                if (t.IsAbstract || t.IsInterface) throw new InjectionException("Binding of " + Key + " names no concrete type");
                // Only a parameterless constructor is used, unlike StrangeIoC, which can inject
                // constructor arguments; a type without one makes Activator.CreateInstance throw.
                var o = Activator.CreateInstance(t);
                if (singleton) { value = o; hasValue = injected = true; }
                binder.Injector.Inject(o);
                return o;
            }
            if (!injected) { injected = true; binder.Injector.Inject(value); }
            return value;
        }
    }

    public class Injector : IInjector
    {
        class Members { public PropertyInfo[] Props; public object[] Names; public MethodInfo[] Posts; }
        static readonly Dictionary<Type, Members> cache = new Dictionary<Type, Members>();
        readonly InjectionBinder binder;

        public Injector(InjectionBinder binder) { this.binder = binder; }

        public void Inject(object target) { Inject(target, null); }

        // extras: values injected by type ahead of the bindings (a mediator's view, a command's payload)
        public void Inject(object target, IList<KeyValuePair<Type, object>> extras)
        {
            if (target == null) return;
            var m = Get(target.GetType());
            for (int i = 0; i < m.Props.Length; i++)
            {
                var p = m.Props[i];
                object v = null;
                bool found = false;
                if (m.Names[i] == null && extras != null)
                    foreach (var e in extras)
                        if (p.PropertyType.IsAssignableFrom(e.Key)) { v = e.Value; found = true; break; }
                // A property with no extra and no binding is left as it was, unlike StrangeIoC,
                // which throws an InjectionException for a null binding during injection.
                if (!found) v = binder.Lookup(p.PropertyType, m.Names[i])?.Resolve();
                if (found || v != null) p.SetValue(target, v);
            }
            foreach (var post in m.Posts) post.Invoke(target, null);
        }

        static Members Get(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out var m)) return m;
                var props = new List<PropertyInfo>();
                var names = new List<object>();
                var posts = new List<MethodInfo>();
                const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var t = type; t != null; t = t.BaseType)
                {
                    foreach (var p in t.GetProperties(f))
                    {
                        var a = p.GetCustomAttribute<InjectAttribute>();
                        if (a != null && p.CanWrite) { props.Add(p); names.Add(a.Name); }
                    }
                    foreach (var mi in t.GetMethods(f))
                        if (mi.GetCustomAttribute<PostConstructAttribute>() != null) posts.Insert(0, mi);
                }
                return cache[type] = new Members { Props = props.ToArray(), Names = names.ToArray(), Posts = posts.ToArray() };
            }
        }
    }

    public class InjectionBinder : Binder, ICrossContextInjectionBinder
    {
        readonly List<InjectionBinding> cross;

        // A child context's binder shares the cross-context bindings of the root's binder.
        public InjectionBinder(InjectionBinder root)
        {
            cross = root != null ? root.cross : new List<InjectionBinding>();
            Injector = new Injector(this);
        }

        public IInjector Injector { get; }

        public IInjectionBinding Bind<T>() { return Bind(typeof(T)); }

        public IInjectionBinding Bind(object key)
        {
            var b = new InjectionBinding(this, key);
            bindings.Add(b);
            return b;
        }

        internal void MakeCross(InjectionBinding b) { if (!cross.Contains(b)) cross.Add(b); }

        public override void Unbind(IBinding binding)
        {
            base.Unbind(binding);
            cross.Remove(binding as InjectionBinding);
        }

        public void Unbind<T>() { Unbind(typeof(T), null); }
        public void Unbind<T>(object name) { Unbind(typeof(T), name); }

        InjectionBinding FindCross(object key, object name)
        {
            for (int i = cross.Count - 1; i >= 0; i--)
                if (Equals(cross[i].Key, key) && Equals(cross[i].Name, name)) return cross[i];
            return null;
        }

        internal InjectionBinding Lookup(object key, object name)
        {
            return (InjectionBinding)Find(key, name) ?? FindCross(key, name);
        }

        public IInjectionBinding GetBinding(object key) { return GetBinding(key, null); }
        public IInjectionBinding GetBinding(object key, object name) { return Lookup(key, name); }

        public IInjectionBinding GetBinding(object key, object name, BindScope scope)
        {
            return scope == BindScope.CONTEXT ? (IInjectionBinding)Find(key, name) : FindCross(key, name);
        }

        public T GetInstance<T>() { return GetInstance(typeof(T), null) is T t ? t : default; }
        public T GetInstance<T>(object name) { return GetInstance(typeof(T), name) is T t ? t : default; }
        public object GetInstance(Type key) { return GetInstance(key, null); }

        // An unbound type gives null (callers check); an unbound name is an error.
        public object GetInstance(Type key, object name)
        {
            var b = Lookup(key, name);
            if (b == null && name != null) throw new InjectionException("No binding for " + key + " named " + name);
            // An unbound, unnamed key gives null here, unlike StrangeIoC, where GetInstance throws
            // an InjectionException for any missing binding.
            return b?.Resolve();
        }
    }
}
