/*
 * Forwards pointer-enter callbacks, raised when the pointer moves over this object, to OnEnter
 * listeners with the pointer data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Events;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/Pointer Enter")]
  public class OnPointerEnterDispatcher : EventSystemDispatcher, IPointerEnterHandler
  {
    public BaseEventDataEvent OnEnter = new BaseEventDataEvent();

    public void OnPointerEnter(PointerEventData eventData)
    {
      OnEnter.Invoke(eventData);
    }
  }
}
