/*
 * Forwards the end-drag callback, raised on the dragged object when the drag finishes, to
 * OnDragEnd listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Events;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/End Drag")]
  public class OnEndDragDispatcher : EventSystemDispatcher, IEndDragHandler
  {
    public BaseEventDataEvent OnDragEnd = new BaseEventDataEvent();
      
    public void OnEndDrag(PointerEventData eventData)
    {
      OnDragEnd.Invoke(eventData);
    }
  }
}
