// Stand-in for RSG promises: Promise<T> (carries a value), settled synchronously like Promise.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG
{
    public interface IPendingPromise<T>
    {
        void Resolve(T value);
        void Reject(Exception ex);
    }

    public interface IPromise<T>
    {
        string Name { get; }
        PromiseState CurState { get; }
        IPromise<T> WithName(string name);
        IPromise Then(Action<T> onResolved);
        IPromise Then(Action<T> onResolved, Action<Exception> onRejected);
        IPromise Then(Func<T, IPromise> onResolved);
        IPromise<TC> Then<TC>(Func<T, IPromise<TC>> onResolved);
        IPromise<T> Catch(Action<Exception> onRejected);
        IPromise<T> Finally(Action onComplete);
        void Done();
    }

    public class Promise<T> : IPromise<T>, IPendingPromise<T>
    {
        List<(Action<T> res, Action<Exception> rej)> handlers = new List<(Action<T>, Action<Exception>)>();
        T value;
        Exception error;

        public string Name { get; private set; }
        public PromiseState CurState { get; private set; }

        public IPromise<T> WithName(string name) { Name = name; return this; }

        public void Resolve(T v) => Settle(PromiseState.Resolved, v, null);
        public void Reject(Exception ex) => Settle(PromiseState.Rejected, default, ex);

        void Settle(PromiseState state, T v, Exception ex)
        {
            if (CurState != PromiseState.Pending)
                throw new InvalidOperationException("Promise " + Name + " is already " + CurState + ", it can't be " + state);
            CurState = state;
            value = v;
            error = ex;
            var hs = handlers;
            handlers = null;
            foreach (var h in hs) Run(h.res, h.rej);
        }

        void Run(Action<T> res, Action<Exception> rej)
        {
            if (CurState == PromiseState.Resolved) res(value); else rej(error);
        }

        void Subscribe(Action<T> res, Action<Exception> rej)
        {
            if (CurState == PromiseState.Pending) handlers.Add((res, rej)); else Run(res, rej);
        }

        public IPromise Then(Action<T> onResolved) => Then(onResolved, null);

        public IPromise Then(Action<T> onResolved, Action<Exception> onRejected)
        {
            var r = new Promise();
            Subscribe(v => Promise.Try(r.Reject, () => { onResolved?.Invoke(v); r.Resolve(); }),
                      ex => Promise.Try(r.Reject, () => { onRejected?.Invoke(ex); r.Reject(ex); }));
            return r;
        }

        public IPromise Then(Func<T, IPromise> onResolved)
        {
            var r = new Promise();
            Subscribe(v => Promise.Try(r.Reject, () => onResolved(v).Then(r.Resolve, r.Reject)), r.Reject);
            return r;
        }

        public IPromise<TC> Then<TC>(Func<T, IPromise<TC>> onResolved)
        {
            var r = new Promise<TC>();
            Subscribe(v => Promise.Try(r.Reject, () => onResolved(v).Then(r.Resolve, r.Reject)), r.Reject);
            return r;
        }

        /// <summary>A handled rejection resolves the result with the default value.</summary>
        public IPromise<T> Catch(Action<Exception> onRejected)
        {
            var r = new Promise<T>();
            Subscribe(r.Resolve, ex => Promise.Try(r.Reject, () => { onRejected(ex); r.Resolve(default); }));
            return r;
        }

        public IPromise<T> Finally(Action onComplete)
        {
            var r = new Promise<T>();
            Subscribe(v => Promise.Try(r.Reject, () => { onComplete(); r.Resolve(v); }),
                      ex => Promise.Try(r.Reject, () => { onComplete(); r.Reject(ex); }));
            return r;
        }

        public void Done() => Subscribe(v => { }, Promise.ReportUnhandled);

        public static IPromise<T> Resolved(T v) { var p = new Promise<T>(); p.Resolve(v); return p; }
        public static IPromise<T> Rejected(Exception ex) { var p = new Promise<T>(); p.Reject(ex); return p; }

        public static IPromise<IEnumerable<T>> All(params IPromise<T>[] promises) => All((IEnumerable<IPromise<T>>)promises);

        /// <summary>Resolves with the values in the promises' order once all resolved; rejects with the first rejection.</summary>
        public static IPromise<IEnumerable<T>> All(IEnumerable<IPromise<T>> promises)
        {
            var list = promises.ToList();
            var values = new T[list.Count];
            var r = new Promise<IEnumerable<T>>();
            int left = list.Count;
            if (left == 0) r.Resolve(values);
            for (int i = 0; i < list.Count; i++)
            {
                int k = i;
                list[i].Then(v => { values[k] = v; if (--left == 0 && r.CurState == PromiseState.Pending) r.Resolve(values); },
                             ex => { if (r.CurState == PromiseState.Pending) r.Reject(ex); });
            }
            return r;
        }

        public static IPromise<T> Race(params IPromise<T>[] promises) => Race((IEnumerable<IPromise<T>>)promises);

        /// <summary>
        /// With no promises the result stays pending forever, whereas RSG's Race throws an
        /// InvalidOperationException when it is given none.
        /// </summary>
        public static IPromise<T> Race(IEnumerable<IPromise<T>> promises)
        {
            var r = new Promise<T>();
            foreach (var p in promises)
                p.Then(v => { if (r.CurState == PromiseState.Pending) r.Resolve(v); },
                       ex => { if (r.CurState == PromiseState.Pending) r.Reject(ex); });
            return r;
        }
    }
}
