/*
 * Forwards the submit callback, sent to the currently selected object, to OnSubmission listeners
 * with its event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Events;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/Submit")]
  public class OnSubmitDispatcher : EventSystemDispatcher, ISubmitHandler
  {
    public BaseEventDataEvent OnSubmission = new BaseEventDataEvent();
    
    public void OnSubmit(BaseEventData eventData)
    {
      OnSubmission.Invoke(eventData);
    }
  }
}
