/*
 * Forwards pointer releases to OnUp, but only for buttons enabled in the mouseButtons flags;
 * releases of other buttons are dropped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Attributes;
using ValraRia.Events;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/Pointer Up")]
  public class OnPointerUpDispatcher : EventSystemDispatcher, IPointerUpHandler
  {
#pragma warning disable 649
    [BitMask(typeof(MouseButtons))]
    public MouseButtons mouseButtons;
#pragma warning restore 649
    public BaseEventDataEvent OnUp = new BaseEventDataEvent();

    public enum MouseButtons { LeftOrTouch = 1, Middle = 2, Right = 4 }

    /// <summary>
    /// With mouseButtons 6 (Middle | Right), a right release gives 6 &amp; 4 = 4 and fires, while a
    /// left release gives 6 &amp; 1 = 0 and does not. The field starts at 0, so nothing fires until
    /// buttons are chosen.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
      switch (eventData.button)
      {
        case PointerEventData.InputButton.Left:
          if ((mouseButtons & MouseButtons.LeftOrTouch) == MouseButtons.LeftOrTouch)
            OnUp.Invoke(eventData);
          break;
        case PointerEventData.InputButton.Right:
          if ((mouseButtons & MouseButtons.Right) == MouseButtons.Right)
            OnUp.Invoke(eventData);
          break;
        case PointerEventData.InputButton.Middle:
          if ((mouseButtons & MouseButtons.Middle) == MouseButtons.Middle)
            OnUp.Invoke(eventData);
          break;
      }
    }
  }
}
