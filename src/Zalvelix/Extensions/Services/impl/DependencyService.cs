/*
 * Keeps, per feature asset, a loader that holds a set of dependency promises and a readiness
 * promise. Callers include dependencies, then LoadFeature waits on all of them and resolves the
 * readiness promise that WaitFor hands out. UnloadFeature cancels or resets that readiness, and
 * ClearFeature drops the loader entirely. Null or destroyed features are ignored, and unknown
 * features report as already resolved.
 */
using System.Collections.Generic;
using RSG;
using Zalvelix.Extensions.Services.api;
using Zalvelix.Extensions.Services.Unity;
namespace Zalvelix.Extensions.Services.impl {

    public class DependencyService : IDependencyService {

        Dictionary<DependencyFeatureData, DependencyLoader> dependencies;

        public DependencyService() {
            dependencies = new Dictionary<DependencyFeatureData, DependencyLoader>();
        }

        public void IncludeDependencyFor(DependencyFeatureData feature, IPromise dependency) {
            if (!feature) return;
            DependencyLoader loader = null;
            // The first dependency for a feature creates its loader.
            if (!dependencies.TryGetValue(feature, out loader)) {
                dependencies[feature] = loader = new DependencyLoader();
            }
            loader.AddDependency(dependency);
        }

        public void ExcludeDependencyFor(DependencyFeatureData feature, IPromise dependency) {
            if (!feature) return;
            DependencyLoader loader = null;
            if (!dependencies.TryGetValue(feature, out loader)) return;
            loader.RemoveDependency(dependency);
        }

        public IPromise WaitFor(DependencyFeatureData feature) {
            if (!feature) return PromiseHelper.Resolved;
            DependencyLoader loader = null;
            // A feature with no loader yields an already-resolved promise, so waiting on it
            // completes at once.
            if (dependencies.TryGetValue(feature, out loader))
                return loader.OnReady;
            return Promise.Resolved();
        }

        public IPromise LoadFeature(DependencyFeatureData feature) {
            if (!feature) return PromiseHelper.Resolved;
            DependencyLoader loader = null;
            if (dependencies.TryGetValue(feature, out loader))
                return loader.Load();
            return Promise.Resolved();
        }

        public void UnloadFeature(DependencyFeatureData feature) {
            if (!feature) return;
            DependencyLoader loader = null;
            if (dependencies.TryGetValue(feature, out loader))
                loader.Unload();
            return;
        }

        public void ClearFeature(DependencyFeatureData feature) {
            // Dictionary.Remove throws ArgumentNullException on a null key.
            dependencies.Remove(feature);
        }

        public void ClearAllFeatures() {
            dependencies.Clear();
        }

        private class DependencyLoader {

            /// <summary>
            /// True from the first Load until the next Unload.
            /// </summary>
            bool m_load;

            /// <summary>
            /// Exists before Load is called, so WaitFor callers can wait ahead of loading; Unload
            /// replaces it.
            /// </summary>
            Promise onReady = new Promise();
            public Promise OnReady { get { return this.onReady; } }

            List<IPromise> promises = new List<IPromise>();

            public void AddDependency(IPromise promise) {
                // Adding the same promise twice keeps one entry.
                if (!promises.Contains(promise)) promises.Add(promise);
            }

            public void RemoveDependency(IPromise promise) {
                if (promises.Contains(promise)) promises.Remove(promise);
            }

            public IPromise Load() {
                // Captured so the Then callback resolves this promise even if Unload swaps in a
                // new one meanwhile.
                Promise currentReady = this.OnReady;
                // A feature loaded again (PlayFabContext and a scene's FeatureProvider both load the login feature)
                // waits on the same readiness instead of resolving it twice.
                if (m_load) return currentReady;
                m_load = true;
                // With no dependencies, Promise.All resolves at once and readiness follows
                // immediately; if any dependency rejects, Catch logs it and readiness stays
                // pending.
                return Promise.All(promises)
                    .Then(() => { currentReady.Resolve(); })
                    .Catch(UnityEngine.Debug.LogException);
            }

            public void Unload() {
                // Only a feature never loaded has its pending readiness rejected with
                // OperationCanceledException; a loaded one just gets a fresh pending promise, and
                // the reset flag lets the next Load run again.
                if (!m_load) onReady.Reject(new System.OperationCanceledException("Feature was Canceled"));
                onReady = new Promise();
                m_load = false;
            }
        }
    }
}
