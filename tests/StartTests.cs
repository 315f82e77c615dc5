/*
 * Drives the game from its start through the Seed context system and checks the order of its
 * start-up steps. Each test first resets the world with TestWorld.Fresh, then builds or loads a
 * scene through PlayerLoop and moves time forward with PlayerLoop.Run before it asserts. The tests
 * share static fields, Recorder.Log and PanelMediator.Registered, which carry what plugins and
 * mediators did back to the assertions. Each test clears the field it reads before building its
 * scene, so values left by an earlier test cannot leak into its result.
 */
using System.IO;
using System.Linq;
using RSG;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zalvelix.Seed.Context;

/// <summary>The start: Intro, then the Lobby's context with its plugins phase by phase.</summary>
public class StartTests
{
    [Fact]
    public void TheStartRunsIntroThenTheLobbyContextToReadyWithItsPluginsInOrder()
    {
        TestWorld.Fresh();
        Host.Program.Start();
        // After two seconds of player-loop time the first loaded scene must still be Intro; the
        // Lobby is checked only after the further host wait below.
        PlayerLoop.Run(2);
        Assert.Equal("Intro", SceneManager.GetSceneAt(0).name);

        // TextWriter.Null throws the host's reply to the wait away; only the state it leaves
        // behind is checked.
        Host.Program.Execute("wait 3", TextWriter.Null);
        var output = new StringWriter();
        Host.Program.Look(output);
        // The host's description of the world must begin with the Lobby scene's line.
        Assert.StartsWith("scene Lobby", output.ToString());
        var view = Object.FindObjectOfType<SeedContextView>();
        Assert.Equal(PromiseState.Resolved, view.OnContextReady.CurState);
        // Launched must hold the view's ContextPlugin components in the order GetComponents
        // returns them, so plugins are launched in component order.
        Assert.Equal(view.GetComponents<ContextPlugin>(), view.Launched);
    }

    /// <summary>
    /// Appends each phase it reaches to the shared Log, so the test can read the order of calls
    /// across every Recorder; name is the GameObject's name, so two Recorders on Root both log
    /// "bind Root;".
    /// </summary>
    public class Recorder : ContextPlugin
    {
        /// <summary>
        /// Static so all instances write to one log; a test must reset it before building, as the
        /// rejection test does.
        /// </summary>
        public static string Log = "";
        public bool Reject;
        public override IPromise BindComponents(StandardContext ctx)
        {
            Log += "bind " + name + ";";
            // Returning a rejected promise is how this plugin fails its bind phase; otherwise it
            // returns the base implementation's promise.
            return Reject ? Promise.Rejected(new System.Exception("no")) : base.BindComponents(ctx);
        }
        public override IPromise AfterBind(StandardContext ctx) { Log += "after;"; return base.AfterBind(ctx); }
        public override void Launch(StandardContext ctx) { Log += "launch;"; }
    }

    [Fact]
    public void APluginWhoseBindComponentsRejectsStopsTheLaterPhases()
    {
        TestWorld.Fresh();
        Recorder.Log = "";
        PlayerLoop.Build(() =>
        {
            var root = new GameObject("Root");
            root.AddComponent<SeedContextView>();
            root.AddComponent<Recorder>().Reject = true;
            root.AddComponent<Recorder>();
        });
        PlayerLoop.Run(0.1f);
        // Both plugins ran BindComponents, giving two "bind Root;" entries, but no "after;" or
        // "launch;" follows, so one rejection halts the later phases for every plugin and the
        // ready promise stays pending.
        Assert.Equal("bind Root;bind Root;", Recorder.Log);
        Assert.Equal(PromiseState.Pending, Object.FindObjectOfType<SeedContextView>().OnContextReady.CurState);
    }

    public class PanelView : View
    {
        public int loaded;
        public override void Loaded() { loaded++; }
    }

    public class PanelMediator : Mediator
    {
        [Inject] public PanelView View { get; set; }
        /// <summary>
        /// Static so the test can see which view instance the mediator was given after
        /// registration; tests set it to null first.
        /// </summary>
        public static PanelView Registered;
        public override void OnRegister() { Registered = View; }
    }

    public class PanelPlugin : ContextPlugin
    {
        public override IPromise BindComponents(StandardContext ctx)
        {
            // Maps PanelView to PanelMediator in this context's mediation binder during the bind
            // phase.
            ctx.MediationBinder.Bind<PanelView>().To<PanelMediator>();
            return base.BindComponents(ctx);
        }
    }

    [Fact]
    public void AViewInTheLoadedSceneGetsItsMediatorAndLoaded()
    {
        TestWorld.Fresh();
        PanelMediator.Registered = null;
        PlayerLoop.RegisterScene("Panel", () =>
        {
            var root = new GameObject("Root");
            root.AddComponent<SeedContextView>();
            root.AddComponent<PanelPlugin>();
            new GameObject("Panel").AddComponent<PanelView>();
        });
        SceneManager.LoadScene("Panel");
        PlayerLoop.Run(0.1f);
        var view = Object.FindObjectOfType<PanelView>();
        // The mediator must have received the very PanelView found in the scene, and Loaded must
        // have run exactly once on it.
        Assert.Same(view, PanelMediator.Registered);
        Assert.Equal(1, view.loaded);
    }

    [Fact]
    public void ASceneLoaderSceneLoadedThroughTheSceneServiceJoinsTheRootContext()
    {
        TestWorld.Fresh();
        PanelMediator.Registered = null;
        PlayerLoop.Build(() =>
        {
            var root = new GameObject("Root");
            root.AddComponent<SeedContextView>();
            root.AddComponent<PanelPlugin>();
        });
        PlayerLoop.RegisterScene("Child", () =>
        {
            var root = new GameObject("ChildRoot");
            // The child scene's root has a SceneLoader with a ReferenceContext and no plugin, so
            // the PanelView under it can get PanelMediator only from the root scene's PanelPlugin.
            root.AddComponent<SceneLoader>().context = root.AddComponent<ReferenceContext>();
            new GameObject("Panel").transform.SetParent(root.transform);
            root.transform.GetChild(0).gameObject.AddComponent<PanelView>();
        });
        PlayerLoop.Run(0.1f);
        // Context.firstContext is the root context built above; its injection binder supplies the
        // scene service.
        var service = ((strange.extensions.context.impl.CrossContext)strange.extensions.context.impl.Context.firstContext)
            .InjectionBinder.GetInstance<Zalvelix.Seed.Context.SceneService.ISceneService>();
        Zalvelix.Seed.Context.SceneService.Scene loaded = null;
        // The promise resolves with the loaded scene's Scene component, which is kept for the type
        // check.
        service.InstantiateScene("Child").Then(scene => loaded = scene);
        PlayerLoop.Run(0.1f);
        Assert.IsType<SceneLoader>(loaded);
        // Registered.loaded is 1 only if the child scene's PanelView was mediated by the root
        // context and loaded once.
        Assert.Equal(1, PanelMediator.Registered.loaded);
    }
}
