/*
 * Property attribute that states what an object field must be: a base type, a set of interface
 * types, and whether scene objects are allowed. Every overload chains to the first constructor. If
 * the base type is left out it becomes UnityEngine.Object, and allowSceneObjects becomes true.
 */
using System;
using UnityEngine;

namespace ValraRia.Attributes
{
    public class MustImplementAttribute : PropertyAttribute
    {
        public Type baseType;
        public Type[] interfaceTypes;
        public bool allowSceneObjects;

        public MustImplementAttribute(Type baseType, Type[] interfaceTypes, bool allowSceneObjects)
        {
            this.baseType = baseType;
            this.interfaceTypes = interfaceTypes;
            this.allowSceneObjects = allowSceneObjects;
        }
        public MustImplementAttribute(Type baseType, Type[] interfaceTypes) : this(baseType, interfaceTypes, true) { }
        public MustImplementAttribute(Type[] interfaceTypes, bool allowSceneObjects) : this(typeof(UnityEngine.Object), interfaceTypes, allowSceneObjects) { }
        public MustImplementAttribute(Type[] interfaceTypes) : this(typeof(UnityEngine.Object), interfaceTypes, true) { }

        /// <summary>
        /// The single-interface overloads wrap the type in a one-element array, so readers only
        /// ever deal with interfaceTypes.
        /// </summary>
        public MustImplementAttribute(Type baseType, Type interfaceType, bool allowSceneObjects) : this(baseType, new Type[] { interfaceType }, allowSceneObjects) { }
        public MustImplementAttribute(Type baseType, Type interfaceType) : this(baseType, new Type[] { interfaceType }, true) { }
        public MustImplementAttribute(Type interfaceType, bool allowSceneObjects) : this(typeof(UnityEngine.Object), new Type[] { interfaceType }, allowSceneObjects) { }
        public MustImplementAttribute(Type interfaceType) : this(typeof(UnityEngine.Object), new Type[] { interfaceType }, true) { }
    }
}
