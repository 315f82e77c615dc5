/*
 * Builds and caches, per type T and property name, typed delegates that read or write an instance
 * property of T, including non-public ones. On the first request for a name, the property is found
 * by reflection and its get or set method is bound to a Func<T, TProperty> or Action<T,
 * TProperty>. That delegate is wrapped in a CachedGetter or CachedSetter, so callers can use it
 * through interfaces that deal only in object. Each closed T has its own pair of static
 * dictionaries, so caches for different types never mix.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ValraRia.Utilities
{
    public static class CachedInvoker<T>
    {
        /// <summary>
        /// Keyed by the exact name passed in, and GetProperty is called without IgnoreCase, so
        /// "Name" and "name" are separate entries.
        /// </summary>
        private static readonly Dictionary<string, ICachedReflectionGetter<T>> cachedGetters = new Dictionary<string, ICachedReflectionGetter<T>>();
        private static readonly Dictionary<string, ICachedReflectionSetter<T>> cachedSetters = new Dictionary<string, ICachedReflectionSetter<T>>();

        /// <summary>
        /// Returns the getter for propertyName, building it on first use; later calls with the same
        /// name return the same instance.
        /// </summary>
        public static ICachedReflectionGetter<T> GetCachedGetter(string propertyName)
        {
            ICachedReflectionGetter<T> cachedGetter;

            if (!cachedGetters.TryGetValue(propertyName, out cachedGetter))
            {
                // Only instance members are searched, public or not, so a static property with
                // this name is not found.
                var propertyInfo = typeof(T).GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Type funcType;
                Delegate funcDelegate;


                if (propertyInfo == null)
                {
                    funcType = typeof(Func<,>).MakeGenericType(typeof(object));
                    funcDelegate = Delegate.CreateDelegate(funcType, ((Func<T, object>)(p => null)).Method);
                }
                else
                {
                    var property = propertyInfo.GetGetMethod(true);

                    // Handles a property without a getter by using a placeholder that returns the
                    // default value, whose signature must still fit Func<T, PropertyType>.
                    if (property == null)
                    {
                        funcType = typeof(Func<,>).MakeGenericType(typeof(T), propertyInfo.PropertyType);
                        funcDelegate = Delegate.CreateDelegate(funcType, typeof(CachedInvoker<T>).GetMethod("DefaultValue", BindingFlags.Static | BindingFlags.NonPublic).MakeGenericMethod(propertyInfo.PropertyType));
                    }
                    else
                    {
                        funcType = typeof(Func<,>).MakeGenericType(typeof(T), propertyInfo.PropertyType);
                        // Binding with a null target makes an open-instance delegate whose first
                        // argument is the instance, so one delegate serves every T.
                        funcDelegate = Delegate.CreateDelegate(funcType, null, property);
                    }
                }

                // The handler type is closed over T and the property type so that its constructor
                // accepts the typed delegate passed through Activator.
                var handlerType = typeof(CachedGetter<,>).MakeGenericType(new Type[] { typeof(T), propertyInfo.PropertyType });
                cachedGetter = Activator.CreateInstance(handlerType, new[] { funcDelegate }) as ICachedReflectionGetter<T>;
                // The entry is added only after the handler is built, so a build that throws
                // leaves no entry and is tried again on the next call.
                cachedGetters.Add(propertyName, cachedGetter);
            }

            return cachedGetter;
        }
        public static ICachedReflectionSetter<T> GetCachedSetter(string propertyName)
        {
            ICachedReflectionSetter<T> cachedSetter;

            if (!cachedSetters.TryGetValue(propertyName, out cachedSetter))
            {
                var propertyInfo = typeof(T).GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                Type funcType;
                Delegate funcDelegate;

                if (propertyInfo == null)
                {
                    funcType = typeof(Action<,>).MakeGenericType(typeof(object));
                    funcDelegate = Delegate.CreateDelegate(funcType, ((Action<T, object>)((p, v) => { })).Method);
                }
                else
                {
                    var property = propertyInfo.GetSetMethod(true);

                    if (property == null)
                    {
                        // A property with no set method is bound to IgnoreValue, so setting it
                        // does nothing instead of failing.
                        funcType = typeof(Action<,>).MakeGenericType(typeof(T), propertyInfo.PropertyType);
                        funcDelegate = Delegate.CreateDelegate(funcType, typeof(CachedInvoker<T>).GetMethod("IgnoreValue", BindingFlags.Static | BindingFlags.NonPublic).MakeGenericMethod(propertyInfo.PropertyType));
                    }
                    else
                    {
                        funcType = typeof(Action<,>).MakeGenericType(typeof(T), propertyInfo.PropertyType);
                        // Bound as an open-instance delegate like the getter, so the instance is
                        // passed as the first argument.
                        funcDelegate = Delegate.CreateDelegate(funcType, null, property);
                    }
                }

                var handlerType = typeof(CachedSetter<,>).MakeGenericType(new Type[] { typeof(T), propertyInfo.PropertyType });
                cachedSetter = Activator.CreateInstance(handlerType, new[] { funcDelegate }) as ICachedReflectionSetter<T>;
                cachedSetters.Add(propertyName, cachedSetter);
            }

            return cachedSetter;
        }

        /// <summary>
        /// Placeholder with the Action&lt;T, TValue&gt; shape; it is looked up by name through
        /// reflection, so renaming it breaks GetCachedSetter.
        /// </summary>
        private static void IgnoreValue<TValue>(T instance, TValue value)
        {
        }

        /// <summary>
        /// Placeholder getter returning default(TValue), for example 0 for int or null for a
        /// reference type; it is also looked up by name.
        /// </summary>
        private static TValue DefaultValue<TValue>(T instance)
        {
            return default(TValue);
        }
    }
}
