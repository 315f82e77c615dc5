using System;
using System.Linq;
using System.Collections;
using System.Reflection;

namespace ValraRia.Utilities
{

    /// <summary>
    /// Null-tolerant type checks: each returns false (or -1) for a null type rather than throwing.
    /// </summary>
    public static class ReflectionExtensions
    {
        /// <summary>
        /// True for the type itself, for subclasses and for implemented interfaces, because it uses
        /// IsAssignableFrom.
        /// </summary>
        public static bool Is(this Type type, Type baseType)
        {
            if (type == null) return false;                 // check null
            if (baseType == null) return false;             // check null
            return baseType.IsAssignableFrom(type);         // return whether or not the base type is assignable to the drawing type
        }

        public static bool Is<T>(this Type type)
        {
            if (type == null) return false;                 // check null
            Type baseType = typeof(T);                      // get the generic type
            return baseType.IsAssignableFrom(type);         // return whether or not the base type is assignable to the drawing type
        }

        /// <summary>
        /// Counts the steps up the BaseType chain to target: the type itself is 0 and its direct
        /// base is 1. Returns -1 when target is never reached, so interfaces always give -1.
        /// </summary>
        public static int GetAbstractionDepth(this Type type, Type target)
        {
            if (type == null) return -1;                    // check null
            int depth = 0;                                  // set the depth
            for (Type o = type; o != null; o = o.BaseType)  // loop through the base types
            {
                if (o == target) return depth;              // return the depth of the value we are looking for was found
                depth++;                                    // increment the depth
            }
            return -1;                                      // return the base depth
        }
        /// <summary>
        /// Unlike Is, this is strictly a subclass test: a type compared with itself gives false,
        /// and so does an interface it implements.
        /// </summary>
        public static bool DerivesFrom(this Type type, Type baseType)
        {
            if (type == null) return false;                 // check null
            if (baseType == null) return false;             // check null
            return type.IsSubclassOf(baseType);             // return whether or not the given type is a derivative of the given base
        }

        public static bool DerivesFrom<T>(this Type type)
        {
            if (type == null) return false;                 // check null
            Type baseType = typeof(T);                      // get the generic type
            if (baseType == null) return false;             // check null
            return type.IsSubclassOf(baseType);             // return whether or not the given type is a derivative of the given base
        }

        /// <summary>
        /// Returns false when targetInterface is a class, even if the type derives from it.
        /// </summary>
        public static bool Implements(this Type type, Type targetInterface)
        {
            if (type == null) return false;                 // check null
            if(targetInterface == null) return false;       // check null
            return targetInterface.IsInterface && targetInterface.IsAssignableFrom(type);
        }
        public static bool Implements<T>(this Type type)
        {
            if (type == null) return false;                 // check null
            Type targetInterface = typeof(T);               // get the generic type
            if (targetInterface == null) return false;      // check null
            return targetInterface.IsInterface && targetInterface.IsAssignableFrom(type);
        }

        /// <summary>
        /// Walks a dot path of instance fields, public or not; properties are not read. A segment
        /// named "Array" takes the next segment, of the form "data[3]", as an index into the
        /// current enumerable. Any missing field, null link, bad index or non-enumerable value
        /// yields null instead of throwing.
        /// </summary>
        public static object GetFieldFromPath(this object obj, string propertyPath)
        {
            if (string.IsNullOrEmpty(propertyPath)) throw new ArgumentException("propertyPath is null or empty");
            BindingFlags Flags = BindingFlags.Public |    // allow public fields
                                 BindingFlags.NonPublic | // allow non-public fields
                                 BindingFlags.Instance;   // allow instance fields

            string[] PropertyNames = propertyPath.Split('.');

            for (int i = 0; i < PropertyNames.Length; ++i)
            {
                string PropertyName = PropertyNames[i];
                if (obj == null) return null;

                Type ObjectType = obj.GetType();
                // "Array" consumes two segments, so the loop index is advanced here. A path that
                // ends in "Array" reads past the end of the array.
                if (PropertyName == "Array") // if we are dealing with an Array
                {
                    PropertyName = PropertyNames[++i];
                    IEnumerable ArrayData = obj as IEnumerable;
                    if (ArrayData == null) return null; // make sure that the object is enumerable
                    // Splitting "data[3]" on the brackets gives "data", "3" and an empty string,
                    // so element 1 holds the index text.
                    string[] ArrayValue = PropertyName.Split('[', ']');
                    int Index = -1;
                    if (ArrayValue == null || ArrayValue.Length < 2) return null;
                    if (!int.TryParse(ArrayValue[1], out Index)) return null; // try to read the array index
                    // An index out of range gives the element type's default, which is null for
                    // reference types.
                    obj = ArrayData.ElementAtOrDefault(Index);
                }
                else // default to a field
                {
                    FieldInfo Field = null;
                    for (Type t = ObjectType; t != null && Field == null; t = t.BaseType) Field = t.GetField(PropertyName, Flags);
                    if (Field == null) return null;
                    obj = Field.GetValue(obj);
                }
            }
            return obj;
        }

        public static string GetSerializableAssemblyName(this Type type)
        {
            if (type == null) return string.Empty;
            string AssemblyName = type.AssemblyQualifiedName;
            if (string.IsNullOrEmpty(AssemblyName)) return string.Empty;
            // Do this for slightly more concise type names
            int Cut = int.MaxValue;
            // Cuts at the earliest of the three markers, whichever order they appear in. Cut stays
            // at int.MaxValue when none is found, and then the name is kept whole.
            int ReferenceCut = AssemblyName.IndexOf(", Version=");
            if (ReferenceCut != -1) Cut = Math.Min(ReferenceCut, Cut);
            ReferenceCut = AssemblyName.IndexOf(", Culture=");
            if (ReferenceCut != -1) Cut = Math.Min(ReferenceCut, Cut);
            ReferenceCut = AssemblyName.IndexOf(", PublicKeyToken=");
            if (ReferenceCut != -1) Cut = Math.Min(ReferenceCut, Cut);

            string typeName = Cut != int.MaxValue ? AssemblyName.Substring(0, Cut) : AssemblyName;
            return typeName;
        }
    }
}
