/*
 * Forwards pointer presses to OnDown, but only for buttons enabled in the mouseButtons flags;
 * presses of any other button are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ValraRia.Attributes;
using ValraRia.Events;

namespace ValraRia.Dispatchers
{
  [AddComponentMenu("ValraRia/Dispatchers/Event System/Pointer Down")]
  // ReSharper disable once InconsistentNaming
  public class OnPointerDownDispatcher : EventSystemDispatcher, IPointerDownHandler
  {
#pragma warning disable 649
    [BitMask(typeof(MouseButtons))]
    public MouseButtons mouseButtons;
#pragma warning restore 649
    public BaseEventDataEvent OnDown = new BaseEventDataEvent();

    public enum MouseButtons { LeftOrTouch = 1, Middle = 2, Right = 4 }

    /// <summary>
    /// With mouseButtons 3 (LeftOrTouch | Middle), a middle press gives 3 &amp; 2 = 2 and fires,
    /// while a right press gives 3 &amp; 4 = 0 and does not. The field starts at 0, so no press is
    /// forwarded until buttons are chosen.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
      switch (eventData.button)
      {
        case PointerEventData.InputButton.Left:
          if ((mouseButtons & MouseButtons.LeftOrTouch) == MouseButtons.LeftOrTouch)
            OnDown.Invoke(eventData);
          break;
        case PointerEventData.InputButton.Right:
          if ((mouseButtons & MouseButtons.Right) == MouseButtons.Right)
            OnDown.Invoke(eventData);
          break;
        case PointerEventData.InputButton.Middle:
          if ((mouseButtons & MouseButtons.Middle) == MouseButtons.Middle)
            OnDown.Invoke(eventData);
          break;
      }
    }
  }
}
