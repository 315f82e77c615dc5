/*
 * Shows the game timer through a TimerToTextRenderer, starting it at 30 in Awake and exposing its
 * current value as a float.
 */
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using UnityEngine;
using ValraRia.Utilities;

namespace NinjaGame.view {
  public class TimerNinjaGameView : View {
    public TimerToTextRenderer UI_Text;
		
    protected void Awake() {
      // A warning is logged if the renderer is not found, but SetTimer is still called after it.
      if (!this.GetComponent (ref UI_Text))
        Debug.LogWarning ("Unable to find UI_Text!");

      UI_Text.SetTimer (30, true);
    }

    public float Timer {
      get { return (float)UI_Text.Timer; }
    }

    protected override void OnDestroy () {
      base.OnDestroy ();
      if (Context.firstContext != null) {
        Context.firstContext.RemoveView (this);
      }
    }

  }
}
