/*
 * Runs named wait routines held in an inspector dictionary and controls them in three ways: public
 * calls by name, per-routine inputs polled every frame, and the component's enable and disable. On
 * enable, routines flagged AutoPlay start; on disable, every routine is stopped. Each start passes
 * this component to the routine.
 */
using System.Collections.Generic;
using UnityEngine;
using ValraRia.Collections;
using ValraRia.Models;
using ValraRia.Utilities;

namespace ValraRia.MonoBehaviours
{
    [AddComponentMenu("ValraRia/Behaviours/Wait For Seconds")]
    public class WaitForSecondsGate : MonoBehaviour
    {
        public RoutineDictionary routines = new("Name", "Interpelation", "New Interpelation");

        #region – Interface Functions –

        public void Interpelate(string name)
        {
            // A name that is not in the dictionary is ignored, here and in Pause and Stop.
            if (routines.TryGetValue(name, out var gate)) gate.Start(this);
        }
        
        public void Pause(string name)
        {
            if (routines.TryGetValue(name, out var gate)) gate.Pause();
        }
        
        public void Stop(string name)
        {
            if (routines.TryGetValue(name, out var gate)) gate.Stop();
        }
        
        #endregion

        #region – Utility Functions –

        private void OnEnable()
        {
            var e = routines.GetEnumerator();

            while (e.MoveNext()) TryAutoPlay(e.Current);
        }

        private void Update()
        {
            var e = routines.GetEnumerator();

            while (e.MoveNext()) CatchInput(e.Current);
        }

        private void OnDisable()
        {
            var e = routines.GetEnumerator();

            while (e.MoveNext()) Stop(e.Current);
        }

        private void TryAutoPlay(KeyValuePair<string, WaitForSecondsRoutine> kvp)
        {
            var gate = kvp.Value;
            if (gate == null) return;
            if (!gate.AutoPlay) return;

            gate.Start(this);
        }
        
        private void CatchInput(KeyValuePair<string, WaitForSecondsRoutine> kvp)
        {
            var gate = kvp.Value;
            if (gate == null) return;
            
            // The start input is checked every frame, but the abort and pause inputs are read only
            // while the routine's handle is set.
            if (gate.startInput.TryDown()) gate.Start(this);
            if (gate.handle == null) return;
            if (gate.abortInput.TryDown()) gate.Stop();
            if (gate.pauseInput.TryDown()) gate.Pause();
        }

        /// <summary>
        /// Private overload used by OnDisable. Null dictionary entries are skipped here, as in the
        /// other per-entry helpers.
        /// </summary>
        private void Stop(KeyValuePair<string, WaitForSecondsRoutine> kvp)
        {
            var gate = kvp.Value;
            if (gate == null) return;
            
            gate.Stop();
        }
        
        #endregion

        public class RoutineDictionary : SerializableDictionary<string, WaitForSecondsRoutine>
        {
            /// <summary>
            /// Sets the inspector labels for keys, values and new keys, and turns on drawSelection.
            /// </summary>
            public RoutineDictionary(string keyName = "Name", string valueName = "Interpelation", string newKeyName = "New Interpelation") : base(keyName, valueName, newKeyName) { drawSelection = true; }
        }
    }
}
