/*
 * Contract for registering promise dependencies per feature asset, loading a feature once they all
 * resolve, waiting on its readiness, and cancelling or forgetting features.
 */
using RSG;
using Zalvelix.Extensions.Services.Unity;
namespace Zalvelix.Extensions.Services.api {

    public interface IDependencyService {

        void IncludeDependencyFor(DependencyFeatureData feature, IPromise dependency);

        void ExcludeDependencyFor(DependencyFeatureData feature, IPromise dependency);

        IPromise WaitFor(DependencyFeatureData feature);

        IPromise LoadFeature(DependencyFeatureData feature);

        void UnloadFeature(DependencyFeatureData feature);

        void ClearFeature(DependencyFeatureData feature);

        void ClearAllFeatures();
    }
}
