/*
 * Contracts for invoking a method on a target with boxed arguments, and for getting or setting a
 * value given a key of type T.
 */
namespace ValraRia.Utilities
{
    public interface ICachedReflectionMethod
    {
        object FastInvoke(object target, params object[] parameters);
    }

    public interface ICachedReflectionGetter<T>
    {
        object CachedGet(T property);
    }

    public interface ICachedReflectionSetter<T>
    {
        void CachedSet(T property, object value);
    }
}
