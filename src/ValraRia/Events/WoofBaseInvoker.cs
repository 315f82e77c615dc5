/*
 * Wraps a target method as a typed delegate of zero to four parameters and calls it with arguments
 * assembled on each call. WoofBaseInvoker holds the per-slot static argument cache and the remap
 * table. BuildArguments merges the caller's args with these into the reused dynamicArguments list,
 * and each subclass's Invoke then casts the list entries into its UnityAction. An invoker is built
 * either from a reflected MethodInfo plus serialized arguments, or directly from a UnityAction; in
 * the second case there is no cache or remap, so args pass through by position. AllowInvoke skips
 * the call when the delegate's Unity target has been destroyed.
 */
namespace ValraRia.Events {
    using ValraRia.API;

    using System;
    using UnityEngine;
    using UnityEngine.Events;
    using System.Reflection;

    using System.Collections.Generic;

    public abstract class WoofBaseInvoker {
        /// <summary>
        /// For each parameter slot, the index into the caller's args that fills it; a negative or
        /// out-of-range entry falls back to args[0].
        /// </summary>
        protected int[] dynamicArgumentRemap;
        /// <summary>
        /// Per-slot cache; a slot whose entry is not Dynamic always takes its stored value instead
        /// of anything passed to Invoke.
        /// </summary>
        protected WoofArgumentCache[] m_staticArguments;
        /// <summary>
        /// Scratch list rebuilt by every Invoke; each subclass creates it with a capacity equal to
        /// its arity.
        /// </summary>
        protected List<System.Object> dynamicArguments;

        public abstract void Invoke(object[] args);
        public abstract bool Have(System.Object targetObj, MethodInfo method);

        protected WoofBaseInvoker() {}
        /// <summary>
        /// Only the reflection path checks target and method here; the UnityAction constructors
        /// skip these checks.
        /// </summary>
        protected WoofBaseInvoker(object target, MethodInfo method, WoofArgumentCache[] staticArguments, int[] dynamicMap) {
            if (target == null) {
                throw new ArgumentNullException("WoofInvoker is missing a target");
            }
            if (method == null) {
                throw new ArgumentNullException("WoofInvoker is missing a function");
            }

            m_staticArguments = staticArguments;
            dynamicArgumentRemap = dynamicMap;
        }

        private readonly static string error_TypeMismatch = "Passed argument 'args[0]' is of the wrong type. Type:{0} Expected:{1}";
        /// <summary>
        /// Fills dynamicArguments so that slot i holds either the remapped caller argument or the
        /// cached static value, which wins when present.
        /// </summary>
        protected void BuildArguments(System.Object[] args) {
            // The list length is the largest of the three array lengths, so it can be longer than
            // the delegate's arity; the extra entries are ignored by Invoke.
            int size = 0;

            if (args != null && args.Length > size)
                size = args.Length;
            
            if (dynamicArgumentRemap != null && dynamicArgumentRemap.Length > size)
                size = dynamicArgumentRemap.Length;
            
            if (m_staticArguments != null && m_staticArguments.Length > size)
                size = m_staticArguments.Length;

            // Clearing and re-adding reuses the list's capacity, so repeated calls of the same
            // arity avoid growing it.
            dynamicArguments.Clear(); // Might not be the most efficent
            for (int i = 0; i < size; i++) {
                // Every slot starts as null, so a slot left unfilled by both args and the cache is
                // passed on as null.
                dynamicArguments.Add(null);
                
                if (args != null) {
                    int argIndex = i;

                    // Example: args = [a, b], remap = [1, -1] and cache = [Dynamic, static "x"].
                    // Slot 0 takes args[1] = b and keeps it because its cache entry is Dynamic.
                    // Slot 1 falls back to args[0] = a, which is then replaced by "x".
                    if (dynamicArgumentRemap != null && i < dynamicArgumentRemap.Length)
                        argIndex = (dynamicArgumentRemap[i] < 0 || dynamicArgumentRemap[i] >= args.Length) ? 0 : dynamicArgumentRemap[i];

                    // Without a remap, argIndex is i, and this check leaves a null for slots past
                    // the end of args.
                    if (argIndex < args.Length)
                        dynamicArguments[i] = args[argIndex];
                }

                if (m_staticArguments == null)
                    continue;
                if (i >= m_staticArguments.Length)
                    continue;
                if (m_staticArguments[i].Dynamic)
                    continue;

                dynamicArguments[i] = m_staticArguments[i].GetRawArgument();
            }
        }

        /// <summary>
        /// A null argument passes this check, as does any instance of T or a type derived from it.
        /// </summary>
        protected static void ThrowOnInvalidArg<T>(System.Object arg) {
            if (arg != null && !(arg is T))
                throw new ArgumentException(string.Format(error_TypeMismatch, arg.GetType(), typeof(T)));
        }

        /// <summary>
        /// Returns false only when the delegate's target is a UnityEngine.Object that Unity's
        /// overloaded equality reports as destroyed.
        /// </summary>
        protected static bool AllowInvoke(Delegate method) {
            //Allow static methods
            System.Object target = method.Target;
            // A static method has no target, so nothing can have been destroyed.
            if (target == null)
                return true;


            // If we have a UnityEngine.Object then we need to perform a null check
            UnityEngine.Object unityObj;
            // The "as" cast yields null for plain C# objects, which are always allowed; for Unity
            // objects, the overloaded != operator also reports false once the object is destroyed.
            return object.ReferenceEquals(unityObj = (target as UnityEngine.Object), null) || (unityObj != null);
        }
    }

    public class WoofInvoker : WoofBaseInvoker {
        private UnityAction m_Action;

        public WoofInvoker(System.Object target, MethodInfo method, WoofArgumentCache[] ArgumentCache, int[] dynamicMap) 
            : base(target, method, ArgumentCache, dynamicMap) {
            // The parameterless delegate takes no arguments, so the list stays empty and
            // BuildArguments is never called.
            dynamicArguments = new List<System.Object>(0);
            // CreateDelegate binds the method to the target, and this fails if the method's
            // signature does not match UnityAction.
            AttachAction((UnityAction)method.CreateDelegate(typeof(UnityAction), target));
        }
        /// <summary>
        /// Initalize a new invoker from a UnityAction 
        /// </summary>
        /// <param name="action"></param>
        public WoofInvoker(UnityAction action) {
            dynamicArguments = new List<System.Object>(0);
            AttachAction(action);
            // No cache or remap is set, so any args would be ignored by this invoker's Invoke.
            m_staticArguments = null;
            dynamicArgumentRemap = null;
        }

        public override void Invoke(System.Object[] args) {
            // The args array is not read here, because the delegate takes no parameters.
            if (AllowInvoke(m_Action))
                m_Action.Invoke();
        }
        public override bool Have(System.Object target, MethodInfo method) {
            // Matching uses the delegate's bound target and its MethodInfo, which is how a
            // listener is found for removal by target and method.
            return m_Action.Target == target && m_Action.Method.Equals(method);
        }

        private void AttachAction(UnityAction value) {
            // Compare-and-swap loop: the delegate is combined onto the value just read, and the
            // loop retries if m_Action was replaced in between, so a concurrent attach is not
            // lost.
            UnityAction current = m_Action;
            UnityAction previous;
            do {
                previous = current;
                current = System.Threading.Interlocked.CompareExchange(ref m_Action, previous + value, previous);
            } while (current != previous);
        }
        private void DetachAction(UnityAction value) {
            UnityAction current = m_Action;
            UnityAction previous;
            do {
                previous = current;
                current = System.Threading.Interlocked.CompareExchange(ref m_Action, previous - value, previous);
            } while (current != previous);
        }
    }

    public class WoofInvoker<T>: WoofBaseInvoker {
        private UnityAction<T> m_Action;

        public WoofInvoker(System.Object target, MethodInfo method, WoofArgumentCache[] ArgumentCache, int[] dynamicMap) 
            : base(target, method, ArgumentCache, dynamicMap) {
            dynamicArguments = new List<System.Object>(1);
            // The type argument T comes from the reflected parameter or cached argument type, so
            // the cast only succeeds when the method takes exactly that one parameter.
            AttachAction((UnityAction<T>)method.CreateDelegate(typeof(UnityAction<T>), target));
        }
        /// <summary>
        /// Initalize a new invoker from a UnityAction 
        /// </summary>
        /// <param name="action"></param>
        public WoofInvoker(UnityAction<T> action) {
            dynamicArguments = new List<System.Object>(1);
            AttachAction(action);
            m_staticArguments = null;
            // With no remap or cache, BuildArguments copies the args by position, so args[0]
            // becomes the single parameter.
            dynamicArgumentRemap = null;
        }

        public override void Invoke(System.Object[] args) {
            BuildArguments(args);

            if (AllowInvoke(m_Action))
                m_Action((T)dynamicArguments[0]);
        }
        public override bool Have(System.Object target, MethodInfo method) {
            return m_Action.Target == target && m_Action.Method.Equals(method);
        }

        private void AttachAction(UnityAction<T> value) {
            UnityAction<T> current = m_Action;
            UnityAction<T> previous;
            do {
                previous = current;
                current = System.Threading.Interlocked.CompareExchange(ref m_Action, previous + value, previous);
            } while (current != previous);
        }
        private void DetachAction(UnityAction<T> value) {
            UnityAction<T> current = m_Action;
            UnityAction<T> previous;
            do {
                previous = current;
                current = System.Threading.Interlocked.CompareExchange(ref m_Action, previous - value, previous);
            } while (current != previous);
        }
    }

    public class WoofInvoker<T, U>:WoofBaseInvoker {
        private UnityAction<T, U> m_Action;

        public WoofInvoker(System.Object target, MethodInfo method, WoofArgumentCache[] ArgumentCache, int[] dynamicMap) 
            : base(target, method, ArgumentCache, dynamicMap) {
            dynamicArguments = new List<System.Object>(2);
            AttachAction((UnityAction<T, U>)method.CreateDelegate(typeof(UnityAction<T, U>), target));
        }
        /// <summary>
        /// Initalize a new invoker from a UnityAction 
        /// </summary>
        /// <param name="action"></param>
        public WoofInvoker(UnityAction<T, U> action) {
            dynamicArguments = new List<System.Object>(2);
            AttachAction(action);
            m_staticArguments = null;
            dynamicArgumentRemap = null;
        }

        public override void Invoke(System.Object[] args) {
            BuildArguments(args);

            if (AllowInvoke(m_Action))
                m_Action((T)dynamicArguments[0], (U)dynamicArguments[1]);
        }
        public override bool Have(System.Object target, MethodInfo method) {
            return m_Action.Target == target && m_Action.Method.Equals(method);
        }

        private void AttachAction(UnityAction<T, U> value) {
            UnityAction<T, U> current = m_Action;
            UnityAction<T, U> previous;
            do {
                previous = current;
                current = System.Threading.Interlocked.CompareExchange(ref m_Action, previous + value, previous);
            } while (current != previous);
        }
        private void DetachAction(UnityAction<T, U> value) {
            UnityAction<T, U> current = m_Action;
            UnityAction<T, U> previous;
            do {
                previous = current;
                current = System.Threading.Interlocked.CompareExchange(ref m_Action, previous - value, previous);
            } while (current != previous);
        }
    }

    public class WoofInvoker<T, U, V>: WoofBaseInvoker {
        private UnityAction<T, U, V> m_Action;

        public WoofInvoker(System.Object target, MethodInfo method, WoofArgumentCache[] ArgumentCache, int[] dynamicMap) 
            : base(target, method, ArgumentCache, dynamicMap) {
            dynamicArguments = new List<System.Object>(3);
            AttachAction((UnityAction<T, U, V>)method.CreateDelegate(typeof(UnityAction<T, U, V>), target));
        }
        /// <summary>
        /// Initalize a new invoker from a UnityAction 
        /// </summary>
        /// <param name="action"></param>
        public WoofInvoker(UnityAction<T, U, V> action) {
            dynamicArguments = new List<System.Object>(3);
            AttachAction(action);
            m_staticArguments = null;
            dynamicArgumentRemap = null;
        }

        public override void Invoke(System.Object[] args) {
            BuildArguments(args);

            if (AllowInvoke(m_Action))
                m_Action((T)dynamicArguments[0], (U)dynamicArguments[1], (V)dynamicArguments[2]);
        }
        public override bool Have(System.Object target, MethodInfo method) {
            return m_Action.Target == target && m_Action.Method.Equals(method);
        }

        private void AttachAction(UnityAction<T, U, V> value) {
            UnityAction<T, U, V> current = m_Action;
            UnityAction<T, U, V> previous;
            do {
                previous = current;
                current = System.Threading.Interlocked.CompareExchange(ref m_Action, previous + value, previous);
            } while (current != previous);
        }
        private void DetachAction(UnityAction<T, U, V> value) {
            UnityAction<T, U, V> current = m_Action;
            UnityAction<T, U, V> previous;
            do {
                previous = current;
                current = System.Threading.Interlocked.CompareExchange(ref m_Action, previous - value, previous);
            } while (current != previous);
        }
    }

    public partial class WoofInvoker<T, U, V, W>: WoofBaseInvoker {
        private UnityAction<T, U, V, W> m_Action;

        public WoofInvoker(System.Object target, MethodInfo method, WoofArgumentCache[] ArgumentCache, int[] dynamicMap) 
            : base(target, method, ArgumentCache, dynamicMap) {
            dynamicArguments = new List<System.Object>(4);
            AttachAction((UnityAction<T, U, V, W>)method.CreateDelegate(typeof(UnityAction<T, U, V, W>), target));
        }
        /// <summary>
        /// Initalize a new invoker from a UnityAction 
        /// </summary>
        /// <param name="action"></param>
        public WoofInvoker(UnityAction<T, U, V, W> action) {
            dynamicArguments = new List<System.Object>(4);
            AttachAction(action);
            m_staticArguments = null;
            dynamicArgumentRemap = null;
        }

        public override void Invoke(System.Object[] args) {
            BuildArguments(args);

            if (AllowInvoke(m_Action))
                m_Action((T)dynamicArguments[0], (U)dynamicArguments[1], 
                    (V)dynamicArguments[2], (W)dynamicArguments[3]);
        }
        public override bool Have(System.Object target, MethodInfo method) {
            return m_Action.Target == target && m_Action.Method.Equals(method);
        }
    }
}
