/*
 * Runs named commands from an editable dictionary against one state cache that this component
 * creates in Awake. The SetStateProperty overloads only store a value in that cache. The
 * two-argument Execute overloads store the value and then run the named command, so a command
 * reads whatever the cache holds when it runs. Nothing here clears the cache, so values persist
 * between calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValraRia.API;
using ValraRia.Collections;
using ValraRia.Models;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Command Dispatcher")]
  public class CommandDispatcher : MonoBehaviour
  {
    /// <summary>
    /// Null until Awake runs, so any call made before then throws.
    /// </summary>
    private CommandStateCache state;

    /// <summary>
    /// Name-to-command table; ExecuteAll runs its entries in the dictionary's enumeration order.
    /// </summary>
    public CommandDictionary commands =
      new CommandDictionary("Key", "Command", "New Command Key");

    private void Awake()
    {
      state = new CommandStateCache(this);
    }

    public void SetStateProperty(bool input)
    {
      state.Bool = input;
    }

    public void SetStateProperty(float input)
    {
      state.Float = input;
    }

    public void SetStateProperty(int input)
    {
      state.Int = input;
    }

    public void SetStateProperty(string input)
    {
      state.String = input;
    }

    /// <summary>
    /// Overload resolution prefers the typed overloads, so an int lands in Int and a
    /// ScriptableObject in ScriptableObject; only values with no closer match reach SystemObject.
    /// </summary>
    public void SetStateProperty(object input)
    {
      state.SystemObject = input;
    }

    public void SetStateProperty(ScriptableObject input)
    {
      state.ScriptableObject = input;
    }

    public void SetStateProperty(Vector2 input)
    {
      state.Vector2 = input;
    }

    public void SetStateProperty(Vector3 input)
    {
      state.Vector3 = input;
    }

    public void SetStateProperty(Vector4 input)
    {
      state.Vector4 = input;
    }

    public void SetStateProperty(string inputName, object input)
    {
      state.SetCustomObject(inputName, input);
    }

    /// <summary>
    /// An unknown name logs an error with this component as context and runs nothing.
    /// </summary>
    public void Execute(string name)
    {
      if (commands.TryGetValue(name, out DelegatorCommandData command))
        command.Execute(state);
      else
        Debug.LogErrorFormat(this,
          "This Command Dispatcher does not have a command under the name of '{0}'", name);
    }

    /// <summary>
    /// Writes the value before running, so the command sees it; Execute("Jump", 2.5f) sets Float to
    /// 2.5, then runs the "Jump" entry.
    /// </summary>
    public void Execute(string name, bool input)
    {
      state.Bool = input;
      Execute(name);
    }

    public void Execute(string name, float input)
    {
      state.Float = input;
      Execute(name);
    }

    public void Execute(string name, int input)
    {
      state.Int = input;
      Execute(name);
    }

    public void Execute(string name, string input)
    {
      state.String = input;
      Execute(name);
    }

    public void Execute(string name, object input)
    {
      state.SystemObject = input;
      Execute(name);
    }

    public void Execute(string name, ScriptableObject input)
    {
      state.ScriptableObject = input;
      Execute(name);
    }

    public void Execute(string name, Vector2 input)
    {
      state.Vector2 = input;
      Execute(name);
    }

    public void Execute(string name, Vector3 input)
    {
      state.Vector3 = input;
      Execute(name);
    }

    public void Execute(string name, Vector4 input)
    {
      state.Vector4 = input;
      Execute(name);
    }

    public void Execute(string commandName, string inputName, object input)
    {
      state.SetCustomObject(inputName, input);
      Execute(commandName);
    }

    /// <summary>
    /// Unlike Execute(string), nothing is logged here; the private overload skips entries whose
    /// command tests false.
    /// </summary>
    public void ExecuteAll()
    {
      foreach (var command in commands) Execute(command);
    }

    private void Execute(KeyValuePair<string, DelegatorCommandData> kvp)
    {
      var command = kvp.Value;
      if (!command) return;
      command.Execute(state);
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
  }
}
