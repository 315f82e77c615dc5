/*
 * Provides coroutine-based timers and asset loading as a MonoBehaviour service. Every coroutine
 * runs on the injected runner, so runner must be assigned before any timer or loader is called.
 * Awake must run before LoadExternal, because Awake creates the lookup dictionary. Timers either
 * flip a CoolDownData flag or resolve an RSG promise, using scaled time in StartCooldown and
 * WaitForSeconds and real time in the RT variants. _numInLoad counts pending loads so that
 * WaitOnLoadingAssets can resolve once it reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RSG;
using System;
using System.IO;
using Obvelor;
using AssetBundles;

namespace Obvelor
{

 

    /// <summary>
    /// Shared cooldown state: canUse is false while a timer started by StartCooldown or
    /// StartCooldownRT is running.
    /// </summary>
    [System.Serializable]
	public class CoolDownData{
		public float timeForCoolDown;
        public bool canUse = true;
	}

	public class Utilites : MonoBehaviour, IUtilityService 
	{
        [Inject(ObvelorUtilites.CoroutineRunner)]
        public MonoBehaviour runner { get; set; }

        [SerializeField]private WWW www;
		private string _streamingAssetsPath;
		/// <summary>
		/// Memo of loaded assets, keyed by path, or by "path:index" for an entry picked out of a
		/// Resources.LoadAll result.
		/// </summary>
		private Dictionary<string, UnityEngine.Object> _externalDataRef;
        private bool _loadFromResource = true;
        [SerializeField]
        private string UrlPath = "http://assets.example/files/OnServer/AssetBundles";
        private Dictionary<string, UnityEngine.Object> _cachedObjects = new Dictionary<string, UnityEngine.Object>();

        [SerializeField]
        [ValraRia.Attributes.ReadOnly]private int _numInLoad;
        private RSG.Promise m_initPromise;

		public bool DoneLoading{get{return _numInLoad == 0;}}

        /// <summary>
        /// Creates the setup promise once; later calls return that same promise, whether or not it
        /// has resolved.
        /// </summary>
        public IPromise ExecuteExternalSetup()
        {
            if (m_initPromise == null)
            {
                m_initPromise = new RSG.Promise();
                runner.StartCoroutine(Initialize(m_initPromise));
            }
            return m_initPromise;
        }

		public void Awake()
		{
			
			_externalDataRef = new Dictionary<string, UnityEngine.Object>();
			_streamingAssetsPath = Application.streamingAssetsPath;
		}

		/// <summary>
		/// Uses scaled game time, so with Time.timeScale at 0 canUse stays false.
		/// </summary>
		public void StartCooldown(CoolDownData coolDownData){
			coolDownData.canUse = false;

			runner.StartCoroutine (Cooldown (coolDownData.timeForCoolDown, delegate ()
			{
				coolDownData.canUse = true;           
		}));
	}

		IEnumerator Cooldown(float cooldown, System.Action callback){
			yield return new WaitForSeconds (cooldown);
			callback.Invoke ();
		}


        public IPromise WaitForSeconds(float cooldown)
        {
            RSG.Promise promise = new RSG.Promise();

            runner.StartCoroutine(WaitForSecondsRoutine(promise, cooldown));

            return promise;
        }

        private IEnumerator WaitForSecondsRoutine(Promise promise, float cooldown)
        {
            yield return new WaitForSeconds(cooldown);
            promise.Resolve();
        }




        public void StartCooldownRT(CoolDownData coolDownData)
        {
            coolDownData.canUse = false;

            runner.StartCoroutine(CooldownRT(coolDownData.timeForCoolDown, delegate ()
            {
                coolDownData.canUse = true;
            }));
        }

        public void StartCooldownRT(float cooldownTime, Action callOnExpire)
        {
            runner.StartCoroutine(CooldownRT(cooldownTime, callOnExpire));
        }

        /// <summary>
        /// Polls Time.realtimeSinceStartup every frame, so the delay ignores Time.timeScale; the
        /// outer loop runs only once because of the break.
        /// </summary>
        public static IEnumerator CooldownRT(float delay, System.Action callOnExpire)
        {
            while (true)
            {
                float pauseEndTime = Time.realtimeSinceStartup + delay;
                while (Time.realtimeSinceStartup < pauseEndTime)
                {
                    yield return 0;
                }
                callOnExpire();
                break;
            }
        }


        public IPromise WaitOnLoadingAssets()
        {
            RSG.Promise callOnDonePromise = new RSG.Promise();
            runner.StartCoroutine(CallOnDoneLoadingHelper(callOnDonePromise));
            return callOnDonePromise;

        }

        /// <summary>
        /// Checks DoneLoading every 0.05 seconds of scaled time and resolves the promise once no
        /// load is pending.
        /// </summary>
        public IEnumerator CallOnDoneLoadingHelper(Promise promise)
        {
            while (!DoneLoading)
            {

                yield return new WaitForSeconds(0.05f);
            }

            promise.Resolve();
        }

        /// <summary>
        /// assetPath may carry an index suffix: "Sprites/atlas:2" gives path "Sprites/atlas", index
        /// 2 and cache key "Sprites/atlas:2". A suffix that is not a number makes int.Parse throw.
        /// </summary>
        public bool LoadExternal(Type assetType, string assetPath, Action<UnityEngine.Object> callOnDone)
        {
            string[] pathAndIndex = assetPath.Split(':');
            int myIndex = pathAndIndex.Length == 1 ? -1 : int.Parse(pathAndIndex[1]);
            assetPath = pathAndIndex[0];

            string mkey = myIndex == -1 ? assetPath : assetPath + ":" + myIndex;

            UnityEngine.Object retVal = null;

            // A cache hit invokes callOnDone synchronously, before the method returns true.
            if (_externalDataRef != null && _externalDataRef.ContainsKey(mkey))
            {
                retVal = _externalDataRef[mkey];
                callOnDone.Invoke(retVal);
                return true;
            }

            if (_loadFromResource)
            {
                if (myIndex == -1)
                {
                    retVal = Resources.Load(assetPath, assetType);
                }
                else
                {
                    UnityEngine.Object[] tempArray = Resources.LoadAll(assetPath);
                    // The element taken is one past the index, so index 0 reads the second object
                    // that LoadAll returned.
                    retVal = tempArray[myIndex + 1];
                }
                _externalDataRef[mkey] = retVal;

                callOnDone.Invoke(retVal);
                return true;
            }

            // On this path callOnDone is not invoked and false is returned; the raised counter
            // keeps DoneLoading false until a load decrements it.
            _numInLoad++;
            return false;
        }

        /// <summary>
        /// Fetches filePath + spritePath with WWW and caches the result under spritePath alone.
        /// Sprites cover the whole texture and have a bottom-left pivot. Types other than Sprite or
        /// Texture2D are cached as null and reported as null.
        /// </summary>
        IEnumerator LoadWithStreamingAssets<T>(string spritePath, string filePath, Action<T> callOnDone) where T : UnityEngine.Object
        {
            T retObj = null;

            WWW www = new WWW(filePath + spritePath);

            yield return www;
            Debug.Log(www.progress);
            Debug.Log(www.uploadProgress);
            Debug.Log(www.isDone);
            Debug.Log(www.texture);
            if (typeof(T) == typeof(Sprite))
            {
                Sprite tmpSprite = Sprite.Create(www.texture,
                                                 new Rect(0.0f, 0.0f, www.texture.width, www.texture.height),
                                                 Vector2.zero);
                _externalDataRef[spritePath] = tmpSprite;
                callOnDone(_externalDataRef[spritePath] as T);
            }
            else if (typeof(T) == typeof (Texture2D))
            {
                _externalDataRef[spritePath] = www.texture;
                callOnDone(_externalDataRef[spritePath] as T);
            }
            else
            {
                Debug.Log("LoadWithStreamingAssets: CAn't load this: (" + spritePath + ")");
                _externalDataRef[spritePath] = retObj;
                callOnDone(retObj);
            }
            Debug.Log("Ending");
            _numInLoad--;
        }



        /// <summary>
        /// Resolves the setup promise one frame after ExecuteExternalSetup starts this coroutine.
        /// </summary>
        protected IEnumerator Initialize(IPendingPromise pendingPromise)
        {

            yield return null;
            pendingPromise.Resolve();
        }




        /// <summary>
        /// The cache key is the package and file name joined together; on a miss, T is inferred as
        /// UnityEngine.Object from the callback type.
        /// </summary>
        public void LoadAssetFromAssetBundle(string package, string fileName, Action<UnityEngine.Object> callOnDone)
        {
            if (_cachedObjects.ContainsKey(package + fileName))
            {
                callOnDone(_cachedObjects[package + fileName]);
            }
            else 
            {
                runner.StartCoroutine(LoadAssetAsync(package, fileName, callOnDone));
            }
        }


        IEnumerator LoadAssetAsync<T>(string assetBundleName, string assetName, Action<T> callOnDone) where T : UnityEngine.Object
        {
            float startTime = Time.realtimeSinceStartup;

            // Load asset
            AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(T));
            // If the bundle manager returns no request, the coroutine ends without calling
            // callOnDone.
            if (request == null)
                yield break;
            // The nested request runs on this component's own coroutine scheduler, while the outer
            // routine runs on runner.
            yield return StartCoroutine(request);

            // Get the asset
            T ass = request.GetAsset<T>();
            callOnDone.Invoke(ass);
            float elapsedTime = Time.realtimeSinceStartup - startTime;
            Debug.Log(assetName + (ass == null ? " was not" : " was") + " loaded successfully in " + elapsedTime + " seconds");
        }
    }

    public static class IUtilityServiceExtensions
    {
        /// <summary>
        /// Wraps the typed callback in a cast: a loaded object that is not a T throws
        /// InvalidCastException when the callback runs, while null passes through.
        /// </summary>
        public static bool LoadExternal<T>(this IUtilityService service, string spritePath, Action<T> callback) where T : UnityEngine.Object
        {
            return service.LoadExternal(typeof(T), spritePath, (obj) => callback((T)obj));
        }
    }

}
