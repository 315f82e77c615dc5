/*
 * Forwards scroll callbacks, raised for scroll input over this object, to WhileScrolling listeners
 * with the pointer data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Events;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/Scroll")]
  public class OnScrollDispatcher : EventSystemDispatcher, IScrollHandler
  {
    public BaseEventDataEvent WhileScrolling = new BaseEventDataEvent();
    
    public void OnScroll(PointerEventData eventData)
    {
      WhileScrolling.Invoke(eventData);
    }
  }
}
