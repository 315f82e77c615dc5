/*
 * Forwards the drop callback, raised on this object when a drag is released over it, to
 * WhenDroppedOnto.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Events;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/Drop")]
  public class OnDropDispatcher : EventSystemDispatcher, IDropHandler
  {
    public BaseEventDataEvent WhenDroppedOnto = new BaseEventDataEvent();
      
    public void OnDrop(PointerEventData eventData)
    {
      WhenDroppedOnto.Invoke(eventData);
    }
  }
}
