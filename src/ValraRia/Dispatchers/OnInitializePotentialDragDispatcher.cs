/*
 * Forwards the callback that the event system raises when a press finds a drag handler, before any
 * drag has begun, to OnPrepareForDrag listeners with the pointer data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Events;

// ReSharper disable once CheckNamespace
namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/Initialize Potential Drag")]
  public class OnInitializePotentialDragDispatcher : EventSystemDispatcher, IInitializePotentialDragHandler
  {
    public BaseEventDataEvent OnPrepareForDrag = new BaseEventDataEvent();
    
    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
      OnPrepareForDrag.Invoke(eventData);
    }
  }
}
