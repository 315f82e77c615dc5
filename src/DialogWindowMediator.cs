/*
 * Mediator bound to the plain dialog view; its registration hook does nothing.
 */
using UnityEngine;
using RSG;

public class DialogWindowMediator : strange.extensions.mediation.impl.EventMediator {

	public override void OnRegister() {
	}
}
