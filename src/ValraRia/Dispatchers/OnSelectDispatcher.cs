/*
 * Forwards the select callback, raised when this object becomes the selected one, to OnSelection
 * listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Events;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/Select")]
  public class OnSelectDispatcher : EventSystemDispatcher, ISelectHandler
  {
    public BaseEventDataEvent OnSelection = new BaseEventDataEvent();

    public void OnSelect(BaseEventData eventData)
    {
      OnSelection.Invoke(eventData);
    }
  }
}
