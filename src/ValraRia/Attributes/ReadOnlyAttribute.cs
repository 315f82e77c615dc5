/*
 * Marker property attribute with no data; only its presence on a field matters.
 */
using UnityEngine;

namespace ValraRia.Attributes
{
    public class ReadOnlyAttribute : PropertyAttribute { public ReadOnlyAttribute() { } }
}
