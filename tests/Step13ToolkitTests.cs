using System;
using System.Collections.Generic;
using UnityEngine;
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
}
