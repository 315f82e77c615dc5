/*
 * Passes the cancel callback, which targets the currently selected object, straight on to
 * OnCanceled listeners with its event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Events;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/Cancel")]
  public class OnCancelDispatcher : EventSystemDispatcher, ICancelHandler
  {
    public BaseEventDataEvent OnCanceled = new BaseEventDataEvent();
    
    public void OnCancel(BaseEventData eventData)
    {
      OnCanceled.Invoke(eventData);
    }
  }
}
