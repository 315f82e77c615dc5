/*
 * A scene whose configuration step hands a SceneLoaderSettings' context and readiness promise to
 * its ReferenceContext. Loading defers to the base scene, and unloading resolves at once.
 */
using Zalvelix.Seed;
using Zalvelix.Seed.Context;
using Zalvelix.Seed.Context.SceneService;
using RSG;
using strange.extensions.context.api;
using UnityEngine;

public class SceneLoader : Scene, IUnloadable, IConfigurable
{
    public ReferenceContext context;

    public IPromise Configure(object configuration)
    {
        // Any configuration that is not a SceneLoaderSettings makes this cast throw.
        var newSettings = (SceneLoaderSettings)configuration;

        context.SetReference(newSettings.context, newSettings.onContextReady);
        return Promise.Resolved();
    }

    public override IPromise Load()
    {
        return base.Load();
    }

    public IPromise Unload()
    {
        return PromiseHelper.Resolved;
    }

    public void Unloaded()
    {
    }
}

public class SceneLoaderSettings
{
    public IPromise onContextReady;
    public IContext context;
}
