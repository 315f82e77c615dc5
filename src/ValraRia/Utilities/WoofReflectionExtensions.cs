/*
 * Memoizes reflection lookups in static dictionaries keyed by type, method or property. The first
 * call for a key queries reflection and stores the result, and later calls return that same array
 * or object, so callers share it and must not modify it. GetCachedMethodsForType builds one list
 * of CachedMethod entries per type. The GetValueFast pair reads a property through
 * CachedInvoker<T>, and the non-generic overload closes the generic one over the instance's
 * runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ValraRia.Utilities
{
    public static class WoofReflectionExtensions
    {
        private static Dictionary<Type, List<CachedMethod>> MethodMapping = new Dictionary<Type, List<CachedMethod>>();
        private static Dictionary<Type, MethodInfo[]> MethodCache = new Dictionary<Type, MethodInfo[]>();
        private static Dictionary<Type, PropertyInfo[]> PropertyCache = new Dictionary<Type, PropertyInfo[]>();
        private static Dictionary<PropertyInfo, MethodInfo> GetterCache = new Dictionary<PropertyInfo, MethodInfo>();
        private static Dictionary<PropertyInfo, MethodInfo> SetterCache = new Dictionary<PropertyInfo, MethodInfo>();
        private static Dictionary<MethodInfo, ParameterInfo[]> MethodParamCache = new Dictionary<MethodInfo, ParameterInfo[]>();

        public static Delegate CreateDelegate(this MethodInfo methodInfo, Type delegateType, object instance)
        {
            return Delegate.CreateDelegate(delegateType, instance, methodInfo);
        }

        /// <summary>
        /// Parameter arrays are cached per MethodInfo; the CachedMethod constructor reads parameter
        /// types through this method.
        /// </summary>
        public static ParameterInfo[] GetCachedParameters(this MethodInfo method)
        {
            ParameterInfo[] parameters;
            if (!MethodParamCache.TryGetValue(method, out parameters))
            {
                parameters = method.GetParameters();
                MethodParamCache.Add(method, parameters);
            }
            return parameters;
        }
        /// <summary>
        /// GetGetMethod returns null when the property has no public getter, and that null is
        /// cached like any other result.
        /// </summary>
        public static MethodInfo GetCachedGetter(this PropertyInfo property)
        {
            MethodInfo getter;
            if (!GetterCache.TryGetValue(property, out getter))
            {
                getter = property.GetGetMethod();
                GetterCache.Add(property, getter);
            }
            return getter;
        }
        public static MethodInfo GetCachedSetter(this PropertyInfo property)
        {
            MethodInfo setter;
            if (!SetterCache.TryGetValue(property, out setter))
            {
                setter = property.GetSetMethod();
                SetterCache.Add(property, setter);
            }
            return setter;
        }
        public static object GetValueFast(this PropertyInfo property, object instance)
        {
            // A null instance throws before the property is checked; a null property then yields
            // null.
            if (instance == null)
                throw new NullReferenceException();

            if (property == null)
                return null;
            // Picks the generic GetValueFast overload and closes it over instance.GetType(), so
            // the lookup uses the runtime type rather than object.
            var forcedMethod = typeof(WoofReflectionExtensions)
               .GetMethods()
               .Where(m => m.Name == "GetValueFast" && m.IsGenericMethod)
               .First()
               .MakeGenericMethod(instance.GetType());

            ICachedReflectionMethod cachedInvoker = forcedMethod.GetCachedMethod();
            return cachedInvoker.FastInvoke(null, property, instance);
        }


        public static object GetValueFast<T>(this PropertyInfo property, T instance)
        {

            if (property == null)
                return null;

            // Only the property's name is passed on; the getter is resolved through
            // CachedInvoker<T> for that T.
            return CachedInvoker<T>.GetCachedGetter(property.Name).CachedGet(instance);
        }




        public static PropertyInfo[] GetCachedProperties(this Type type)
        {
            PropertyInfo[] properties;
            if (!PropertyCache.TryGetValue(type, out properties))
            {
                properties = type.GetProperties();
                PropertyCache.Add(type, properties);
            }
            return properties;
        }
        public static MethodInfo[] GetCachedMethods(this Type type)
        {
            MethodInfo[] methods;
            if (!MethodCache.TryGetValue(type, out methods))
            {
                methods = type.GetMethods();
                MethodCache.Add(type, methods);
            }
            return methods;
        }
        public static IEnumerable<CachedMethod> GetCachedMethodsForType(this Type targetType)
        {
            List<CachedMethod> reflectables = null;
            // Each type's list is built once; later calls return the stored list.
            if (!MethodMapping.TryGetValue(targetType, out reflectables))
            {
                reflectables = new List<CachedMethod>();
                BuildReflectiblesForType(targetType, ref reflectables);

                MethodMapping.Add(targetType, reflectables);
            }
            return reflectables;
        }

        private static void BuildReflectiblesForType(Type type, ref List<CachedMethod> reflectables)
        {
            // Clears the list first, because it is passed by reference and filled in place.
            reflectables.Clear();

            var properties = type.GetProperties();
            var methods = type.GetMethods();
            for (int i = 0; i < properties.Length; i++)
            {
                var property = properties[i];
                // Skips properties marked Obsolete, inherited marks included, and properties
                // without a public setter.
                if (property.GetCustomAttributes(typeof(ObsoleteAttribute), true).Length > 0) continue;
                var setter = property.GetSetMethod();
                if (setter == null) continue;

                reflectables.Add(new CachedMethod(type, setter, true));
            }

            for (int i = 0; i < methods.Length; i++)
            {
                var method = methods[i];

                // IsSpecialName drops property accessors and operators, so the setters added above
                // are not listed twice; only void methods remain after the next check.
                if (method.IsSpecialName) continue;
                if (method.GetCustomAttributes(typeof(ObsoleteAttribute), true).Length > 0) continue;
                if (method.ReturnType != typeof(void)) continue;

                // Each method is also passed setter = true, which gives it the braced display
                // format.
                reflectables.Add(new CachedMethod(type, method, true));
            }
        }
    }
}
