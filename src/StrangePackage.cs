using strange.extensions.command.api;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using UnityEngine;
using System;

/// <summary>
/// This is the starting point into your app. Specify bindings as you create them.
/// IMPORTANT: This needs to be connected to the context through unity, 
/// it can only be connected through this interface since it exists after all mappings are made.
/// </summary>
[Obsolete("StrangePackage is obsolete, Use Zalvelix.Seed.Context.ContextPlugin instead")]
public abstract class StrangePackage : MonoBehaviour, iStrangePackage {

    [Obsolete("Use ContextPlugin.BindComponents(StandardContext ctx) instead")]
    public virtual void MapBindings(ICommandBinder commandBinder, ICrossContextInjectionBinder injectionBinder, IMediationBinder mediationBinder) { }

    [Obsolete("Use ContextPlugin.AfterBind(StandardContext ctx) instead")]
    public virtual void PostBindings(ICommandBinder commandBinder, ICrossContextInjectionBinder injectionBinder, IMediationBinder mediationBinder) { }

    [Obsolete("Use ContextPlugin.Launch(StandardContext ctx) instead")]
    public virtual void Launch(ICrossContextInjectionBinder injectionBinder) { }

}
