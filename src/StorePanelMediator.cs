/*
 * Has no members; the store plugin binds it to StorePanelView.
 */
using Zalvelix.AudioServices;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;

[System.Obsolete("This is no longer in use anymore")]
public class StorePanelMediator : Mediator
{
}
