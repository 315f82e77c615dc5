using Obnerex;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Empty view; EvtaVikContext maps it to EvtaVikMediator.
/// </summary>
public class EvtaVikView : View
{
}
