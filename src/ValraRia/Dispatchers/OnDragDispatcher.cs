/*
 * Forwards each drag callback, raised while the pointer moves during a drag, to WhileDragging
 * listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Events;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/Drag")]
  public class OnDragDispatcher : EventSystemDispatcher, IDragHandler
  {
    public BaseEventDataEvent WhileDragging = new BaseEventDataEvent();
      
    public void OnDrag(PointerEventData eventData)
    {
      WhileDragging.Invoke(eventData);
    }
  }
}
