/*
 * Mediator bound to the modal dialog view; its registration hook does nothing.
 */
using UnityEngine;
using RSG;

public class ModalDialogWindowMediator : strange.extensions.mediation.impl.EventMediator {

	public override void OnRegister() {
	}
}
