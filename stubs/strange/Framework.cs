// Stand-in for StrangeIoC (framework): attributes, BindScope, the binding base types.
using System;
using System.Collections.Generic;
using strange.framework.api;

public class InjectAttribute : Attribute
{
    public InjectAttribute() { }
    public InjectAttribute(object name) { Name = name; }
    public object Name { get; }
}

[AttributeUsage(AttributeTargets.Method)]
public class PostConstructAttribute : Attribute { }

// An empty namespace leaves no trace in Stubs.dll; one internal type makes `using` of it resolve in Game.dll.
namespace strange.extensions.pool.api { internal static class NamespaceMark { } }

namespace strange.framework.api
{
    public enum BindScope { COMMONS, CONTEXT }

    public interface IBinding { }
}

namespace strange.framework.impl
{
    public class Binding : IBinding
    {
        public Binding(object key) { Key = key; }
        public object Key { get; }
        public object Name { get; protected set; }
    }

    // Bindings of one context. Binding a key again wins over the earlier binding (injection) or
    // extends it (commands, mediation), so this binder never holds conflicts.
    public class Binder
    {
        public List<IBinding> Conflicts { get; } = new List<IBinding>();
        protected readonly List<Binding> bindings = new List<Binding>();

        protected Binding Find(object key, object name)
        {
            for (int i = bindings.Count - 1; i >= 0; i--)
                if (Equals(bindings[i].Key, key) && Equals(bindings[i].Name, name)) return bindings[i];
            return null;
        }

        public virtual void Unbind(IBinding binding) { bindings.Remove(binding as Binding); }

        public virtual void Unbind(object key, object name)
        {
            foreach (var b in bindings.ToArray())
                if (Equals(b.Key, key) && Equals(b.Name, name)) Unbind(b);
        }
    }
}
