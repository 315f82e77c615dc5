/*
 * Forwards pointer clicks to OnClick, but only for buttons enabled in the mouseButtons flags;
 * clicks from any other button are dropped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Attributes;
using ValraRia.Events;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/Click")]
  public class OnClickDispatcher : EventSystemDispatcher, IPointerClickHandler
  {
#pragma warning disable 649
    [BitMask(typeof(MouseButtons))]
    public MouseButtons mouseButtons;
    #pragma warning restore 649
    public BaseEventDataEvent OnClick = new BaseEventDataEvent();

    public enum MouseButtons { LeftOrTouch = 1, Middle = 2, Right = 4 }

    /// <summary>
    /// With mouseButtons 5 (LeftOrTouch | Right), a left click gives 5 &amp; 1 = 1 and fires, while
    /// a middle click gives 5 &amp; 2 = 0 and does not. The field starts at 0, so nothing fires
    /// until buttons are chosen.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
      switch (eventData.button)
      {
        case PointerEventData.InputButton.Left:
          if ((mouseButtons & MouseButtons.LeftOrTouch) == MouseButtons.LeftOrTouch)
            OnClick.Invoke(eventData);

          break;
        case PointerEventData.InputButton.Right:
          if ((mouseButtons & MouseButtons.Right) == MouseButtons.Right)
            OnClick.Invoke(eventData);

          break;
        case PointerEventData.InputButton.Middle:
          if ((mouseButtons & MouseButtons.Middle) == MouseButtons.Middle)
            OnClick.Invoke(eventData);
          break;
      }
    }
  }
}
