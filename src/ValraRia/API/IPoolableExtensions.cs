/*
 * Treats a null poolable as inactive, so callers can check Active without a separate null test.
 */
namespace ValraRia.API
{
    public static class IPoolableExtensions
    {
        public static bool IsActive(this IPoolable poolable)
        {
            if (poolable == null)
                return false;
            return poolable.Active;
        }
    }
}
