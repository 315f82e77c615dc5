/*
 * Empty component with no behaviour, marked obsolete so every use is flagged.
 */
using UnityEngine;
using ValraRia.Models;

namespace ValraRia.Dispatchers
{
  [System.Obsolete("placed in limbo, want to turn this into a graph editor")]
  public class CommandSequenceDispatcher : MonoBehaviour
  {
  }
}
