// Stand-in for RSG promises: Promise (no value), settled synchronously; callbacks run when the promise settles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG.Promises { internal static class NamespaceMark { } }

namespace RSG
{
    public enum PromiseState { Pending, Rejected, Resolved }

    public interface IPendingPromise
    {
        void Resolve();
        void Reject(Exception ex);
    }

    public interface IPromise
    {
        string Name { get; }
        PromiseState CurState { get; }
        IPromise WithName(string name);
        IPromise Then(Action onResolved);
        IPromise Then(Action onResolved, Action<Exception> onRejected);
        IPromise Then(Func<IPromise> onResolved);
        IPromise<T> Then<T>(Func<IPromise<T>> onResolved);
        IPromise Catch(Action<Exception> onRejected);
        IPromise Finally(Action onComplete);
        void Done();
    }

    public class Promise : IPromise, IPendingPromise
    {
        /// <summary>Rejections that reach Done(); printed when nobody listens.</summary>
        public static event Action<Exception> UnhandledException;

        /// <summary>
        /// With no subscriber the rejection is written to the console, whereas RSG's Promise raises
        /// UnhandledException only when someone listens, otherwise drops it, and hands the
        /// exception over in event arguments rather than directly.
        /// </summary>
        internal static void ReportUnhandled(Exception ex)
        {
            if (UnhandledException != null) UnhandledException(ex);
            else Console.WriteLine("Unhandled promise rejection: " + ex);
        }

        // Runs f; an exception thrown by it rejects through reject.
        internal static void Try(Action<Exception> reject, Action f)
        {
            try { f(); } catch (Exception e) { reject(e); }
        }

        List<(Action res, Action<Exception> rej)> handlers = new List<(Action, Action<Exception>)>();
        Exception error;

        public string Name { get; private set; }
        public PromiseState CurState { get; private set; }

        public IPromise WithName(string name) { Name = name; return this; }

        public void Resolve() => Settle(PromiseState.Resolved, null);
        public void Reject(Exception ex) => Settle(PromiseState.Rejected, ex);

        void Settle(PromiseState state, Exception ex)
        {
            if (CurState != PromiseState.Pending)
                throw new InvalidOperationException("Promise " + Name + " is already " + CurState + ", it can't be " + state);
            CurState = state;
            error = ex;
            var hs = handlers;
            handlers = null;
            foreach (var h in hs) Run(h.res, h.rej);
        }

        void Run(Action res, Action<Exception> rej)
        {
            if (CurState == PromiseState.Resolved) res(); else rej(error);
        }

        internal void Subscribe(Action res, Action<Exception> rej)
        {
            if (CurState == PromiseState.Pending) handlers.Add((res, rej)); else Run(res, rej);
        }

        public IPromise Then(Action onResolved) => Then(onResolved, null);

        public IPromise Then(Action onResolved, Action<Exception> onRejected)
        {
            var r = new Promise();
            Subscribe(() => Try(r.Reject, () => { onResolved?.Invoke(); r.Resolve(); }),
                      ex => Try(r.Reject, () => { onRejected?.Invoke(ex); r.Reject(ex); }));
            return r;
        }

        public IPromise Then(Func<IPromise> onResolved)
        {
            var r = new Promise();
            Subscribe(() => Try(r.Reject, () => onResolved().Then(r.Resolve, r.Reject)), r.Reject);
            return r;
        }

        public IPromise<T> Then<T>(Func<IPromise<T>> onResolved)
        {
            var r = new Promise<T>();
            Subscribe(() => Try(r.Reject, () => onResolved().Then(r.Resolve, r.Reject)), r.Reject);
            return r;
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            var r = new Promise();
            Subscribe(r.Resolve, ex => Try(r.Reject, () => { onRejected(ex); r.Resolve(); }));
            return r;
        }

        public IPromise Finally(Action onComplete)
        {
            var r = new Promise();
            Subscribe(() => Try(r.Reject, () => { onComplete(); r.Resolve(); }),
                      ex => Try(r.Reject, () => { onComplete(); r.Reject(ex); }));
            return r;
        }

        public void Done() => Subscribe(() => { }, ReportUnhandled);

        public static IPromise Resolved() { var p = new Promise(); p.Resolve(); return p; }
        public static IPromise Rejected(Exception ex) { var p = new Promise(); p.Reject(ex); return p; }

        public static IPromise All(params IPromise[] promises) => All((IEnumerable<IPromise>)promises);

        /// <summary>Resolves when every promise has resolved (at once when there are none); rejects with the first rejection.</summary>
        public static IPromise All(IEnumerable<IPromise> promises)
        {
            var list = promises.ToList();
            var r = new Promise();
            int left = list.Count;
            if (left == 0) r.Resolve();
            foreach (var p in list)
                p.Then(() => { if (--left == 0 && r.CurState == PromiseState.Pending) r.Resolve(); },
                       ex => { if (r.CurState == PromiseState.Pending) r.Reject(ex); });
            return r;
        }

        public static IPromise Race(params IPromise[] promises) => Race((IEnumerable<IPromise>)promises);

        /// <summary>Settles as the first of the promises settles.</summary>
        public static IPromise Race(IEnumerable<IPromise> promises)
        {
            // An empty input leaves the result pending for good, whereas RSG's Race throws
            // InvalidOperationException when given no promises.
            var r = new Promise();
            foreach (var p in promises)
                p.Then(() => { if (r.CurState == PromiseState.Pending) r.Resolve(); },
                       ex => { if (r.CurState == PromiseState.Pending) r.Reject(ex); });
            return r;
        }
    }
}
