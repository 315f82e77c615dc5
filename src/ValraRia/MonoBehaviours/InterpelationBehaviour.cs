/*
 * Keeps four name-keyed collections of interpolation routines, one each for float, Vector3,
 * Quaternion and animation clip, and lets callers start, pause or stop a routine by giving its
 * name to the method for its value type. A name missing from that collection is ignored. While the
 * component is enabled it walks every routine in all four collections. On enable it starts those
 * flagged for auto-play, each frame it polls their start, abort and pause inputs, and on disable
 * it stops them all. Each routine receives this component when it is started.
 */
using System;
using UnityEngine;
using ValraRia.Collections;
using ValraRia.Events;
using ValraRia.Models;
using ValraRia.Utilities;

namespace ValraRia.MonoBehaviours
{
    [AddComponentMenu("ValraRia/Behaviours/Interpolation")]
    public class InterpelationBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Generic base for the four collections, with string keys. It forwards the three labels to
        /// the base dictionary and sets the inherited drawSelection flag, so every subclass below
        /// gets the same setup.
        /// </summary>
        [Serializable]
        public abstract class InterpelationDictionary<T> : SerializableDictionary<string, T>
        {
            public InterpelationDictionary(string keyName = "Name", string valueName = "Interpelation", string newKeyName = "New Interpelation") : base(keyName, valueName, newKeyName)
            {
                drawSelection = true;
            }
        }

        /// <summary>
        /// Each closed subclass passes the same three labels to the base constructor. They differ
        /// only in the routine type they store.
        /// </summary>
        [Serializable]
        public class FloatDictionary : InterpelationDictionary<FloatInterpolateRoutine>
        {
            public FloatDictionary() : base("Name", "Interpelation", "New Interpelation")
            { }
        }

        [Serializable]
        public class Vector3Dictionary : InterpelationDictionary<Vector3InterpolateRoutine>
        {
            public Vector3Dictionary() : base("Name", "Interpelation", "New Interpelation")
            { }
        }

        [Serializable]
        public class QuaternionDictionary : InterpelationDictionary<QuaternionInterpolateRoutine>
        {
            public QuaternionDictionary() : base("Name", "Interpelation", "New Interpelation")
            { }
        }

        [Serializable]
        public class AnimationClipDictionary : InterpelationDictionary<AnimationClipInterpolateRoutine>
        {
            public AnimationClipDictionary() : base("Name", "Interpelation", "New Interpelation")
            { }   
        }

        /// <summary>
        /// Keys are unique within one collection, but the same name can exist in several
        /// collections, so the Interpelate, Pause and Stop methods choose the collection by their
        /// own type.
        /// </summary>
        public FloatDictionary floatInterpelations = new FloatDictionary();
        public Vector3Dictionary vector3Interpelations = new Vector3Dictionary();
        public QuaternionDictionary quaternionInterpelations = new QuaternionDictionary();
        public AnimationClipDictionary animationClipInterpelations = new AnimationClipDictionary();

        /// <summary>
        /// Looks up the name in the float collection only and passes this component to the routine.
        /// An unknown name does nothing.
        /// </summary>
        public void InterpelateFloat(string name)
        {
            if (floatInterpelations.TryGetValue(name, out FloatInterpolateRoutine routine))
            {
                routine.Interpelate(this);
            }
        }

        public void InterpelateVector3(string name)
        {
            if (vector3Interpelations.TryGetValue(name, out Vector3InterpolateRoutine routine))
            {
                routine.Interpelate(this);
            }
        }

        public void InterpelateQuaternion(string name)
        {
            if (quaternionInterpelations.TryGetValue(name, out QuaternionInterpolateRoutine routine))
            {
                routine.Interpelate(this);
            }
        }

        public void InterpelateClip(string name)
        {
            if (animationClipInterpelations.TryGetValue(name, out AnimationClipInterpolateRoutine routine))
            {
                routine.Interpelate(this);
            }
        }

        /// <summary>
        /// Forwards to the named routine's Pause. An unknown name does nothing, as in the other
        /// Pause and Stop methods.
        /// </summary>
        public void PauseFloat(string name)
        {
            if (floatInterpelations.TryGetValue(name, out FloatInterpolateRoutine routine))
            {
                routine.Pause();
            }
        }

        public void PauseVector3(string name)
        {
            if (vector3Interpelations.TryGetValue(name, out Vector3InterpolateRoutine routine))
            {
                routine.Pause();
            }
        }

        public void PauseQuaternion(string name)
        {
            if (quaternionInterpelations.TryGetValue(name, out QuaternionInterpolateRoutine routine))
            {
                routine.Pause();
            }
        }

        public void PauseClip(string name)
        {
            if (animationClipInterpelations.TryGetValue(name, out AnimationClipInterpolateRoutine routine))
            {
                routine.Pause();
            }
        }

        public void StopFloat(string name)
        {
            if (floatInterpelations.TryGetValue(name, out FloatInterpolateRoutine routine))
            {
                routine.Stop();
            }
        }

        public void StopVector3(string name)
        {
            if (vector3Interpelations.TryGetValue(name, out Vector3InterpolateRoutine routine))
            {
                routine.Stop();
            }
        }

        public void StopQuaternion(string name)
        {
            if (quaternionInterpelations.TryGetValue(name, out QuaternionInterpolateRoutine routine))
            {
                routine.Stop();
            }
        }

        public void StopClip(string name)
        {
            if (animationClipInterpelations.TryGetValue(name, out AnimationClipInterpolateRoutine routine))
            {
                routine.Stop();
            }
        }

        /// <summary>
        /// Starts every non-null routine whose AutoPlay flag is set, each time the component is
        /// enabled.
        /// </summary>
        private void OnEnable()
        {
            DoOnAll(TryAutoPlay);
        }

        private void Update()
        {
            // Runs the input polling for every routine once per frame while the component is
            // enabled.
            DoOnAll(CatchInput);
        }

        private void OnDisable()
        {
            // Calls Stop on every non-null routine, whether or not it is running.
            DoOnAll(Stop);
        }

        /// <summary>
        /// Visits the collections in the order float, Vector3, Quaternion, clip. Null values are
        /// passed through unchanged, so each callback checks for null itself. Passing pair.Value as
        /// an InterpolateRoutine requires every routine type to convert to that base type.
        /// </summary>
        private void DoOnAll(Action<InterpolateRoutine> func)
        {
            foreach (var pair in floatInterpelations)
            {
                func(pair.Value);
            }

            foreach (var pair in vector3Interpelations)
            {
                func(pair.Value);
            }

            foreach (var pair in quaternionInterpelations)
            {
                func(pair.Value);
            }

            foreach (var pair in animationClipInterpelations)
            {
                func(pair.Value);
            }
        }

        /// <summary>
        /// Skips null routines and routines with AutoPlay off. Otherwise it starts the routine with
        /// this component, the same way InterpelateFloat and its siblings do.
        /// </summary>
        private void TryAutoPlay(InterpolateRoutine routine)
        {
            if (routine == null)
                return;
            if (!routine.AutoPlay)
                return;

            routine.Interpelate(this);
        }

        /// <summary>
        /// The start input is tested first. The handle is read only after that, and abort is tested
        /// before pause. If both abort and pause fire in the same frame, Stop and then Pause are
        /// both called on the routine.
        /// </summary>
        private void CatchInput(InterpolateRoutine routine)
        {
            if (routine == null)
                return;
            if (routine.startInput.TryDown())
            {
                routine.Interpelate(this);
            }

            if (routine.handle == null)
                return;
            if (routine.abortInput.TryDown())
            {
                routine.Stop();
            }
            if (routine.pauseInput.TryDown())
            {
                routine.Pause();
            }
        }

        /// <summary>
        /// Null guard so DoOnAll can pass empty dictionary values.
        /// </summary>
        private void Stop(InterpolateRoutine routine)
        {
            if (routine == null)
                return;
            routine.Stop();
        }
    }
}
