using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.API;
using ValraRia.Dispatchers;
using ValraRia.Events;
using ValraRia.Models;
using ValraRia.MonoBehaviours;
using Xunit;

/// <summary>Step 13: ValraRia toolkit parts that nothing in the game calls, joined as a scene would join them.</summary>
public class Step13ToolkitTests
{
    public Step13ToolkitTests() { TestWorld.Fresh(); }

    // Created "as a scene load": fields set in set() are in place before Awake/OnEnable.
    static T Make<T>(Action<T> set = null) where T : MonoBehaviour
    {
        T c = null;
        PlayerLoop.Build(() => { c = new GameObject(typeof(T).Name).AddComponent<T>(); set?.Invoke(c); });
        return c;
    }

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
        PlayerLoop.Step();

        Input.SimulateKey(KeyCode.Space); // as the host's `key Space`: pressed this frame, released the next
        PlayerLoop.Step();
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
        macro.commandList.AddRange(new DelegatorCommandData[] { move, null, lift, turn });
        var dispatcher = Make<CommandDispatcher>(d => d.commands.Add("Macro", macro));

        dispatcher.SetStateProperty(new Vector3(0, 3, 90));
        dispatcher.Execute("Macro", 2f);
        Assert.Equal(new Vector3(2, 3, 0), dispatcher.transform.position);
        Assert.Equal(90f, dispatcher.transform.eulerAngles.z, 3);
    }
}
