/*
 * Returns the object's existing component of type T, adding one when none exists; a null or
 * destroyed GameObject yields null.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    public static T GetOrAddComponent<T>(this GameObject gameObject)
                                             where T : Component
    {
        if (gameObject != null)
        {
            T ret = gameObject.GetComponent<T>();
            if (ret == null)
            {
                ret = gameObject.AddComponent<T>();
            }

            return ret;
        }

        return null;
    }

}
