/*
 * Forwards the event system's begin-drag callback, with its pointer data, to whatever listens on
 * OnDragBegin.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Events;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/Begin Drag")]
  public class OnBeginDragDispatcher : EventSystemDispatcher, IBeginDragHandler
  {
    public BaseEventDataEvent OnDragBegin = new BaseEventDataEvent();
      
    public void OnBeginDrag(PointerEventData eventData)
    {
      OnDragBegin.Invoke(eventData);
    }
  }
}
