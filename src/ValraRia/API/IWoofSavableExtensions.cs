/*
 * Writes or reads an IWoofSavable through any IFormatter and stream, using the object that the
 * savable builds or accepts.
 */
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

namespace ValraRia.API
{
    public static class IWoofSavableExtensions
    {
        public static Stream Save(this IWoofSavable savable, Stream stream, IFormatter formatter)
        {
            formatter.Serialize(stream, savable.GetSerilizableObject());

            // The stream returned to the caller is already closed.
            stream.Close();

            return stream;
        }

        public static bool Load(this IWoofSavable savable, Stream stream, IFormatter formatter)
        {
            object obj = formatter.Deserialize(stream);

            stream.Close();

            return savable.SetSerilizableObject(obj);
        }
    }
}
