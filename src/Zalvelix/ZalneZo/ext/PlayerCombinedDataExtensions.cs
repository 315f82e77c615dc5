/*
 * Fills a target object's public instance properties from the player's TitleData or UserData by
 * reflection. For each property whose name is a key, the stored JSON string is deserialized with
 * PlayFab's JsonWrapper, converted with Convert.ChangeType and written to the property, and
 * properties without a matching key are left untouched.
 */
using System;
using System.Reflection;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;

namespace Zalvelix.ZalneZo.ext
{
    public static class PlayerCombinedDataExtensions
    {
        public static void LoadTitleDataTo(this ZalneZo.api.PlayerCombinedData playerCombinedData, object target)
        {

            var bindingFlags = BindingFlags.Public | BindingFlags.Instance;
            Type t = target.GetType();
            PropertyInfo[] properties = t.GetProperties(bindingFlags);
            foreach (var p in properties)
            {
				// The property name is the lookup key, so a property called Coins reads the
				// TitleData entry named Coins.
				var key = p.Name;
				if (!playerCombinedData.TitleData.TryGetValue(key, out var json))
					continue;
				
                Type dataType = p.PropertyType;
                // Convert.ChangeType succeeds only if the deserialized value is already of the
                // property's type or converts through IConvertible, such as a JSON number to an
                // int property.
                object value = Convert.ChangeType(JsonWrapper.DeserializeObject(json), dataType);
                p.SetValue(target, value,null);
            }
        }
        
        public static void LoadUserDataTo(this ZalneZo.api.PlayerCombinedData playerCombinedData, object target)
        {
            var bindingFlags = BindingFlags.Public | BindingFlags.Instance;
            Type t = target.GetType();
            PropertyInfo[] properties = t.GetProperties(bindingFlags);
            foreach (var p in properties)
            {
                var key = p.Name;
                // Unlike title data, each entry is a UserDataRecord, so its Value string holds the
                // JSON that gets deserialized.
                if ( !playerCombinedData.UserData.TryGetValue(key, out var userDataRecord))
                    continue;
                
                Type dataType = p.PropertyType;
                object value = Convert.ChangeType(JsonWrapper.DeserializeObject(userDataRecord.Value), dataType);
                p.SetValue(target, value,null);
            }
        }
    }
}
