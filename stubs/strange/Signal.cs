// Stand-in for StrangeIoC (signals): Signal with 0-3 payload values, listeners, one-shot listeners.
using System;
using System.Collections.Generic;
using strange.extensions.signal.api;

namespace strange.extensions.signal.api
{
    /// <summary>
    /// IBaseSignal here declares only Dispatch(object[]), unlike StrangeIoC's, which also declares
    /// AddListener, AddOnce and RemoveListener for Action&lt;IBaseSignal, object[]&gt; callbacks
    /// and GetTypes.
    /// </summary>
    public interface IBaseSignal
    {
        void Dispatch(object[] args);
    }
}

namespace strange.extensions.signal.impl
{
    public abstract class BaseSignal : IBaseSignal
    {
        readonly List<Delegate> listeners = new List<Delegate>();
        readonly List<Delegate> once = new List<Delegate>();
        internal Action<object[]> commands;                  // the command bindings of this signal
        internal abstract Type[] PayloadTypes { get; }

        protected void Add(Delegate d, bool one)
        {
            var l = one ? once : listeners;
            if (d != null && !l.Contains(d)) l.Add(d);
        }

        protected void Remove(Delegate d) { listeners.Remove(d); once.Remove(d); }

        protected void Fire<TD>(Action<TD> call, object[] args) where TD : Delegate
        {
            foreach (var d in listeners.ToArray()) call((TD)d);
            var o = once.ToArray();
            once.Clear();
            foreach (var d in o) call((TD)d);
            commands?.Invoke(args);
        }

        void IBaseSignal.Dispatch(object[] args) { DispatchArgs(args); }
        internal abstract void DispatchArgs(object[] args);
    }

    public class Signal : BaseSignal
    {
        internal override Type[] PayloadTypes => Type.EmptyTypes;
        public void AddListener(Action a) { Add(a, false); }
        public void AddOnce(Action a) { Add(a, true); }
        public void RemoveListener(Action a) { Remove(a); }
        public void Dispatch() { Fire<Action>(d => d(), new object[0]); }
        internal override void DispatchArgs(object[] args) { Dispatch(); }
    }

    public class Signal<T> : BaseSignal
    {
        internal override Type[] PayloadTypes => new[] { typeof(T) };
        public void AddListener(Action<T> a) { Add(a, false); }
        public void AddOnce(Action<T> a) { Add(a, true); }
        public void RemoveListener(Action<T> a) { Remove(a); }
        public void Dispatch(T a) { Fire<Action<T>>(d => d(a), new object[] { a }); }
        internal override void DispatchArgs(object[] args) { Dispatch((T)args[0]); }
    }

    public class Signal<T, U> : BaseSignal
    {
        internal override Type[] PayloadTypes => new[] { typeof(T), typeof(U) };
        public void AddListener(Action<T, U> a) { Add(a, false); }
        public void AddOnce(Action<T, U> a) { Add(a, true); }
        public void RemoveListener(Action<T, U> a) { Remove(a); }
        public void Dispatch(T a, U b) { Fire<Action<T, U>>(d => d(a, b), new object[] { a, b }); }
        internal override void DispatchArgs(object[] args) { Dispatch((T)args[0], (U)args[1]); }
    }

    public class Signal<T, U, V> : BaseSignal
    {
        internal override Type[] PayloadTypes => new[] { typeof(T), typeof(U), typeof(V) };
        public void AddListener(Action<T, U, V> a) { Add(a, false); }
        public void AddOnce(Action<T, U, V> a) { Add(a, true); }
        public void RemoveListener(Action<T, U, V> a) { Remove(a); }
        public void Dispatch(T a, U b, V c) { Fire<Action<T, U, V>>(d => d(a, b, c), new object[] { a, b, c }); }
        internal override void DispatchArgs(object[] args) { Dispatch((T)args[0], (U)args[1], (V)args[2]); }
    }
}
