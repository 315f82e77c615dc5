/*
 * Caches one CacheMethod wrapper per MethodInfo, so repeated reflective calls on the same method
 * reuse the same invoker. GetCachedMethod is an extension on MethodInfo that creates the wrapper
 * on first request. The wrapper then builds its invoker lazily on the first FastInvoke and reuses
 * it after that.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ValraRia.Utilities
{
    public static class CachedInvoker
    {
        /// <summary>
        /// Keyed by MethodInfo and shared by every caller of GetCachedMethod.
        /// </summary>
        private static readonly Dictionary<MethodInfo, ICachedReflectionMethod> cachedMethods = new Dictionary<MethodInfo, ICachedReflectionMethod>();
        public static ICachedReflectionMethod GetCachedMethod(this MethodInfo method)
        {
            ICachedReflectionMethod cachedMethod;

            if (!cachedMethods.TryGetValue(method, out cachedMethod))
            {
                cachedMethod = new CacheMethod(method);
                cachedMethods.Add(method, cachedMethod);
            }
            return cachedMethod;
        }
    }

    public class CacheMethod : ICachedReflectionMethod
    {
        public delegate object CachedInvoke(object target, object[] parameters);
        public delegate T CachedInvoke<T>(object target, params object[] parameters);
        /// <summary>
        /// Null until the first FastInvoke, which fills it in.
        /// </summary>
        private CachedInvoke _cachedMethod;

        private readonly MethodInfo method;

        public CacheMethod(MethodInfo method)
        {
            this.method = method;
        }

        /// <summary>
        /// Builds the invoker on the first call. For a static method the target is replaced with
        /// null, so callers may pass anything as target.
        /// </summary>
        public object FastInvoke(object target, object[] parameters)
        {
            if (_cachedMethod == null)
            {
                _cachedMethod = WeakInvokeBind();
            }

            if (method.IsStatic)
                return _cachedMethod(null, parameters);
            else
                return _cachedMethod(target, parameters);
        }

        /// <summary>
        /// Hands on to CachedMethod, whose invoker converts the target and each argument to the
        /// method's declared types and returns null for a void method.
        /// </summary>
        private CachedInvoke WeakInvokeBind()
        {
            return new CachedMethod(method.DeclaringType, method, false).Invoke;
        }
    }
}
