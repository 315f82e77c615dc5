// Stand-in for StrangeIoC (commands): signals bound to commands, payload injection, retain/release/fail, sequences.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;
using strange.framework.api;
using strange.framework.impl;

namespace strange.extensions.command.api
{
    public interface ICommand
    {
        void Execute();
    }

    public interface ICommandBinding : IBinding
    {
        ICommandBinding To<T>();
        ICommandBinding To(object command);
        ICommandBinding InSequence();
        ICommandBinding InParallel();
        ICommandBinding Once();
        ICommandBinding Pooled();
    }

    public interface ICommandBinder
    {
        ICommandBinding Bind<T>();
        ICommandBinding Bind(object signalType);
        void Unbind<T>();
        void Unbind(IBinding binding);
    }
}

namespace strange.extensions.command.impl
{
    public class Command : ICommand
    {
        internal bool retained, failed;
        internal Action<bool> done;

        /// <summary>
        /// Empty here, unlike StrangeIoC, whose base Execute throws a CommandException when a
        /// command does not override it.
        /// </summary>
        public virtual void Execute() { }
        public void Retain() { retained = true; }
        public void Release() { Finish(false); }
        public void Fail() { failed = true; Finish(true); }

        void Finish(bool fail)
        {
            retained = false;
            var d = done;
            done = null;
            d?.Invoke(fail);
        }
    }

    public class CommandBinding : Binding, ICommandBinding
    {
        internal readonly List<Type> commands = new List<Type>();
        internal readonly Dictionary<Type, ICommand> pool = new Dictionary<Type, ICommand>();
        internal bool sequence, once, pooled;
        internal BaseSignal signal;
        internal Action<object[]> handler;

        public CommandBinding(object key) : base(key) { }

        public ICommandBinding To<T>() { return To(typeof(T)); }
        public ICommandBinding To(object command) { var t = (Type)command; if (!commands.Contains(t)) commands.Add(t); return this; }
        public ICommandBinding InSequence() { sequence = true; return this; }
        public ICommandBinding InParallel() { sequence = false; return this; }
        public ICommandBinding Once() { once = true; return this; }
        public ICommandBinding Pooled() { pooled = true; return this; }
    }

    public class CommandBinder : Binder, ICommandBinder
    {
        readonly InjectionBinder injection;

        public CommandBinder(InjectionBinder injection) { this.injection = injection; }

        public ICommandBinding Bind<T>() { return Bind(typeof(T)); }

        // Binding a signal here also makes it an injectable singleton of this context (unless bound already).
        public ICommandBinding Bind(object signalType)
        {
            if (Find(signalType, null) is CommandBinding old) return old;
            var type = (Type)signalType;
            if (injection.GetBinding(type) == null) injection.Bind(type).ToSingleton();
            var b = new CommandBinding(type) { signal = (BaseSignal)injection.GetInstance(type) };
            b.handler = args => Run(b, args);
            b.signal.commands += b.handler;
            bindings.Add(b);
            return b;
        }

        public void Unbind<T>() { Unbind(typeof(T), null); }

        public override void Unbind(IBinding binding)
        {
            if (binding is CommandBinding b) b.signal.commands -= b.handler;
            base.Unbind(binding);
        }

        public void UnbindAll()
        {
            foreach (var b in bindings.ToArray()) Unbind(b);
        }

        void Run(CommandBinding b, object[] args)
        {
            if (b.once) Unbind(b);
            var types = b.signal.PayloadTypes;
            var payload = new List<KeyValuePair<Type, object>>();
            for (int i = 0; i < types.Length; i++) payload.Add(new KeyValuePair<Type, object>(types[i], args?[i]));
            Next(b, b.commands.ToArray(), payload, 0);
        }

        void Next(CommandBinding b, Type[] commands, List<KeyValuePair<Type, object>> payload, int i)
        {
            for (; i < commands.Length; i++)
            {
                if (!b.pool.TryGetValue(commands[i], out var c) || (c as Command)?.retained == true)
                    c = (ICommand)Activator.CreateInstance(commands[i]);
                if (b.pooled) b.pool[commands[i]] = c;
                var cmd = c as Command;
                if (cmd != null) { cmd.retained = cmd.failed = false; cmd.done = null; }
                ((Injector)injection.Injector).Inject(c, payload);
                c.Execute();
                if (cmd == null || !b.sequence) continue;
                if (cmd.failed) return;
                if (cmd.retained)
                {
                    int n = i + 1;
                    cmd.done = failed => { if (!failed) Next(b, commands, payload, n); };
                    return;
                }
            }
        }
    }
}
