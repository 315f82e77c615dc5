/*
 * Turns an editor-ticked array of 32 layer flags into a Unity layer mask, which is computed once
 * in OnEnable and exposed as Mask.
 */
using System.Collections.Generic;
using UnityEngine;
using Diag = System.Diagnostics;

namespace ValraRia.Models {

    [Diag.CodeAnalysis.SuppressMessage ("Microsoft.Design", "CA1051", Justification = "Needed for Editor")]
    [CreateAssetMenu(fileName = "Layer Mask", menuName ="ScriptableObject Asset/ValraRia/Models/Layer Mask")]
    public class LayerMaskData : ScriptableObject {
        /// <summary>
        /// Must hold at least 32 entries, since OnEnable indexes 0 through 31.
        /// </summary>
        public bool[] MaskedLayers = new bool[32];

        public int Mask { get; private set; }

        void OnEnable() {
            List<string> vLayersToMask = new List<string>();

            for (var i = 0; i < 32; i++) {

                if (!MaskedLayers[i]) {
                    continue;
                }
                
                // Ticked layers without a name are skipped: with layers 0 and 8 ticked and only
                // layer 0 named, Mask is 1.
                var vLayerName = LayerMask.LayerToName(i);
                if (string.IsNullOrEmpty (vLayerName)) {
                    continue;
                }

                vLayersToMask.Add(vLayerName);                
            }

            Mask = LayerMask.GetMask(vLayersToMask.ToArray());
        }
    }
}
