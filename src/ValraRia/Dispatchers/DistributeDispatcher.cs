/*
 * Runs named commands once for each target GameObject, and each target gets its own state cache.
 * The cache list is rebuilt from the serialized target list in Awake and whenever Targets is
 * assigned, so it matches the targets by index as of that moment. Input overloads write one value
 * into every target's cache before running the command. ExecuteAll clears every cache first, then
 * runs all commands in the order set by executeAllOrder.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ValraRia.API;
using ValraRia.Collections;
using ValraRia.Models;
using Object = UnityEngine.Object;

namespace ValraRia.Dispatchers
{
  [Serializable, AddComponentMenu("ValraRia/Dispatchers/Command Distributer")]
  public class DistributeDispatcher : MonoBehaviour
  {
    public List<GameObject> Targets
    {
      // Returns a new list, so editing the result leaves the targets unchanged; assign Targets to
      // change them.
      get => m_targets.ToList();
      set
      {
        // The caches are rebuilt only when SetList reports true; otherwise they stay as they were.
        if (!m_targets.SetList(value))
          return;
        FillStateCache();
      }
    }

    public ExecuteOrder executeAllOrder = ExecuteOrder.AllCommandsPerTarget;

    /// <summary>
    /// One cache per entry of m_targets, at the same index. It is not serialized, so it stays empty
    /// until Awake or a Targets assignment fills it, and targets added by drag and drop get no
    /// cache until then.
    /// </summary>
    [NonSerialized] private List<CommandStateCache> states = new List<CommandStateCache>();

    [SerializeField] private WoofListGameObjects m_targets =
      new WoofListGameObjects();

    [SerializeField] private CommandDictionary commands =
      new CommandDictionary("Key", "Command", "New Command Key");

    private void Awake()
    {
      FillStateCache();
    }

    /// <summary>
    /// Runs the command once per target cache, in target order. Unlike ExecuteAll it does not clear
    /// the caches first, so values from earlier calls remain visible.
    /// </summary>
    public void Execute(string name)
    {
      if (!commands.TryGetValue(name, out DelegatorCommandData command))
      {
        Debug.LogErrorFormat(this,
          "This Command Distributer does not have a command under the name of '{0}'", name);
        return;
      }

      for (var t = 0; t < states.Count; t++)
      {
        var state = states[t];
        if (state == null) continue;
        command.Execute(state);
      }
    }

    /// <summary>
    /// Runs one dictionary entry against every target's cache, skipping entries whose command tests
    /// false.
    /// </summary>
    private void Execute(KeyValuePair<string, DelegatorCommandData> kvp)
    {
      var command = kvp.Value;
      if (!command) return;
      for (var t = 0; t < states.Count; t++)
      {
        var state = states[t];
        if (state == null) continue;
        command.Execute(state);
      }
    }

    /// <summary>
    /// Clearing first means each ExecuteAll starts from fresh caches, while the input overloads
    /// below keep earlier values.
    /// </summary>
    public void ExecuteAll()
    {
      for (var t = 0; t < states.Count; t++)
      {
        var state = states[t];
        if (state == null) continue;
        state.Clear();
      }

      // With targets A, B and commands c1, c2, AllCommandsPerTarget runs A:c1, A:c2, B:c1, B:c2;
      // the other order runs c1 on A and B, then c2 on A and B.
      switch (executeAllOrder)
      {
        case ExecuteOrder.AllCommandsPerTarget:
          for (var t = 0; t < states.Count; t++)
          {
            var state = states[t];
            if (state == null) continue;
            foreach (var kvp in commands)
            {
              var command = kvp.Value;
              if (!command) continue;
              command.Execute(state);
            }
          }

          break;
        default:
          foreach (var kvp in commands)
          {
            var command = kvp.Value;
            if (!command) continue;
            for (var t = 0; t < states.Count; t++)
            {
              var state = states[t];
              if (state == null) continue;
              command.Execute(state);
            }
          }

          break;
      }
    }

    /// <summary>
    /// Each input overload writes the value into every cache, then delegates to Execute(name); if
    /// the name is unknown, the value stays written.
    /// </summary>
    public void Execute(string name, bool input)
    {
      for (var i = 0; i < states.Count; i++)
      {
        CommandStateCache state = states[i];
        if (state == null) continue;
        state.Bool = input;
      }

      Execute(name);
    }

    public void Execute(string name, float input)
    {
      for (var i = 0; i < states.Count; i++)
      {
        CommandStateCache state = states[i];
        if (state == null) continue;
        state.Float = input;
      }

      Execute(name);
    }

    public void Execute(string name, int input)
    {
      for (var i = 0; i < states.Count; i++)
      {
        CommandStateCache state = states[i];
        if (state == null) continue;
        state.Int = input;
      }

      Execute(name);
    }

    public void Execute(string name, string input)
    {
      for (var i = 0; i < states.Count; i++)
      {
        CommandStateCache state = states[i];
        if (state == null) continue;
        state.String = input;
      }

      Execute(name);
    }

    public void Execute(string name, object input)
    {
      for (var i = 0; i < states.Count; i++)
      {
        CommandStateCache state = states[i];
        if (state == null) continue;
        state.SystemObject = input;
      }

      Execute(name);
    }

    public void Execute(string name, Vector2 input)
    {
      for (var i = 0; i < states.Count; i++)
      {
        CommandStateCache state = states[i];
        if (state == null) continue;
        state.Vector2 = input;
      }

      Execute(name);
    }

    public void Execute(string name, Vector3 input)
    {
      for (var i = 0; i < states.Count; i++)
      {
        CommandStateCache state = states[i];
        if (state == null) continue;
        state.Vector3 = input;
      }

      Execute(name);
    }

    public void Execute(string name, Vector4 input)
    {
      for (var i = 0; i < states.Count; i++)
      {
        CommandStateCache state = states[i];
        if (state == null) continue;
        state.Vector4 = input;
      }

      Execute(name);
    }

    public void Execute(string name, ScriptableObject input)
    {
      for (var i = 0; i < states.Count; i++)
      {
        CommandStateCache state = states[i];
        if (state == null) continue;
        state.ScriptableObject = input;
      }

      Execute(name);
    }

    /// <summary>
    /// Clears before refilling so repeated calls never duplicate caches; each cache gets this
    /// component and the target at the same index.
    /// </summary>
    private void FillStateCache()
    {
      states.Clear();
      // ReSharper disable once ForCanBeConvertedToForeach
      for (var t = 0; t < m_targets.Count; t++) states.Add(new CommandStateCache(this, m_targets[t]));
    }

    [Serializable]
    public class CommandDictionary : SerializableDictionary<string, DelegatorCommandData>
    {
      public CommandDictionary(string keyName = "Key", string valueName = "Command", string newKeyName = "New Command Key")
        : base(keyName, valueName, newKeyName)
      {
        drawSelection = true;
      }
    }

    public enum ExecuteOrder
    {
      AllCommandsPerTarget,
      AllTargetsPerCommand
    }
    
    /// <summary>
    /// Target list for dropped objects: a drop is accepted if at least one reference is a
    /// GameObject, and only GameObjects are appended, so dropping a GameObject with a Texture adds
    /// just the GameObject.
    /// </summary>
    [Serializable]
  public class WoofListGameObjects : WoofList<GameObject>
  {
    public WoofListGameObjects() : this(false)
    {
    }

    public WoofListGameObjects(bool drawSelection) : base(drawSelection)
    {
    }

    public override bool CanAcceptDragAndDrop(Object[] references)
    {
      if (references == null)
        return false;
      // as yields null for non-GameObjects, and Unity's bool conversion treats null or destroyed
      // objects as false.
      return references.Any(obj => obj as GameObject);
    }

    public override void AddByDragAndDrop(Object[] references)
    {
      if (references == null)
        return;
      // The filter drops null and destroyed references before the cast, so no null entry reaches
      // m_list.
      IEnumerable<GameObject> droppedObjects = references
        .Where(obj => obj && obj is GameObject)
        .Select(obj => obj as GameObject);
      m_list.AddRange(droppedObjects);
    }
  }
  }
}
