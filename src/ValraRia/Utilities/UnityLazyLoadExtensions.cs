using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ValraRia.Utilities
{

    #region UNITYEXTENSION
    /// <summary>
    /// Lazy lookups: each method fills the ref field only while it is empty, then returns the
    /// cached value, so repeated calls skip the scene search.
    /// </summary>
    public static class UnityLazyLoadExtensions
    {
        private static readonly Type UnityEngineComponent = typeof(Component); // get reference to the component type interface
        public static T FindObjectOfType<T>(this Object uObject, ref T property) where T : Object
        {
            // Uses the Unity bool operator, so a destroyed object counts as missing and triggers a
            // new search.
            if (!property)
            {
                property = Object.FindObjectOfType(typeof(T)) as T;
            }
            return property;
        }
        /// <summary>
        /// Fetches a T, or adds one to the GameObject when none exists; the result is non-null
        /// whenever source is alive.
        /// </summary>
        public static T RequireComponent<T>(this Component source, ref T component) where T : Component
        {
            if (!source) return null;
            if (!component)
            {
                component = source.GetComponent(typeof(T)) as T;
            }
            if (!component)
            {
                component = source.gameObject.AddComponent(typeof(T)) as T;
            }
            return component;
        }

        public static T RequireComponent<T>(this GameObject source, ref T component) where T : Component
        {
            if (!source) return null;
            if (!component)
            {
                component = source.GetComponent(typeof(T)) as T;
            }
            if (!component)
            {
                component = source.AddComponent(typeof(T)) as T;
            }
            return component;
        }

        /// <summary>
        /// U is the concrete type to add when no T exists, so T can be abstract or a base class.
        /// </summary>
        public static T RequireComponent<T,U>(this Component source, ref T component) where T : Component where U : T
        {
            if (!source) return null;
            if (!component)
            {
                component = source.GetComponent(typeof(T)) as T;
            }
            if (!component)
            {
                component = source.gameObject.AddComponent(typeof(U)) as T;
            }
            return component;
        }

        public static T RequireComponent<T,U>(this GameObject source, ref T component) where T : Component where U : T
        {
            if (!source) return null;
            if (!component)
            {
                component = source.GetComponent(typeof(T)) as T;
            }
            if (!component)
            {
                component = source.AddComponent(typeof(U)) as T;
            }
            return component;
        }

        /// <summary>
        /// Interface types are checked with == null, because a plain interface reference cannot use
        /// Unity's destroyed-object check. That means a destroyed component cached through an
        /// interface is returned as is. Types that are neither interfaces nor Components always
        /// give null.
        /// </summary>
        public static T GetComponent<T>(this Component source, ref T component) where T : class
        {
            Type baseType = typeof(T);                              // get the generic type
            if (!source) return null;                               // check if the source object is null
            if (baseType.IsInterface)                               // demand checking if the given type is an interface type instead of a component type
            {
                if (component == null)                              // check if the given object is null
                    component = source.GetComponent(typeof(T)) as T;// cache the component as a default with the generic type
                return component;                                   // return the component
            }
            else if (baseType.Is(UnityEngineComponent))             // check if the given type is a component type
            {
                Component inComponent = component as Component;    // convert the given object to a component if possible
                if(!inComponent)                                    // check if the given component is null
                    component = source.GetComponent(typeof(T)) as T;// get the component with the given type
                return component;                                   // return the component
            }
            return null;                                            // default to returning null if nothing passed
        }

        /// <summary>
        /// Returns null when the cached component's type cannot accept componentType. Otherwise it
        /// looks the component up only if the cache is null.
        /// </summary>
        public static Component GetComponent(this Component source, Type componentType, ref Component component)
        {
            if (!source) return null;                               // check if the source object is null
            if (componentType == null) return null;                 // check null
            if (!typeof(Component).IsAssignableFrom(componentType)) return null;
            if (component != null)
            {
                Type templateType = component.GetType();
                if (!templateType.IsAssignableFrom(componentType)) return null; // check to see if the given component type is a component type and inheritable from the component
            }
            if (component == null) component = source.GetComponent(componentType);
            return component;
        }

        public static T GetComponent<T>(this GameObject source, ref T component) where T : class
        {
            Type baseType = typeof(T);                              // get the generic type
            if (!source) return null;                               // check if the source object is null
            if (baseType.IsInterface)                               // demand checking if the given type is an interface type instead of a component type
            {
                if (component == null)                              // check if the given object is null
                    component = source.GetComponent(typeof(T)) as T;// cache the component as a default with the generic type
                return component;                                   // return the component
            }
            else if (baseType.Is(UnityEngineComponent))             // check if the given type is a component type
            {
                Component inComponent = component as Component;    // convert the given object to a component if possible
                if (!inComponent)                                   // check if the given component is null
                    component = source.GetComponent(typeof(T)) as T;// get the component with the given type
                return component;                                   // return the component
            }
            return null;                                            // default to returning null if nothing passed
        }

        /// <summary>
        /// An empty cached array is treated like null and searched again. For types that are
        /// neither interfaces nor Components, the result is an empty array, never a lookup.
        /// </summary>
        public static T[] GetComponents<T>(this Component source, ref T[] components) where T : class
        {
            Type baseType = typeof(T);                              // get the generic type
            if (!source) return null;                               // check if the source object is null
            if (baseType.IsInterface || baseType.Is(UnityEngineComponent))  // demand checking if the given type is an interface type instead of a component type
            {
                if (components == null || components.Length < 1)    // check if the given object is null
                    components = source.GetComponents(typeof(T)).Cast<T>().ToArray();// cache the component as a default with the generic type
                return components;                                  // return the component
            }
            else
            {
                if (components == null)                             // check if the given component is null
                    components = new T[0];                          // allocate some trash
                return components;                                  // return the component
            }
        }

        public static T[] GetComponents<T>(this GameObject source, ref T[] components) where T : class
        {
            Type baseType = typeof(T);                              // get the generic type
            if (!source) return null;                               // check if the source object is null
            if (baseType.IsInterface || baseType.Is(UnityEngineComponent))  // demand checking if the given type is an interface type instead of a component type
            {
                if (components == null || components.Length < 1)    // check if the given object is null
                    components = source.GetComponents(typeof(T)).Cast<T>().ToArray();// cache the component as a default with the generic type
                return components;                                  // return the component
            }
            else
            {
                if (components == null)                             // check if the given component is null
                    components = new T[0];                          // allocate some trash
                return components;                                  // return the component
            }
        }

        public static T GetComponentInParent<T>(this Component source, ref T component) where T : class
        {
            Type baseType = typeof(T);                                      // get the generic type
            if (!source) return null;                                       // check if the source object is null
            if (baseType.IsInterface)                                       // demand checking if the given type is an interface type instead of a component type
            {
                if (component == null)                                      // check if the given object is null
                    component = source.GetComponentInParent(typeof(T)) as T;// cache the component as a default with the generic type
                return component;                                           // return the component
            }
            else if (baseType.Is(UnityEngineComponent))                     // check if the given type is a component type
            {
                Component inComponent = component as Component;            // convert the given object to a component if possible
                if (!inComponent)                                           // check if the given component is null
                    component = source.GetComponentInParent(typeof(T)) as T;// get the component with the given type
                return component;                                           // return the component
            }
            return null;                                                    // default to returning null if nothing passed
        }

        public static T GetComponentInParent<T>(this GameObject source, ref T component) where T : class
        {
            Type baseType = typeof(T);                                  // get the generic type
            if (!source) return null;                                   // check if the source object is null
            if (baseType.IsInterface)                                   // demand checking if the given type is an interface type instead of a component type
            {
                if (component == null)                                  // check if the given object is null
                    component = source.GetComponentInParent(typeof(T)) as T;// cache the component as a default with the generic type
                return component;                                       // return the component
            }
            else if (baseType.Is(UnityEngineComponent))                 // check if the given type is a component type
            {
                Component inComponent = component as Component;        // convert the given object to a component if possible
                if (!inComponent)                                       // check if the given component is null
                    component = source.GetComponentInParent(typeof(T)) as T;// get the component with the given type
                return component;                                       // return the component
            }
            return null;                                                // default to returning null if nothing passed
        }

        public static T[] GetComponentsInParent<T>(this Component source, ref T[] components) where T : class
        {
            Type baseType = typeof(T);                              // get the generic type
            if (!source) return null;                               // check if the source object is null
            if (baseType.IsInterface || baseType.Is(UnityEngineComponent))  // demand checking if the given type is an interface type instead of a component type
            {
                if (components == null || components.Length < 1)    // check if the given object is null
                    components = source.GetComponentsInParent(typeof(T)).Cast<T>().ToArray();// cache the component as a default with the generic type
                return components;                                  // return the component
            }
            else
            {
                if (components == null)                             // check if the given object is null
                    components = new T[0];                          // allocate some trash
                return components;                                 // return the component
            }
        }

        public static T[] GetComponentsInParent<T>(this GameObject source, ref T[] components) where T : class
        {
            Type baseType = typeof(T);                              // get the generic type
            if (!source) return null;                               // check if the source object is null
            if (baseType.IsInterface || baseType.Is(UnityEngineComponent))  // demand checking if the given type is an interface type instead of a component type
            {
                if (components == null || components.Length < 1)    // check if the given object is null
                    components = source.GetComponentsInParent(typeof(T)).Cast<T>().ToArray();// cache the component as a default with the generic type
                return components;                                  // return the component
            }
            else
            {
                if (components == null)                             // check if the given object is null
                    components = new T[0];                          // allocate some trash
                return components;                                 // return the component
            }
        }

        /// <summary>
        /// includeDisabled is accepted but not passed into the lookup.
        /// </summary>
        public static T GetComponentInChildren<T>(this Component source, ref T component, bool includeDisabled = false) where T : class
        {
            Type baseType = typeof(T);                                      // get the generic type
            if (!source) return null;                                       // check if the source object is null
            if (baseType.IsInterface)                                       // demand checking if the given type is an interface type instead of a component type
            {
                if (component == null)                                      // check if the given object is null
                    component = source.GetComponentInChildren(typeof(T)) as T;// cache the component as a default with the generic type
                return component;                                           // return the component
            }
            else if (baseType.Is(UnityEngineComponent))                     // check if the given type is a component type
            {
                Component inComponent = component as Component;            // convert the given object to a component if possible
                if (!inComponent)                                           // check if the given component is null
                    component = source.GetComponentInChildren(typeof(T)) as T;// get the component with the given type
                return component;                                           // return the component
            }
            return null;                                                    // default to returning null if nothing passed
        }

        public static T GetComponentInChildren<T>(this GameObject source, ref T component, bool includeDisabled = false) where T : class
        {
            Type baseType = typeof(T);                                      // get the generic type
            if (!source) return null;                                       // check if the source object is null
            if (baseType.IsInterface)                                       // demand checking if the given type is an interface type instead of a component type
            {
                if (component == null)                                      // check if the given object is null
                    component = source.GetComponentInChildren(typeof(T)) as T;// cache the component as a default with the generic type
                return component;                                           // return the component
            }
            else if (baseType.Is(UnityEngineComponent))                     // check if the given type is a component type
            {
                Component inComponent = component as Component;            // convert the given object to a component if possible
                if (!inComponent)                                           // check if the given component is null
                    component = source.GetComponentInChildren(typeof(T)) as T;// get the component with the given type
                return component;                                           // return the component
            }
            return null;                                                    // default to returning null if nothing passed
        }

        public static T[] GetComponentsInChildren<T>(this Component source, ref T[] components, bool includeDisabled = false) where T : class
        {
            Type baseType = typeof(T);                                          // get the generic type
            if (!source) return null;                                           // check if the source object is null
            if (baseType.IsInterface || baseType.Is(UnityEngineComponent))      // demand checking if the given type is an interface type instead of a component type
            {
                if (components == null || components.Length < 1)                // check if the given object is null
                    components = source.GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); // cache the component as a default with the generic type
                return components;                                              // return the component
            }
            else
            {
                if (components == null)                                         // check if the given object is null
                    components = new T[0];                                      // allocate some trash
                return components;                                              // return the component
            }
        }

        public static T[] GetComponentsInChildren<T>(this GameObject source, ref T[] components, bool includeDisabled = false) where T : class
        {
            Type baseType = typeof(T);                                            // get the generic type
            if (!source) return null;                                             // check if the source object is null
            if (baseType.IsInterface || baseType.Is(UnityEngineComponent))        // demand checking if the given type is an interface type instead of a component type
            {
                if (components == null || components.Length < 1)                  // check if the given object is null
                    components = source.GetComponentsInChildren(typeof(T)).Cast<T>().ToArray();// cache the component as a default with the generic type
                return components;                                                // return the component
            }
            else
            {
                if (components == null)                                           // check if the given object is null
                    components = new T[0];                                        // allocate some trash
                return components;                                                // return the component
            }
        }

        /// <summary>
        /// True only when a live T is found or already cached; the found component is also stored
        /// in the ref field.
        /// </summary>
        public static bool HasComponent<T>(this Component source, ref T component) where T : Component
        {
            GetComponent(source, ref component);
            return component;   // Will return the casted variable.
        }

        public static bool HasComponent<T>(this GameObject source, ref T component) where T : Component
        {
            GetComponent(source, ref component);
            return component;
        }

        // UnityObject
        public static T Resource<T>(this Object uObject, ref T resource) where T : Object
        {
            if (!resource) resource = UnityEngine.Resources.FindObjectsOfTypeAll(typeof(T)).FirstOrDefault() as T;
            return resource;
        }
        /// <summary>
        /// Unlike Resource, this re-runs the search only when the array is null, so an empty result
        /// stays cached.
        /// </summary>
        public static T[] Resources<T>(this Object uObject, ref T[] resources) where T : Object
        {
            if(resources == null) resources = UnityEngine.Resources.FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();
            return resources;
        }

        /// <summary>
        /// Assigns only when the value differs under the default equality comparer, and reports
        /// whether it changed.
        /// </summary>
        public static bool TrySetProperty<T>(this object sObject, ref T property, T value)
        {
            bool result = !EqualityComparer<T>.Default.Equals(property, value);
            if (result) property = value;
            return result;
        }
    }
    #endregion
}
