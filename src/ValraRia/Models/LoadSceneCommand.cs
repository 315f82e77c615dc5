/*
 * Command asset that loads a scene by build index or by name, or reloads the active one, either at
 * once or asynchronously. The async path runs a coroutine on a hidden, persistent LoadRunner
 * object created on first use. It reports progress through OnLoadUpdate and withholds scene
 * activation while any resource registered with Hold is outstanding. OnLoadBegin fires before each
 * load starts and OnLoadComplete after it finishes. Execute ignores its state argument, which is
 * why LoadScene can pass null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using ValraRia.API;
using ValraRia.Attributes;
using ValraRia.Utilities;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName ="Load Level Command", menuName ="ScriptableObject Asset/ValraRia/Delegators/Commands/Load Level")]
    public class LoadSceneCommand : DelegatorCommandData
    {
        public enum InputType { SceneIndex, SceneName, ReloadCurrent }

        /// <summary>
        /// Inspector-only mirror of load progress, from 0 to 1.
        /// </summary>
        [SerializeField, ReadOnly]
        private float aysncProgress = 0.0f;

        private LoadRunner m_runner;
        private LoadRunner Runner
        {
            get
            {
                if (m_runner)
                {
                    return m_runner;
                }

                // HideAndDontSave keeps the runner out of the hierarchy and out of saved scenes;
                // the runner component is requested through m_runner by reference and then
                // returned.
                ValraRia.Utilities.UnityLazyLoadExtensions.RequireComponent(new GameObject("LoadSceneRunner") { hideFlags = HideFlags.HideAndDontSave, }, ref m_runner);
                return m_runner;
            }
        }
        private Coroutine handle = null;

        public LoadSceneMode mode = LoadSceneMode.Single;
        public InputType type = InputType.SceneIndex;
        public int SceneIndex = 0;
        public string SceneName;
        public bool asynchronous;

        public ActionEventData OnLoadBegin;
        public FloatEventData OnLoadUpdate;
        public ActionEventData OnLoadComplete;

        /// <summary>
        /// Tears down the runner object together with the asset, since DontDestroyOnLoad would
        /// otherwise keep it alive across scenes.
        /// </summary>
        private void OnDisable()
        {
            if (m_runner)
            {
                DestroyImmediate(m_runner.gameObject);
            }
        }

        public void LoadScene()
        {
            Execute(null);
        }

        /// <summary>
        /// While this set is non-empty, the async load keeps the new scene from activating.
        /// </summary>
        private HashSet<object> holdingResources = new HashSet<object>();

        public void Hold(object resource)
        {
            holdingResources.Add(resource);
        }

        public void Release(object resource)
        {
            holdingResources.Remove(resource);
        }

        public override void Execute(CommandStateCache state)
        {
            aysncProgress = 0.0f;
            if (asynchronous)
            {
                // Holds are cleared before OnLoadBegin fires, so OnLoadBegin listeners can call
                // Hold and have it count for this load.
                holdingResources.Clear();
                OnLoadBegin.Invoke();
                Runner.RestartCoroutine(AsyncLoadThread(), ref handle);
            }
            else
            {
                OnLoadBegin.Invoke();
                switch (type)
                {
                    case InputType.SceneIndex:
                        SceneManager.LoadScene(SceneIndex, mode);
                        break;
                    case InputType.SceneName:
                        SceneManager.LoadScene(SceneName, mode);
                        break;
                    case InputType.ReloadCurrent:
                    default:
                        var scene = SceneManager.GetActiveScene();
                        // ReloadCurrent, and any value outside the enum, reloads the active scene
                        // by its build index.
                        SceneManager.LoadScene(scene.buildIndex, mode);
                        break;
                }
                // SceneManager.LoadScene finishes in the next frame, so OnLoadComplete fires
                // before the new scene is in place.
                aysncProgress = 1.0f;
                OnLoadComplete.Invoke();
            }
        }

        private IEnumerator AsyncLoadThread()
        {
            AsyncOperation async = null;
            switch(type)
            {
                case InputType.SceneIndex:
                    async = SceneManager.LoadSceneAsync(SceneIndex, mode);
                    break;
                case InputType.SceneName:
                    async = SceneManager.LoadSceneAsync(SceneName, mode);
                    break;
                case InputType.ReloadCurrent:
                default:
                    var scene = SceneManager.GetActiveScene();
                    async = SceneManager.LoadSceneAsync(scene.buildIndex, mode);
                    break;
            }

            // With no operation there is nothing to wait on, and OnLoadComplete is not raised.
            if (null == async)
            {
                yield break;
            }

            // With activation off, Unity stops AsyncOperation.progress at 0.9, so the first loop
            // ends once loading reaches that point and every Hold has been released.
            async.allowSceneActivation = false;
            while (aysncProgress < 0.9f || holdingResources.Count > 0)
            {
                aysncProgress = async.progress;
                OnLoadUpdate.Invoke(async.progress);
                yield return null;
            }
            // Activation is then allowed, and the second loop keeps reporting progress until the
            // operation is done.
            async.allowSceneActivation = true;
            while (!async.isDone)
            {
                aysncProgress = async.progress;
                OnLoadUpdate.Invoke(async.progress);
                yield return null;
            }
            aysncProgress = 1.0f;
            OnLoadComplete.Invoke();
        }

        [AddComponentMenu("")]
        public class LoadRunner : MonoBehaviour
        {
            private void Awake()
            {
                // Keeps the coroutine host alive through the Single-mode load it drives.
                DontDestroyOnLoad(gameObject);
            }
        }
    }
}
