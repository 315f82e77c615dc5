/*
 * Inspector-wired controls for a mini-game testing panel: a force toggle, per-mini-game toggles,
 * buttons and texts, and a list of slot ids for each rigged slot.
 */
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using Asset.RENNORA.FrameworkExtensions.Structures;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ValraRia.Events;
using ValraRia.MonoBehaviours;

public class MiniGameTestingView : View
{
	public Toggle ForceMinigame;
	public Toggle[] MinigameToggles;
	public Text MiniGameProbText;

	public Button MiniGameProb;

	public Button[] MiniGameButtons;
	public Text[] MiniGameText;
	public Button[] GiveButtons;
	public Text[] GiveText;
	public TestSlotIDs[] RiggedSlots;

	/// <summary>
	/// Wrapping the int array in a serializable class lets the inspector edit RiggedSlots as an
	/// array of arrays, which Unity does not serialize directly.
	/// </summary>
	[System.Serializable]
	public class TestSlotIDs
	{
		public int[] slotIds;
	}
}
