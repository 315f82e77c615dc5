/*
 * Asset holding the IAP product list, which UnityIAPService clears and fills at runtime.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityIAPPlugin
{
    [CreateAssetMenu(fileName = "IAP Settings", menuName = "ScriptableObject Asset/UnityIAP/UnityIAPSettingsModel")]
    public class UnityIAPSettingsModel : ScriptableObject
    {
        public List<UnityIAPProduct> Products = new List<UnityIAPProduct>();
    }
}
