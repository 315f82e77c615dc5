/*
 * Forwards the update-selected callback, which the event system sends to the selected object every
 * frame, to WhileSelected listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Events;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/Update Selected")]
  public class OnUpdateSelectedDispatcher : EventSystemDispatcher, IUpdateSelectedHandler
  {
    public BaseEventDataEvent WhileSelected = new BaseEventDataEvent();
    
    public void OnUpdateSelected(BaseEventData eventData)
    {
      WhileSelected.Invoke(eventData);
    }
  }
}
