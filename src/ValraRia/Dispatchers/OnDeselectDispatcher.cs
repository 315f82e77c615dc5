/*
 * Forwards the deselect callback, sent when this object loses selection, to OnDeselection
 * listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Events;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/Deselect")]
  public class OnDeselectDispatcher : EventSystemDispatcher, IDeselectHandler
  {
    public BaseEventDataEvent OnDeselection = new BaseEventDataEvent();

    public void OnDeselect(BaseEventData eventData)
    {
      OnDeselection.Invoke(eventData);
    }
  }
}
