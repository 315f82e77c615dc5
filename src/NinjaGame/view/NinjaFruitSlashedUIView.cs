/*
 * Shows the number of fruit slashed through an InterpelatedTextCounter, which is set to -1 at
 * start and then given target values.
 */
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using UnityEngine;
using ValraRia.UI;
using ValraRia.Utilities;

namespace NinjaGame.view {
  public class NinjaFruitSlashedUIView : View {
    public InterpelatedTextCounter UI_Text;

    protected void Awake() {
      this.GetComponent (ref UI_Text);
      UI_Text.SetCurrentValue (-1);
    }

    public void SetFruitCounter (int count) {
      // Does nothing if no counter was found in Awake.
      if (!UI_Text)
        return;

      UI_Text.SetTargetValue (count);
    }

    protected override void OnDestroy () {
      base.OnDestroy ();
      if (Context.firstContext != null) {
        Context.firstContext.RemoveView (this);
      }
    }

  }
}
