/*
 * Wrappers that hold a typed getter or setter delegate and expose it through interfaces typed only
 * by the owning type. This lets callers read and write a property as object without knowing the
 * property's type.
 */
using System;

namespace ValraRia.Utilities
{
    public class CachedGetter<TType, TResult> : ICachedReflectionGetter<TType>
    {
        private readonly Func<TType, TResult> _cachedGetter;

        public CachedGetter(Func<TType, TResult> getter)
        {
            _cachedGetter = getter;
        }

        public object CachedGet(TType property)
        {
            return _cachedGetter(property);
        }
    }

    public class CachedSetter<TType, TValue> : ICachedReflectionSetter<TType>
    {
        private readonly Action<TType, TValue> _cachedSetter;

        public CachedSetter(Action<TType, TValue> setter)
        {
            _cachedSetter = setter;
        }

        public void CachedSet(TType property, object value)
        {
            // A value of the wrong type throws InvalidCastException, and null throws
            // NullReferenceException when TValue is a value type.
            _cachedSetter(property, (TValue)value); //<-- fake implicit cast, good citzen of framework
        }
    }
}
