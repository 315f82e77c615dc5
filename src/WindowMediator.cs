/*
 * Base mediator that tells its window view it is ready once registered; the show and hide hooks
 * are empty virtuals.
 */
using RSG;
using strange.extensions.mediation.impl;

public class WindowMediator : Mediator {

    public override void OnRegister() {
        gameObject.GetComponent<WindowView>().OnReady();
        base.OnRegister();
    }

    public virtual void OnShow() { }
    public virtual void OnHide() { }
}
