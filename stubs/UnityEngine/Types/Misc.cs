// Stand-in for UnityEngine (engine): WWW, AssetBundle(Manifest), UnityException, Android Java calls, ISerializationCallbackReceiver,
// and the namespaces the code only imports (UnityEngine.AI, UnityEngine.Rendering) or names once (UnityEngine.UIElements).
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class UnityException : Exception { public UnityException(string message) : base(message) { } }

    // Android Java calls answered by a device stand-in: Settings.Secure "android_id" is SystemInfo.deviceUniqueIdentifier.
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Answer<T>(fieldName, new object[0]);
        static T Answer<T>(string member, object[] args)
        {
            if (member == "getString" && args.Length > 1 && Equals(args[1], "android_id")) return (T)(object)SystemInfo.deviceUniqueIdentifier;
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(member) : default;
        }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    // A GET over HttpClient; a coroutine that yields it resumes when the request has finished.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<byte[]> task;
        public WWW(string url)
        {
            // The game's back end is the PlayFab stand-in on this machine: its host answers from there.
            task = !Uri.TryCreate(url, UriKind.Absolute, out var uri) ? Task.FromException<byte[]>(new UriFormatException(url))
                : uri.Host.EndsWith(".playfabapi.com") ? Task.FromResult(PlayFab.PlayFabBackEnd.Answer(url)) : client.GetByteArrayAsync(url);
        }
        public bool isDone => task.IsCompleted;
        public override bool keepWaiting => !isDone;
        public float progress => isDone ? 1f : 0f;
        public float uploadProgress => isDone ? 1f : 0f;
        public string text => task.IsCompletedSuccessfully ? Encoding.UTF8.GetString(task.Result) : "";
        // Images are not decoded: the texture is a blank 8x8 placeholder.
        public Texture2D texture => new Texture2D(8, 8);
        public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
        public void Dispose() { }
    }

    // A bundle's assets are looked up like Resources (blank placeholders for art).
    public class AssetBundle : Object
    {
        // No bundle is built here: a file that is there holds blank placeholders (art asked as a plain Object is a texture);
        // a missing file gives null and an error.
        public static AssetBundle LoadFromFile(string path)
        {
            if (System.IO.File.Exists(path)) return new AssetBundle { name = System.IO.Path.GetFileName(path) };
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }
        // The request completes on a later frame, as Unity's does.
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var request = new AssetBundleRequest { m_done = false, m_progress = 0f };
            PlayerLoop.Post(() => { request.asset = Resources.Load(name, type == typeof(Object) ? typeof(Texture2D) : type); request.Complete(); });
            return request;
        }
    }
    public class AssetBundleManifest : Object { }
}

namespace UnityEngine.UIElements
{
    public enum MouseButton { LeftMouse = 0, RightMouse = 1, MiddleMouse = 2 }
}
// An empty namespace leaves no trace in Stubs.dll; one internal type makes `using` of it resolve in Game.dll.
namespace UnityEngine.AI { internal static class NamespaceMark { } }
namespace UnityEngine.Rendering { internal static class NamespaceMark { } }
