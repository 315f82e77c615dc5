/*
 * Builds StrangeIoC injection, mediation and command bindings from definitions edited in the
 * inspector, and drives them through the context plugin lifecycle. BindComponents applies the
 * injections, then the mediations, then the commands. It then checks each binder's conflict list
 * and rejects the returned promise if any conflicts remain; otherwise it registers the plugin in a
 * static list and raises OnBindComponents. Launch starts loading the configured dependency
 * features and dispatches the signal of each launch-flagged command definition whose binding
 * succeeded. UnbindComponents removes bindings in reverse order, clears features and unregisters
 * the plugin. Type names are resolved with Type.GetType and cached in static dictionaries, and
 * failed lookups are cached as null.
 */
using Zalvelix.Extensions.Services.api;
using Zalvelix.Extensions.Services.Unity;
using Zalvelix.Seed.Context;
using Zalvelix.Seed.Loading;
using Zalvelix.Seed.Loading.Stages;
using Zalvelix.Seed.Services.Unity;
using RSG;
using strange.extensions.command.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;
using strange.framework.impl;
using Binder = strange.framework.impl.Binder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using ValraRia.Collections;
using ValraRia.Components;
using ValraRia.Events;
using ValraRia.Utilities;

namespace Zalvelix.Extensions.Context
{
    /// <summary>
    /// Each definition list is walked in index order, so bindings are applied in the order the
    /// entries appear in the inspector.
    /// </summary>
    public class InspectorContextPlugin : ContextPlugin
    {
        /// <summary>
        /// Inspector list of injection definitions; of the four lists it is the only one that
        /// accepts drag and drop.
        /// </summary>
        [Serializable] public class InjectionBindingDefinitionList : WoofList<InjectionBindingDefinition> 
        {
            /// <summary>
            /// Accepts a drop when at least one dropped reference is a live Unity object; a null
            /// array, or one holding only null or destroyed objects, is refused.
            /// </summary>
            public override bool CanAcceptDragAndDrop(UnityEngine.Object[] references)
            {
                if (references == null) return false;
                for (int i = 0; i < references.Length; i++)
                {
                    UnityEngine.Object reference = references[i];
                    if (reference) return true;
                }
                return false;
            }

            /// <summary>
            /// Turns each live dropped object into a cross-context Value binding keyed by the
            /// object's own runtime type, so dropping a component binds that component instance
            /// under its concrete type.
            /// </summary>
            public override void AddByDragAndDrop(UnityEngine.Object[] references)
            {
                if (references == null) return;
                // The backing list is created on demand in case serialization left it null.
                if (m_list == null) m_list = new List<InjectionBindingDefinition>();
                for (int i = 0; i < references.Length; i++)
                {
                    UnityEngine.Object reference = references[i];
                    if (!reference) continue;
                    var binding = new InjectionBindingDefinition
                    {
                        bindToName = false,
                        crossContext = true,
                        injectionType = InjectionBindingDefinition.InjectionType.Value,
                        name = string.Empty,
                        type = reference.GetType().GetSerializableAssemblyName(),
                        value = reference,
                    };
                    m_list.Add(binding);
                }
            }
        }

        /// <summary>
        /// Mediation definitions cannot be created by drag and drop; every drop is refused and
        /// ignored.
        /// </summary>
        [Serializable] public class MediationBindingDefinitionList : WoofList<MediationBindingDefinition> 
        {
            public override bool CanAcceptDragAndDrop(UnityEngine.Object[] references)
            {
                return false;
            }

            public override void AddByDragAndDrop(UnityEngine.Object[] references) { }
        }

        /// <summary>
        /// Command definitions, like mediations, refuse and ignore every drop.
        /// </summary>
        [Serializable] public class CommandBindingDefinitionList : WoofList<CommandBindingDefinition> 
        {
            public override bool CanAcceptDragAndDrop(UnityEngine.Object[] references)
            {
                return false;
            }

            public override void AddByDragAndDrop(UnityEngine.Object[] references) { }
        }

        /// <summary>
        /// Feature providers also refuse and ignore every drop.
        /// </summary>
        [Serializable] public class FeatureProviderList : WoofList<FeatureProvider>
        {
            public override bool CanAcceptDragAndDrop(UnityEngine.Object[] references)
            {
                return false;
            }

            public override void AddByDragAndDrop(UnityEngine.Object[] references) { }
        }

        /// <summary>
        /// Inspector-wired events. OnBindComponents is raised only when BindComponents passes its
        /// conflict check; the others are raised in AfterBind, Prelaunch and Launch.
        /// </summary>
        public ActionEvent OnBindComponents;
        public ActionEvent OnAfterBinded;
        public ActionEvent OnPreLaunch;
        public ActionEvent OnLaunch;

        /// <summary>
        /// The title is passed to every definition's Bind and UnBind, where it only appears in
        /// error logs to identify which plugin a failed binding came from.
        /// </summary>
        [Tooltip("here you can give a meaningful title to describe the type of bindings this context plugin is responsible for.")]
        [Header("Context Settings")]
        [SerializeField] private string ContextTitle = string.Empty;
        /// <summary>
        /// These lists are applied in the order injections, mediations, commands on bind, and in
        /// the reverse order on unbind.
        /// </summary>
        [SerializeField] private InjectionBindingDefinitionList injections = new InjectionBindingDefinitionList();
        [SerializeField] private MediationBindingDefinitionList mediations = new MediationBindingDefinitionList();
        [SerializeField] private CommandBindingDefinitionList commands = new CommandBindingDefinitionList();
        /// <summary>
        /// Features are loaded in Launch and cleared in UnbindComponents, not during binding.
        /// </summary>
        [SerializeField] private FeatureProviderList featuresToLoad = new FeatureProviderList();


        /// <summary>
        /// Static registry shared by all instances, holding the plugins whose BindComponents passed
        /// the conflict check.
        /// </summary>
        private static List<InspectorContextPlugin> InspectorContexts = new List<InspectorContextPlugin>();

        public static List<InspectorContextPlugin> GetBindedInspectorContexts()
        {
            // Returns a copy, so callers can enumerate it while plugins register or unregister.
            return InspectorContexts.ToList();
        }

        public static void DebugListBindedInspectorContexts()
        {
        }

        /// <summary>
        /// Individual definitions log their own failures and return, so a bad entry does not reject
        /// the promise. Only a binder that is not a strange Binder, or one whose conflict list is
        /// non-empty, makes this method reject.
        /// </summary>
        public override IPromise BindComponents(StandardContext ctx)
        {
            // result starts true and is ANDed with each binder's check, so a single failing binder
            // is enough to reject.
            var result = true;
            
            for (int i = 0; i < injections.Count; i++)
            {
                injections[i].Bind(this, ctx, ContextTitle);
            }

            for (int i = 0; i < mediations.Count; i++)
            {
                mediations[i].Bind(this, ctx, ContextTitle);
            }

            for (int i = 0; i < commands.Count; i++)
            {
                commands[i].Bind(this, ctx, ContextTitle);
            }

            // The as casts yield null when a binder is not a strange Binder, and a null binder
            // counts as a failure below.
            var injectDebugger = ctx.InjectionBinder as Binder;
            var mediationDebugger = ctx.MediationBinder as Binder;
            var commandDebugger = ctx.CommandBinder as Binder;
            // Conflicts are checked after all three lists are bound, so conflicts from any list,
            // or ones already present in the binder, fail this plugin.
            result &= injectDebugger != null && injectDebugger.Conflicts.Count <= 0;
            result &= mediationDebugger != null && mediationDebugger.Conflicts.Count <= 0;
            result &= commandDebugger != null && commandDebugger.Conflicts.Count <= 0;
            if (!result)
            {
                Debug.LogErrorFormat(gameObject, "InspectorContextPlugin still has Binding Conflicts" +
                    "\n\t ContextTitle: {0}" +
                    "\n\tInjection Conflits {1}" +
                    "\n\tMediation Conflits {2}" +
                    "\n\tCommand Conflits {3}", 
                    ContextTitle, injectDebugger.Conflicts.Count, mediationDebugger.Conflicts.Count, commandDebugger.Conflicts.Count);
                // Returning here skips registration, OnBindComponents and the base call, so a
                // plugin with conflicts is never added to InspectorContexts.
                return PromiseHelper.Rejected;
            }
            // The Contains check avoids registering the same plugin twice if BindComponents runs
            // again.
            if (!InspectorContexts.Contains(this)) InspectorContexts.Add(this);
            OnBindComponents.Invoke();
            return base.BindComponents(ctx);
        }

        public override IPromise AfterBind(StandardContext ctx)
        {
            // The event is raised before the base implementation's promise is returned.
            OnAfterBinded.Invoke();
            return base.AfterBind(ctx);
        }

        public override IPromise Prelaunch(StandardContext ctx)
        {
            OnPreLaunch.Invoke();
            return base.Prelaunch(ctx);
        }

        /// <summary>
        /// LoadFeature only starts each feature's load and returns, so the launch signals below may
        /// be dispatched before those loads resolve.
        /// </summary>
        public override void Launch(StandardContext ctx)
        {
            // A null service skips feature loading, but launch signals are still dispatched.
            var dependencyService = ctx.InjectionBinder.GetInstance<IDependencyService>();

            if (dependencyService != null && featuresToLoad.Count > 0)
            {
                for (int i = 0; i < featuresToLoad.Count; i++)
                {
                    var inspectorFeature = featuresToLoad[i];
                    // Null entries in the feature list are tolerated and skipped.
                    if (inspectorFeature == null) continue;
                    inspectorFeature.LoadFeature(ctx, dependencyService);
                }
            }

            // Dispatches the signal of each command definition that is enabled, flagged launch,
            // and whose Bind got as far as creating a command binding.
            for (int i = 0; i < commands.Count; i++)
            {
                var commandDefinition = commands[i];
                if (!commandDefinition.enabled) continue;
                // Binding stays null when Bind returned early, for example for an unresolved
                // signal or command name, so a failed definition is never launched.
                if (commandDefinition.Binding == null) continue;
                if (!commandDefinition.launch) continue;
                // The signal instance is fetched from the injector, where the command definition's
                // Bind made sure the signal type is bound.
                var signal = ctx.InjectionBinder.GetInstance(commandDefinition.SignalType) as IBaseSignal;
                if (signal == null) continue;
                // IBaseSignal only offers the untyped Dispatch, which is given null for its
                // arguments.
                signal.Dispatch(null);
            }
            OnLaunch.Invoke();
        }

        /// <summary>
        /// Removes command bindings first, then mediations, then injections, which is the reverse
        /// of BindComponents; feature clearing and unregistering come afterwards.
        /// </summary>
        public override void UnbindComponents(StandardContext ctx)
        {
            for (int i = 0; i < commands.Count; i++)
            {
                commands[i].UnBind(this, ctx, ContextTitle);
            }

            for (int i = 0; i < mediations.Count; i++)
            {
                mediations[i].UnBind(this, ctx, ContextTitle);
            }

            for (int i = 0; i < injections.Count; i++)
            {
                injections[i].UnBind(this, ctx, ContextTitle);
            }

            // Each provider's ClearOnDestroy flag decides whether its feature is actually cleared
            // here.
            var dependencyService = ctx.InjectionBinder.GetInstance<IDependencyService>();

            if (dependencyService != null)
            {
                for (int i = 0; i < featuresToLoad.Count; i++)
                {
                    var inspectorFeature = featuresToLoad[i];
                    if (inspectorFeature == null) continue;
                    inspectorFeature.UnloadFeature(dependencyService);
                }
            }

            // Removing the plugin here lets it register again on a later successful
            // BindComponents.
            if (InspectorContexts.Contains(this))
                InspectorContexts.Remove(this);
        }

        /// <summary>
        /// Settings used to make a binding
        /// </summary>
        [Serializable]
        public abstract class BindingDefinition
        {
            /// <summary>
            /// A disabled definition skips Bind entirely; its UnBind still runs but finds nothing
            /// stored and removes nothing.
            /// </summary>
            public bool enabled = true;

            /// <summary>
            /// Bind stores what it resolved and created on the definition instance so UnBind can
            /// undo it; contextTitle only appears in log messages.
            /// </summary>
            public abstract void Bind(ContextPlugin plugin, StandardContext ctx, string contextTitle);
            public abstract void UnBind(ContextPlugin plugin, StandardContext ctx, string contextTitle);
        }

        [Serializable]
        public class InjectionBindingDefinition : BindingDefinition
        {
            /// <summary>
            /// Value binds the assigned Unity object. Singleton lets the injector create one shared
            /// instance. Factory binds the type to itself, so each injection gets a new instance.
            /// </summary>
            public enum InjectionType
            {
                Factory,
                Singleton,
                Value,
            }

            /// <summary>
            /// A static cache keyed by the type-name string and shared by all injection
            /// definitions. A name that failed to resolve is cached as null and is not looked up
            /// again while the cache lives.
            /// </summary>
            public static Dictionary<string, Type> cachedTypes = new Dictionary<string, Type>();

            /// <summary>
            /// Resolved with Type.GetType without throwing and ignoring case, so types outside the
            /// calling assembly and mscorlib need an assembly-qualified name.
            /// </summary>
            public string type = string.Empty;
            public bool bindToName;
            public string name = string.Empty;
            public bool crossContext = true;
            public InjectionType injectionType;

            /// <summary>
            /// Only used when injectionType is Value.
            /// </summary>
            public UnityEngine.Object value;

            /// <summary>
            /// The resolved key and the created binding are kept here so UnBind can remove them.
            /// </summary>
            Type m_typeKey;
            IInjectionBinding binding;
            /// <summary>
            /// Any existing context-scope binding for the same type and name is removed first, so
            /// binding the same key again replaces it rather than adding a second one.
            /// </summary>
            public override void Bind(ContextPlugin plugin, StandardContext ctx, string contextTitle)
            {
                if (!enabled) return;
                if (!cachedTypes.TryGetValue(type, out m_typeKey))
                {
                    m_typeKey = Type.GetType(type, false, true);
                    cachedTypes[type] = m_typeKey;
                }
                if (m_typeKey == null)
                {
                    Debug.LogErrorFormat(plugin.gameObject, "Failed to bind injection. attempted to bind an invalid Type. " +
                        "\n\tContext Title: {0}" +
                        "\n\tType: {1}", contextTitle, type);
                    return;
                }

                // A null name selects the unnamed binding; name only takes part when bindToName is
                // set.
                var bindName = bindToName ? name : null;
                var match = ctx.InjectionBinder.GetBinding(m_typeKey, bindName, strange.framework.api.BindScope.CONTEXT);
                // For example, a type already bound in this context by another plugin is unbound
                // here, so the last plugin to bind a key wins.
                if (match != null) ctx.InjectionBinder.Unbind(match);
                binding = ctx.InjectionBinder.Bind(m_typeKey);
                switch (injectionType)
                {
                    case InjectionType.Singleton:
                        binding = binding.ToSingleton();
                        break;
                    case InjectionType.Value:
                        // If value is null, destroyed, or fails the Is check against the key type,
                        // no provider is attached and no error is logged.
                        if (value && value.GetType().Is(m_typeKey))
                            binding = binding.ToValue((object)value);
                        break;
                    // Any enum value other than Singleton or Value falls through to the Factory
                    // behavior.
                    default:
                    case InjectionType.Factory:
                        binding = binding.To(m_typeKey);
                        break;
                }
                // Naming and cross-context scope are applied after the provider is chosen, and
                // each call returns the binding so the chain can continue.
                if (bindToName) binding = binding.ToName(name);
                if (crossContext) binding = binding.CrossContext();
            }

            /// <summary>
            /// Unbinds by type and name rather than by the stored binding object, so whatever
            /// binding currently holds that key is removed.
            /// </summary>
            public override void UnBind(ContextPlugin plugin, StandardContext ctx, string contextTitle)
            {
                if (m_typeKey == null) return;
                if (binding != null)
                {
                    var bindName = bindToName ? name : null;
                    ctx.InjectionBinder.Unbind(m_typeKey, bindName);
                }
                // Clearing both fields turns a second UnBind call into a no-op.
                m_typeKey = null;
                binding = null;
            }
        }

        [Serializable]
        public class MediationBindingDefinition : BindingDefinition
        {
            /// <summary>
            /// Separate static caches for view names and mediator names. A name that fails to
            /// resolve, or that resolves to a type without the required interface, is cached as
            /// null.
            /// </summary>
            public static Dictionary<string, Type> cachedViewTypes = new Dictionary<string, Type>();
            public static Dictionary<string, Type> cachedMediatorTypes = new Dictionary<string, Type>();

            /// <summary>
            /// viewName must resolve to an IView type, and each entry in mediatorNames must resolve
            /// to an IMediator type.
            /// </summary>
            public string viewName;
            public string[] mediatorNames;

            Type m_viewType;
            List<Type> m_mediatorTypes = new List<Type>();
            IMediationBinding binding;
            public override void Bind(ContextPlugin plugin, StandardContext ctx, string contextTitle)
            {
                if (!enabled) return;


                if (!cachedViewTypes.TryGetValue(viewName, out m_viewType))
                {
                    m_viewType = Type.GetType(viewName, false, true);
                    // A type that is not an IView is treated the same as an unknown name and is
                    // cached as null.
                    if (!m_viewType.Implements<IView>()) m_viewType = null;
                    cachedViewTypes[viewName] = m_viewType;
                }
                if (m_viewType == null)
                {
                    Debug.LogErrorFormat(plugin.gameObject, "Failed to bind mediation. attempted to bind an invalid View type " +
                        "\n\tContext Title: {0}" +
                        "\n\tView: {1}", contextTitle, viewName);
                    return;
                }

                // Every mediator name is checked and each invalid one is logged before giving up,
                // so one pass reports all bad names, and any single bad name blocks the whole
                // mediation binding.
                var containsInvalidMediatorTypes = false;
                for (int i = 0; i < mediatorNames.Length; i++)
                {
                    var mediatorName = mediatorNames[i];
                    Type mediatorType = null;
                    if (!cachedMediatorTypes.TryGetValue(mediatorName, out mediatorType))
                    {
                        mediatorType = Type.GetType(mediatorName, false, true);
                        if (!mediatorType.Implements<IMediator>()) mediatorType = null;
                        cachedMediatorTypes[mediatorName] = mediatorType;
                    }
                    if (mediatorType == null)
                    {
                        containsInvalidMediatorTypes = true;
                        Debug.LogErrorFormat(plugin.gameObject, "Failed to bind mediation. attempted to bind an invalid Mediator type." +
                            "\n\tContext Title: {0}" +
                            "\n\t View: {1}" +
                            "\n\t Mediator: {2}", contextTitle, viewName, mediatorName);
                        continue;
                    }
                    // Types accumulate in this instance list, which only UnBind clears.
                    m_mediatorTypes.Add(mediatorType);
                }
                if (containsInvalidMediatorTypes) return;

                var match = ctx.MediationBinder.GetBinding(m_viewType, null, strange.framework.api.BindScope.COMMONS) as IMediationBinding;
                // An existing context-scope binding for the view is reused and extended with the
                // new mediators; otherwise a new binding is created.
                var match2 = ctx.MediationBinder.GetBinding(m_viewType, null, strange.framework.api.BindScope.CONTEXT) as IMediationBinding;
                binding = match2 != null ? match2 : ctx.MediationBinder.Bind(m_viewType) as IMediationBinding;
                for (int i = 0; i < m_mediatorTypes.Count; i++)
                {
                    // Each To call adds one mediator to the view's binding, so one view can
                    // receive several mediators.
                    binding.To(m_mediatorTypes[i]);
                }
                if (binding == null)
                {
                    Debug.LogErrorFormat(plugin.gameObject, "Failed to bind mediation. Mediation binding was unable to resolve " +
                        "\n\tContext Title: {0}" +
                        "\n\tView: {1}", contextTitle, viewName);
                    return;
                }
            }

            /// <summary>
            /// Unbinds the stored binding object, which may have existed before Bind, so all of its
            /// mediators are removed, not only the ones this definition added.
            /// </summary>
            public override void UnBind(ContextPlugin plugin, StandardContext ctx, string contextTitle)
            {
                if (binding != null)
                {
                    ctx.MediationBinder.Unbind(binding);
                }
                m_viewType = null;
                m_mediatorTypes.Clear();
                binding = null;
            }
        }

        [Serializable]
        public class CommandBindingDefinition : BindingDefinition
        {
            /// <summary>
            /// Only InParallel calls a binder method; InSequence leaves the command order as the
            /// binder created it.
            /// </summary>
            public enum CallOrderType
            {
                InSequence,
                InParallel
            }

            /// <summary>
            /// Static name-to-type caches for signals and commands, with the same rule that failed
            /// lookups are cached as null.
            /// </summary>
            public static Dictionary<string, Type> cachedSignalTypes = new Dictionary<string, Type>();
            public static Dictionary<string, Type> cachedCommandTypes = new Dictionary<string, Type>();

            public string signalName;
            /// <summary>
            /// poolCommands makes the binding pooled so command instances are reused; launch makes
            /// Launch dispatch this signal.
            /// </summary>
            public bool poolCommands;
            public bool launch;

            public CallOrderType callOrder;
            public string[] commandNames;

            /// <summary>
            /// Only takes effect when this definition creates the signal's injection binding
            /// itself.
            /// </summary>
            public bool crossContext = true;

            /// <summary>
            /// SignalType and Binding are public so Launch can find and dispatch the signal for
            /// definitions that bound successfully.
            /// </summary>
            public Type SignalType { get; protected set; }
            List<Type> m_commandTypes = new List<Type>();
            public List<Type> CommandTypes
            {
                get { return m_commandTypes; }
                protected set { m_commandTypes = value; }
            }

            public ICommandBinding Binding { get; protected set; }

            /// <summary>
            /// Resolves the signal type and all command types, makes sure the signal is injectable,
            /// then maps the signal to its commands in the command binder.
            /// </summary>
            public override void Bind(ContextPlugin plugin, StandardContext ctx, string contextTitle)
            {
                if (!enabled) return;
                Type signalType;
                if (!cachedSignalTypes.TryGetValue(signalName, out signalType))
                {
                    signalType = Type.GetType(signalName, false, true);
                    if (!signalType.Implements<IBaseSignal>()) signalType = null;
                    cachedSignalTypes[signalName] = signalType;
                }
                // SignalType is assigned before it is validated, so it is null after a failed
                // lookup.
                SignalType = signalType;
                if (SignalType == null)
                {
                    UnityEngine.Debug.LogErrorFormat(plugin.gameObject, "Failed to bind command. attempted to bind an invalid signal type " +
                        "\n\tContext Title: {0}" +
                        "\n\tSignal: {1}", contextTitle, signalName);
                    return;
                }
 
                // As with mediations, all command names are checked and logged, and a single
                // invalid name stops the binding.
                var containsInvalidCommandTypes = false;
                for (int i = 0; i < commandNames.Length; i++)
                {
                    var commandName = commandNames[i];
                    Type commandType = null;
                    if (!cachedCommandTypes.TryGetValue(commandName, out commandType))
                    {
                        commandType = Type.GetType(commandName, false, true);
                        if (!commandType.Implements<ICommand>()) commandType = null;
                        cachedCommandTypes[commandName] = commandType;
                    }
                    if (commandType == null)
                    {
                        containsInvalidCommandTypes = true;
                        Debug.LogErrorFormat(plugin.gameObject, "Failed to bind Command. attempted to bind an invalid Command type." +
                        "\n\tContext Title: {0}" +
                        "\n\t Signal: {1}" +
                        "\n\t Command: {2}", contextTitle, signalName, commandName);
                        continue;
                    }
                    CommandTypes.Add(commandType);
                }
                if (containsInvalidCommandTypes) return;

                // A signal already bound in this context is left untouched; otherwise it is bound
                // as a singleton, so every injection and Launch receive the same instance.
                var match = ctx.InjectionBinder.GetBinding(SignalType, null, strange.framework.api.BindScope.CONTEXT);
                if (match == null)
                {
                    match = ctx.InjectionBinder.Bind(SignalType);
                    match = match.ToSingleton();
                    if (crossContext) match = match.CrossContext();
                }

                // Each To call appends a command, so with two names one dispatch of the signal
                // triggers both commands.
                Binding = ctx.CommandBinder.Bind(SignalType);
                for (int i = 0; i < CommandTypes.Count; i++)
                {
                    Binding = Binding.To(CommandTypes[i]);
                }
                if (callOrder == CallOrderType.InParallel)
                {
                    Binding = Binding.InParallel();
                }
                // Pooling is applied after the call order is set, on the same binding chain.
                if (poolCommands)
                {
                    Binding = Binding.Pooled();
                }
            }

            /// <summary>
            /// Only the command binding is removed; the signal's injection binding created in Bind
            /// stays in place.
            /// </summary>
            public override void UnBind(ContextPlugin plugin, StandardContext ctx, string contextTitle)
            {
                if (Binding != null)
                {
                    ctx.CommandBinder.Unbind(Binding);
                }

                // Clearing Binding keeps Launch from dispatching this definition after unbind.
                SignalType = null;
                CommandTypes.Clear();
                Binding = null;

            }
        }

        /// <summary>
        /// Pairs a dependency feature with flags that control loading on launch and clearing on
        /// unbind, plus signals to dispatch once loading resolves.
        /// </summary>
        [Serializable]
        public class FeatureProvider
        {
            public DependencyFeatureData feature;
            public bool LoadOnLaunch = true;
            public bool ClearOnDestroy = true;
            public string[] signalsToDispatchWhenReady;

            /// <summary>
            /// Returns right away. The listed signals are dispatched from the promise continuation
            /// once service.LoadFeature resolves, and the chain's rejection is passed to
            /// PromiseHelper.CatchAndDone.
            /// </summary>
            public void LoadFeature(StandardContext ctx, IDependencyService service)
            {
                if (!LoadOnLaunch) return;
                if (ctx == null) return;
                if (service == null) return;
                PromiseHelper.CatchAndDone(service.LoadFeature(feature).Then(() =>
                {
                    for (int i = 0; i < signalsToDispatchWhenReady.Length; i++)
                    {
                        // Signal names are resolved again on every load without a cache; a name
                        // that fails to resolve or is not a Signal is skipped silently.
                        var type = Type.GetType(signalsToDispatchWhenReady[i], false, true);
                        if (!type.Is<Signal>()) type = null;
                        if (type == null) continue;
                        // The instance comes from the injector, so the signal must be bound in
                        // this context, for example by a command definition's Bind.
                        var signal = ctx.InjectionBinder.GetInstance(type) as Signal;
                        if (signal == null) continue;
                        // Dispatched with no arguments, so only parameterless Signal types fit
                        // here.
                        signal.Dispatch();
                    }


                }));
            }

            /// <summary>
            /// Clearing does not depend on LoadOnLaunch, so a feature that was never loaded here is
            /// still cleared when ClearOnDestroy is set.
            /// </summary>
            public void UnloadFeature(IDependencyService service)
            {
                if (!ClearOnDestroy) return;
                if (service == null) return;
                service.ClearFeature(feature);
            }
        }

    }


}
