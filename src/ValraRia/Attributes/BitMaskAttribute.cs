/*
 * Property attribute that stores one Type for whatever drawer handles the marked field.
 */
using System;
using UnityEngine;

namespace ValraRia.Attributes
{
    public class BitMaskAttribute : PropertyAttribute
    {
        public Type type;

        public BitMaskAttribute(Type aType)
        {
            type = aType;
        }
    }
}
