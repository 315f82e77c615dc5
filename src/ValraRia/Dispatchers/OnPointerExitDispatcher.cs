/*
 * Forwards pointer-exit callbacks to OnExit, which is a PointerEventDataEvent rather than the
 * BaseEventDataEvent the sibling dispatchers use.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Events;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/Pointer Exit")]
  public class OnPointerExitDispatcher : EventSystemDispatcher, IPointerExitHandler
  {
    public PointerEventDataEvent OnExit = new PointerEventDataEvent();

    public void OnPointerExit(PointerEventData eventData)
    {
      OnExit.Invoke(eventData);
    }
  }
}
