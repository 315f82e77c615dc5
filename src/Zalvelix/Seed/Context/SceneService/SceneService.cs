using System;
using RSG;
using strange.extensions.context.api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UScene = UnityEngine.SceneManagement.Scene;

namespace Zalvelix.Seed.Context.SceneService
{
    /// <summary>Loads scenes additively and unloads them.</summary>
    public interface ISceneService
    {
        IPromise<Scene> InstantiateScene(string sceneName);
        IPromise DisposeScene(Scene scene);
        IPromise DisposeScene(UScene scene);
    }

    /// <summary>A scene that must release something before it is unloaded.</summary>
    public interface IUnloadable
    {
        IPromise Unload();
        void Unloaded();
    }

    /// <summary>A scene that takes settings from whoever loaded it.</summary>
    public interface IConfigurable
    {
        IPromise Configure(object configuration);
    }

    /// <summary>The component that stands for a loaded scene; Load runs once it is loaded.</summary>
    public class Scene : MonoBehaviour
    {
        public virtual IPromise Load() { return Promise.Resolved(); }
    }

    /// <summary>
    /// ISceneService over SceneManager. A loaded scene resolves with its Scene component (one is
    /// added to its first root object if it has none) after that component's Load.
    /// </summary>
    public class SceneManagerService : ISceneService
    {
        readonly IContext context;
        readonly IPromise onContextReady;

        /// <summary>An IConfigurable scene gets the context and its ready promise (SceneLoaderSettings).</summary>
        public SceneManagerService(IContext context, IPromise onContextReady)
        {
            this.context = context;
            this.onContextReady = onContextReady;
        }

        public IPromise<Scene> InstantiateScene(string sceneName)
        {
            var result = new Promise<Scene>();
            var op = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            if (op == null)
            {
                result.Reject(new Exception("Scene " + sceneName + " could not be loaded"));
                return result;
            }
            WhenDone(op, () =>
            {
                var roots = SceneManager.GetSceneByName(sceneName).GetRootGameObjects();
                if (roots.Length == 0) throw new Exception("Scene " + sceneName + " has no objects");
                Scene scene = null;
                foreach (var root in roots)
                    if ((scene = root.GetComponentInChildren<Scene>()) != null) break;
                if (scene == null) scene = roots[0].AddComponent<Scene>();
                var configurable = scene as IConfigurable;
                return (configurable != null ? configurable.Configure(new SceneLoaderSettings { context = context, onContextReady = onContextReady }) : Promise.Resolved())
                    .Then(() => scene.Load()).Then(() => result.Resolve(scene));
            }, result.Reject);
            return result;
        }

        public IPromise DisposeScene(Scene scene)
        {
            var unloadable = scene as IUnloadable;
            var unityScene = scene.gameObject.scene;
            return (unloadable != null ? unloadable.Unload() : Promise.Resolved())
                .Then(() => Unload(unityScene))
                .Then(() => { if (unloadable != null) unloadable.Unloaded(); });
        }

        public IPromise DisposeScene(UScene scene)
        {
            foreach (var root in scene.GetRootGameObjects())
            {
                var s = root.GetComponentInChildren<Scene>();
                if (s != null) return DisposeScene(s);
            }
            return Unload(scene);
        }

        static IPromise Unload(UScene scene)
        {
            var result = new Promise();
            WhenDone(SceneManager.UnloadSceneAsync(scene), () =>
            {
                result.Resolve();
                return result;
            }, result.Reject);
            return result;
        }

        // Runs then once the operation is done.
        static void WhenDone(AsyncOperation op, Func<IPromise> then, Action<Exception> fail)
        {
            if (!op.isDone)
            {
                op.completed += _ => WhenDone(op, then, fail);
                return;
            }
            try { then().Catch(fail); }
            catch (Exception ex) { fail(ex); }
        }
    }
}
