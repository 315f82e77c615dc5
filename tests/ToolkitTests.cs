/*
 * Tests the toolkit parts by building each component inside PlayerLoop.Build, so that fields set
 * there are in place before Awake/OnEnable. They then advance simulated time with PlayerLoop.Step
 * or PlayerLoop.Run and check transforms, text, raised events or console output. The constructor
 * resets the whole world before every test. Each test that redirects Console.Out, sets an
 * environment variable or points the bundle folder elsewhere puts the old value back in a finally
 * block, so a failing assert cannot leak into the next test. The scene-load tests register an
 * "Intro" and a "Menu" scene and load Intro first, giving every load a known starting scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Obvelor;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using ValraRia.API;
using ValraRia.Dispatchers;
using ValraRia.Events;
using ValraRia.Models;
using ValraRia.MonoBehaviours;
using ValraRia.UI;
using ValraRia.Utilities;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Animations, timers and counters; the ValraRia toolkit (with its dispatchers, culling and macro commands); the
/// Obvelor utility service.</summary>
public class ToolkitTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from TestWorld.Fresh: saved
    /// files wiped, back ends and src statics reset, Random reseeded to 1.
    /// </summary>
    public ToolkitTests() { TestWorld.Fresh(); }

    /// <summary>
    /// Take joins its two arguments into one string, so a single assert can check both the static
    /// and the dynamic argument; "bet=" and 2.5 give "bet=2.5".
    /// </summary>
    public class Receiver : MonoBehaviour
    {
        public string got;
        public void Take(string label, float value) { got = label + value; }
    }

    /// <summary>
    /// Exposes the event's internalCalls, so the test can add and configure a persistent listener
    /// directly, as an authored asset would hold it.
    /// </summary>
    class ProbeEvent : FloatEvent { public InternalWoofEventBase Calls => internalCalls; }

    // Created "as a scene load": fields set in set() are in place before Awake/OnEnable.
    static T Make<T>(Action<T> set = null) where T : MonoBehaviour
    {
        // c can be returned only because Build runs the creation callback before it returns.
        T c = null;
        PlayerLoop.Build(() => { c = new GameObject(typeof(T).Name).AddComponent<T>(); set?.Invoke(c); });
        return c;
    }

    static LoadSceneCommand LoadCommand(LoadSceneCommand.InputType type)
    {
        // Registration order sets the build indices the tests rely on: index 1 loads "Menu", as
        // the by-index test checks.
        PlayerLoop.RegisterScene("Intro", () => new GameObject("IntroRoot"));
        PlayerLoop.RegisterScene("Menu", () => new GameObject("MenuRoot"));
        SceneManager.LoadScene("Intro");
        var cmd = ScriptableObject.CreateInstance<LoadSceneCommand>();
        cmd.type = type;
        // Each command gets fresh begin, update and complete event assets, so a test can add
        // listeners without touching shared data.
        cmd.OnLoadBegin = ScriptableObject.CreateInstance<ActionEventData>();
        cmd.OnLoadUpdate = ScriptableObject.CreateInstance<FloatEventData>();
        cmd.OnLoadComplete = ScriptableObject.CreateInstance<ActionEventData>();
        return cmd;
    }

    [Fact]
    public void ScaleUpDownBumpsByItsMultiplierThenEndsAtTheStartScale()
    {
        var data = ScriptableObject.CreateInstance<AnimationData>();
        data.BumpUpSize = 2f;
        data.BumpUpDuration = data.BumpBackDuration = 0.1f;
        var anim = Make<ScaleUpDownAnimation>(a => a.data = data);
        // One step lets the component's startup run before Play.
        PlayerLoop.Step();

        anim.Play();
        // BumpUpSize 2 with 0.1 s up and 0.1 s back: at 0.1 s the scale x is 2 to three decimals,
        // and at 0.3 s, past the 0.2 s total, it is exactly one.
        PlayerLoop.Run(0.1f);
        Assert.Equal(2f, anim.transform.localScale.x, 3);
        PlayerLoop.Run(0.2f);
        Assert.Equal(Vector3.one, anim.transform.localScale);
    }

    [Fact]
    public void StarBurstWaitsItsDelayThenGrowsSpinsAndShrinksBack()
    {
        var burst = Make<StarBurstEffect>(); // authored defaults: 3 s delay, 2 s burst, scale 0 -> 2 -> 0
        // 2.9 s is still inside the 3 s delay, so the scale stays zero. At 4.0 s the burst is one
        // second in, near its peak of 2. At 5.1 s it is past the 5 s end and back at zero.
        PlayerLoop.Run(2.9f);
        Assert.Equal(Vector3.zero, burst.transform.localScale);
        PlayerLoop.Run(1.1f);
        Assert.InRange(burst.transform.localScale.x, 1.9f, 2f);
        PlayerLoop.Run(1.1f);
        Assert.Equal(Vector3.zero, burst.transform.localScale);
    }

    [Fact]
    public void TimerCountsDownToZeroThenRaisesItsCompletion()
    {
        // The text mesh is added in the setup callback so the timer has it from its first frame.
        var timer = Make<TimerToTextRenderer>(t => t.textMesh = t.gameObject.AddComponent<TextMeshProUGUI>());
        int completed = 0;
        timer.AddOnTimeCompleteListener(() => completed++);
        timer.SetTimer(TimeSpan.FromSeconds(2), true);

        PlayerLoop.Run(0.5f);
        // With 1.5 s left the text shows 00:00:01: whole seconds, fraction dropped.
        Assert.Equal("00:00:01", timer.textMesh.text);
        Assert.Equal(0, completed);
        // At 2.1 s total the timer has clamped at 0 rather than going negative, and completion has
        // fired exactly once.
        PlayerLoop.Run(1.6f);
        Assert.Equal("00:00:00", timer.textMesh.text);
        Assert.Equal(0, timer.Timer);
        Assert.Equal(1, completed);
    }

    [Fact]
    public void TextCounterAnimatesToItsTargetAndShowsItFormatted()
    {
        var counter = Make<InterpelatedTextCounter>(c => c.textMesh = c.gameObject.AddComponent<TextMeshProUGUI>());
        int ended = 0;
        counter.OnEndAnimateValue.AddListener(() => ended++);

        counter.SetTargetValue(1234);
        // After 0.25 s the value is strictly between start and target. By 0.55 s it has landed,
        // shown with a thousands separator, and the end event fired once.
        PlayerLoop.Run(0.25f);
        Assert.InRange(counter.CurrentValue, 1, 1233);
        PlayerLoop.Run(0.3f);
        Assert.Equal("1,234", counter.textMesh.text);
        Assert.Equal(1, ended);
    }

    [Fact]
    public void PersistentCallGetsAStaticAndADynamicArgument()
    {
        var target = Make<Receiver>();
        var take = typeof(Receiver).GetMethod(nameof(Receiver.Take));
        var evt = new ProbeEvent();
        // AddPersistentListener returns the listener's index. Argument 0 is a static string, and
        // argument 1 is a float filled from the event's parameter 0. Invoke(2.5f) therefore calls
        // Take("bet=", 2.5f).
        int call = evt.Calls.AddPersistentListener();
        evt.Calls.InitalizeArgumentList(call, new[] { WoofArgumentType.String });
        evt.Calls.SetArgumentType(call, 1, WoofArgumentType.Float);
        evt.Calls.SetStaticArgument(call, target, take, 0, "bet=");
        evt.Calls.SetDynamicArgument(call, target, take, 1, 0);

        evt.Invoke(2.5f);
        Assert.Equal("bet=2.5", target.got);
    }

    [Fact]
    public void StaticColorAndQuaternionArgumentsKeepTheirKind()
    {
        var color = new WoofArgumentCache { WoofArgumentType = WoofArgumentType.Color };
        color.SetRawArgument(new Color(0.1f, 0.2f, 0.3f, 0.4f));
        // Compared as object, so the boxed raw argument must still be a Color, not some other kind
        // holding the same numbers.
        Assert.Equal<object>(new Color(0.1f, 0.2f, 0.3f, 0.4f), color.GetRawArgument());
        Assert.Equal(typeof(Color), color.GetArgumentType());

        var turn = new WoofArgumentCache { WoofArgumentType = WoofArgumentType.Quaternion };
        turn.SetRawArgument(Quaternion.Euler(0, 90, 0));
        // Unity's Quaternion == tolerates tiny float differences, which exact equality would not.
        Assert.True(Quaternion.Euler(0, 90, 0) == (Quaternion)turn.GetRawArgument());
    }

    [Fact]
    public void InterpolationTypesStartAndEndOnTheirEndpoints()
    {
        // Even the overshooting curves (Back, Bounce, Spring) must hit 2 at t=0 and 6 at t=1 to
        // three decimals; only Lerp is also checked at the midpoint, 4.
        foreach (InterpelationType type in new[] { InterpelationType.Lerp, InterpelationType.SmoothStep, InterpelationType.Sine,
                     InterpelationType.Cubic, InterpelationType.Back, InterpelationType.Bounce, InterpelationType.Spring })
        {
            Assert.Equal(2f, Interpelation.Interpelate(2f, 6f, 0f, type, null), 3);
            Assert.Equal(6f, Interpelation.Interpelate(2f, 6f, 1f, type, null), 3);
        }
        Assert.Equal(4f, Interpelation.Interpelate(2f, 6f, 0.5f, InterpelationType.Lerp, null), 3);
    }

    [Fact]
    public void AsynchronousLoadSceneWaitsForItsHoldsThenLoadsTheSceneByName()
    {
        var cmd = LoadCommand(LoadSceneCommand.InputType.SceneName);
        cmd.SceneName = "Menu";
        cmd.asynchronous = true;
        bool complete = false;
        cmd.OnLoadComplete.AddListener(() => complete = true);
        var hold = new object();

        cmd.Execute(null);
        // The hold is placed right after Execute starts the asynchronous load. Intro stays active
        // for the 0.5 s the hold lasts, and only after Release does Menu load, build its root and
        // raise completion.
        cmd.Hold(hold);
        PlayerLoop.Run(0.5f);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        cmd.Release(hold);
        PlayerLoop.Run(0.1f);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Contains(SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name == "MenuRoot");
        Assert.True(complete);
    }

    [Fact]
    public void SynchronousLoadSceneByIndexLoadsThatBuildEntry()
    {
        var cmd = LoadCommand(LoadSceneCommand.InputType.SceneIndex);
        cmd.SceneIndex = 1;
        // Synchronous: Menu is active as soon as Execute returns, with no loop steps.
        cmd.Execute(null);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LogMessageCommandLogsTheStateMessageAtItsLevel()
    {
        var cmd = ScriptableObject.CreateInstance<LogMessageCommand>();
        cmd.type = LogMessageCommand.LogLevel.Warning;
        var state = new CommandStateCache(Make<Receiver>());
        state.SetString("message", "low coins");
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        // The second Execute runs with logging off, so the output holds exactly the one Warning
        // line.
        try { cmd.Execute(state); cmd.enableLogging = false; cmd.Execute(state); }
        finally { Console.SetOut(console); }
        Assert.Equal("[Warning] low coins" + Environment.NewLine, output.ToString());
    }

    [Fact]
    public void PingpongSwitchTurnsAtItsEndsAndNeverDeselects()
    {
        var entered = new List<int>();
        var sw = Make<SwitchBehaviour>(s =>
        {
            s.wrapMode = SwitchBehaviour.WrapMode.Pingpong;
            s.defaultSelection = 0;
            var elements = new List<SwitchBehaviour.SwitchElement>();
            for (int i = 0; i < 3; i++)
            {
                // n copies i because the for loop's variable is shared by all iterations;
                // capturing i itself would give every listener the final value 3.
                int n = i;
                var element = new SwitchBehaviour.SwitchElement();
                element.OnSwitchedEnter.AddListener(() => entered.Add(n));
                elements.Add(element);
            }
            s.Group.SetList(elements);
        });

        // entered records each element's index as it is entered. This sequence and the final
        // Current, element 2, show how the switch turns at its ends instead of deselecting.
        sw.Next(); sw.Next(); sw.Previous(); sw.Next(); sw.Previous();
        Assert.Equal(new[] { 0, 1, 2, 1, 2 }, entered);
        Assert.Same(sw.Group[2], sw.Current);
    }

    [Fact]
    public void PoolDespawnsItsPrepooledPoolablesAndReportsThem()
    {
        GameObject first = null, second = null;
        PoolBehaviour pool = null;
        // The poolables and the pool are built together, so the pool's startup already sees its
        // PrepooledObjects list.
        PlayerLoop.Build(() =>
        {
            first = new GameObject("first");
            first.AddComponent<PoolableBehaviour>();
            second = new GameObject("second");
            second.AddComponent<PoolableBehaviour>();
            pool = new GameObject("pool").AddComponent<PoolBehaviour>();
            pool.PrepooledObjects = new List<GameObject> { first, second };
        });
        var reported = new List<IPoolable>();
        // The listener is added after the build, so only deactivations from here on are recorded.
        pool.OnDeactivation.AddListener(reported.Add);

        // Despawn deactivates only the given object. CleanPool then deactivates the rest, and both
        // are reported in order, first then second.
        pool.Despawn(first);
        Assert.False(first.activeSelf);
        Assert.True(second.activeSelf);
        pool.CleanPool();
        Assert.False(second.activeSelf);
        Assert.Equal(new[] { first.GetComponent<IPoolable>(), second.GetComponent<IPoolable>() }, reported);
    }

    [Fact]
    public void SaveManagerSavesLoadsAndDeletesItsSavableAssets()
    {
        // A unique folder per run, named through GAME_DATA_PATH, keeps saves apart from the real
        // data path and from other runs.
        string dir = Path.Combine(Path.GetTempPath(), "woofsave-" + Guid.NewGuid().ToString("N"));
        string before = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        try
        {
            var progress = ScriptableObject.CreateInstance<ExampleSavableAsset>();
            progress.timesLevelPlayed.Add(3);
            progress.levelScores.Add("level1", 900);
            var authored = ScriptableObject.CreateInstance<WoofSaveManagerData>();
            authored.SavableAssets.Add(progress);
            var saves = Object.Instantiate(authored); // loaded as Unity loads an asset: OnEnable sees its list

            saves.SaveGame("slot1");
            // SaveGame writes slot1.WoofSav in that folder.
            Assert.True(File.Exists(Path.Combine(dir, "slot1.WoofSav")));
            // Reset clears the asset, so the values seen after LoadGame can only have come from
            // the save.
            progress.Reset();
            saves.LoadGame("slot1");
            Assert.Equal(new[] { 3 }, progress.timesLevelPlayed);
            Assert.Equal(900, progress.levelScores["level1"]);
            var foreign = new MemoryStream(); // a savefile whose data is of a type the game does not save is refused
            new BinaryFormatter().Serialize(foreign, new List<int> { 7 });
            // The file is a binary-formatted array of byte arrays whose one entry is a serialized
            // List<int>; LoadGame throws SerializationException and leaves the loaded progress as
            // it was.
            using (var file = File.Create(Path.Combine(dir, "slot2.WoofSav"))) new BinaryFormatter().Serialize(file, new[] { foreign.ToArray() });
            Assert.Throws<SerializationException>(() => saves.LoadGame("slot2"));
            Assert.Equal(new[] { 3 }, progress.timesLevelPlayed);
            saves.DeleteGame("slot1");
            Assert.False(saves.SaveExists("slot1"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", before);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void UtilityServiceResolvesSetupWaitsAndCooldownsInGameTime()
    {
        // The runner points at the component itself, so its waits and cooldowns run on its own
        // frames.
        var utilites = Make<Utilites>(u => u.runner = u);
        bool setUp = false, waited = false;
        utilites.ExecuteExternalSetup().Then(() => setUp = true);
        var cooldown = new CoolDownData { timeForCoolDown = 1f };
        utilites.StartCooldown(cooldown);
        utilites.WaitForSeconds(0.5f).Then(() => waited = true);

        // One step resolves the external setup.
        PlayerLoop.Step();
        Assert.True(setUp);
        // The 0.5 s wait has not resolved at 0.4 s, has at 0.6 s. The 1 s cooldown is still
        // unusable at 0.6 s and usable again by 1.1 s.
        PlayerLoop.Run(0.4f);
        Assert.False(waited);
        PlayerLoop.Run(0.2f);
        Assert.True(waited);
        Assert.False(cooldown.canUse);
        PlayerLoop.Run(0.5f);
        Assert.True(cooldown.canUse);

        Texture2D coin = null, again = null;
        // LoadExternal reports success. A second load of the same path hands back the same
        // Texture2D instance.
        Assert.True(((IUtilityService)utilites).LoadExternal<Texture2D>("Art/coin", t => coin = t));
        ((IUtilityService)utilites).LoadExternal<Texture2D>("Art/coin", t => again = t);
        Assert.NotNull(coin);
        Assert.Same(coin, again);
    }

    [Fact]
    public void AnImagePulledFromAnAssetBundleGetsItsArtFromTheBundleFolderThroughTheUtilityService()
    {
        // WithBundleFolder points bundle loading at a new, empty folder and deletes it afterwards.
        TestWorld.WithBundleFolder(dir =>
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                // With no bundle file, the sprite stays null and the log names the path it tried,
                // minigames/roulette.
                Assert.Null(Pull().sprite);     // no bundle file in the folder
                Assert.Contains("Unable to open archive file: " + Path.Combine(dir, "minigames/roulette"), output.ToString());
                Directory.CreateDirectory(Path.Combine(dir, "minigames"));
                // A one-byte file is enough for the bundle to open here, and the image then gets a
                // non-null sprite.
                File.WriteAllBytes(Path.Combine(dir, "minigames/roulette"), new byte[1]);
                Assert.NotNull(Pull().sprite);  // missing art is a blank placeholder from the bundle
            }
            finally { Console.SetOut(console); }
        });
    }

    /// <summary>
    /// Builds a root holding the context view and the Obvelor plugin wired to a Utilites on the
    /// same root, plus a child image asking for "wheel" at 8 by 8. Then it runs 0.2 s so the pull
    /// can finish.
    /// </summary>
    static UnityEngine.UI.Image Pull()
    {
        UnityEngine.UI.Image image = null;
        PlayerLoop.Build(() =>
        {
            var root = new GameObject("Root");
            root.AddComponent<Zalvelix.Seed.Context.SeedContextView>();
            root.AddComponent<ObvelorUtilitesContextPlugin>().utilites = root.AddComponent<Utilites>();
            var pulled = new GameObject("Pulled");
            pulled.transform.SetParent(root.transform);
            image = pulled.AddComponent<UnityEngine.UI.Image>();
            var view = pulled.AddComponent<PullImageFromAssetPack>();
            view.nameThing = "wheel";
            view.textureWidthHeight = new Vector2(8, 8);
        });
        PlayerLoop.Run(0.2f);
        return image;
    }

    // Toolkit parts that nothing in the game calls, joined as a scene would join them.
    // A step of exactly 1 whatever the frame time.
    static TimeScale Distinct()
    {
        var scale = ScriptableObject.CreateInstance<TimeScale>();
        scale.scaleType = TimeScale.ScaleType.Distinct;
        return scale;
    }

    [Fact]
    public void ACommandDispatcherRunsACommandAssetByNameAndLogsForANameItLacks()
    {
        var nudge = ScriptableObject.CreateInstance<TransformCommandData>();
        nudge.translate = true;
        nudge.offset = new Vector3(1, 0, 0);
        nudge.timeScale = Distinct();
        string name = "Nudge";
        var dispatcher = Make<CommandDispatcher>(d =>
        {
            d.commands.Add("Nudge", nudge);
            var click = d.gameObject.AddComponent<OnClickDispatcher>();
            click.mouseButtons = OnClickDispatcher.MouseButtons.LeftOrTouch;
            // The click listener reads name when the click happens, so changing it to "Jump"
            // changes what the second click dispatches.
            click.OnClick.AddListener(_ => d.Execute(name, 2f));
        });
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            EventSystem.Click(dispatcher.gameObject);
            name = "Jump";
            EventSystem.Click(dispatcher.gameObject);
        }
        finally { Console.SetOut(console); }
        // The first click moves the object by offset times 2, i.e. (2, 0, 0). The second finds no
        // "Jump" command, logs one error and does not move it.
        Assert.Equal(new Vector3(2, 0, 0), dispatcher.transform.position);
        Assert.Equal("[Error] This Command Dispatcher does not have a command under the name of 'Jump'" + Environment.NewLine, output.ToString());
    }

    [Fact]
    public void AnInputEventDispatcherFiresOnceWhenANamedInputIsPressedAndReleased()
    {
        var jump = ScriptableObject.CreateInstance<NamedLegacyInputData>();
        jump.LegacyInputName = "Jump";
        int fired = 0;
        Make<InputEventDispatcher>(d =>
        {
            var action = new InputAction(jump) { triggerGroup = new ActionEvent() }; // fires on release, as authored
            action.triggerGroup.AddListener(() => fired++);
            d.InputEvents.SetList(new List<InputAction> { action });
        });
        // A step before input so the dispatcher is running when the key goes down.
        PlayerLoop.Step();

        Input.SimulateKey(KeyCode.Space); // as the host's `key Space`: pressed this frame, released the next
        PlayerLoop.Step();
        // Nothing fires on the press frame, since the action fires on release; a later frame's
        // release fires it exactly once.
        Assert.Equal(0, fired);
        PlayerLoop.Run(0.1f);
        Assert.Equal(1, fired);
    }

    [Fact]
    public void ACullingListenerHearsItsBandChangeWhenItsTargetMovesAway()
    {
        var group = ScriptableObject.CreateInstance<CullingGroupData>(); // bands end at 1, 10 and 50 from the origin
        var listener = Make<CullingGroupListener>(l => { l.CullingGroup = group; l.radius = 0.5f; });
        var bands = new List<int>();
        listener.OnDistanceBandChange.AddListener(bands.Add);

        // At the origin with radius 0.5 the listener reports band 0. Moved to x=20, between 10 and
        // 50, it reports band 2, so the list holds each change once.
        PlayerLoop.Run(0.1f);
        listener.transform.position = new Vector3(20, 0, 0);
        PlayerLoop.Run(0.1f);
        Assert.Equal(new[] { 0, 2 }, bands);
    }

    [Fact]
    public void AMacroCommandRunsEachOfItsStepsPastAGap()
    {
        var move = ScriptableObject.CreateInstance<TransformCommandData>();   // offset times the state's float
        move.translate = true;
        move.offset = new Vector3(1, 0, 0);
        move.timeScale = Distinct();
        var lift = ScriptableObject.CreateInstance<TranslatorTranslate>();    // the state's vector, y only
        lift.translationScale = new Vector3(0, 1, 0);
        lift.timeScale = Distinct();
        var turn = ScriptableObject.CreateInstance<RotatorEulerCommandData>(); // the state's vector as angles, z only
        turn.scaleEuler = new Vector3(0, 0, 1);
        turn.timeScale = Distinct();
        var macro = ScriptableObject.CreateInstance<MacroCommandData>();
        // The null entry sits between steps; the asserts show the steps after it still run.
        macro.commandList.AddRange(new DelegatorCommandData[] { move, null, lift, turn });
        var dispatcher = Make<CommandDispatcher>(d => d.commands.Add("Macro", macro));

        // The state vector (0, 3, 90) and the float 2 feed the three steps. Move adds (1, 0, 0)
        // times 2, lift adds the vector's y, 3, and turn rotates z by 90, giving position (2, 3,
        // 0) and a z angle of 90.
        dispatcher.SetStateProperty(new Vector3(0, 3, 90));
        dispatcher.Execute("Macro", 2f);
        Assert.Equal(new Vector3(2, 3, 0), dispatcher.transform.position);
        Assert.Equal(90f, dispatcher.transform.eulerAngles.z, 3);
    }
}
