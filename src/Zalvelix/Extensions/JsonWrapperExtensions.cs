using PlayFab.ClientModels;
using PlayFab.Json;

namespace Zalvelix.Extensions
{
    /// <summary>
    /// Reads and writes PlayFab JSON (title data, user data, catalog custom data, cloud-script results).
    /// </summary>
    public static class JsonWrapperExtensions
    {
        public static T PlayfabJsonToObject<T>(this string json)
        {
            return JsonWrapper.DeserializeObject<T>(json);
        }

        public static T PlayfabJsonToObject<T>(ExecuteCloudScriptResult result)
        {
            return result.FunctionResult == null ? default(T) : result.FunctionResult.ToString().PlayfabJsonToObject<T>();
        }

        /// <summary>
        /// A single JSON value, e.g. "1.5".
        /// </summary>
        public static T PlayfabJsonValueToObject<T>(this string json)
        {
            return JsonWrapper.DeserializeObject<T>(json);
        }

        public static string PlayfabObjectToJson(object value)
        {
            return JsonWrapper.SerializeObject(value);
        }
    }
}
