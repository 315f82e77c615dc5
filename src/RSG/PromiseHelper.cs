using System;

namespace RSG
{
    /// <summary>
    /// Shorthands for settled promises and for ending a chain with logged errors.
    /// </summary>
    public static class PromiseHelper
    {
        /// <summary>A new resolved promise on every get.</summary>
        public static IPromise Resolved { get { return Promise.Resolved(); } }

        /// <summary>A new rejected promise on every get.</summary>
        public static IPromise Rejected { get { return Promise.Rejected(new Exception("Rejected")); } }

        /// <summary>Logs a rejection of the chain through Debug.LogException and ends it.</summary>
        public static void CatchAndDone(this IPromise promise)
        {
            promise.Catch(UnityEngine.Debug.LogException).Done();
        }
    }
}
