/*
 * Animates one slot reel. A strip of symbol ids (slotIds) is shown through a ring of child
 * SymbolView objects, with RowIndex tracking the strip position and TopIndex tracking which view
 * sits at the top. SetSlotSettings must come before SetReelSymbols, which reads the margin and
 * symbol table from the settings and lays the views out in fixed slots. Spin scrolls the views
 * until Stop, after which a one-step downward Shift settles them; Shift moves the reel one whole
 * symbol per step; BombSymbolId removes symbols with a given id and drops new ones in from above.
 * Spin and bomb run on moveReelHandle and shifts on shiftReelHandle, and starting one kind stops
 * the other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValraRia.Attributes;
using ValraRia.Utilities;
using ValraRia.Events;
using RSG;
using ValraRia.API;
using System;
using Zalvelix.ZalneZo.Views;
using Zalvelix.ZalneZo.api;
using UnityEngine.Events;

namespace Zalvelix.ZalneZo.Behaviours
{
	public class ReelSlot : MonoBehaviour, IShiftable, ISpinnable, IBombable, IReelSlot, ICoreSlotsConfigurable
	{
		[HeaderAttribute("Debug information")]
		[ReadOnly][SerializeField] bool m_isSpinning = false;
		[ReadOnly][SerializeField] bool m_isShifting = false;
		[ReadOnly][SerializeField] bool m_waitingForStop = false;
		[ReadOnly][SerializeField] int m_rowIndex = 0;
		[ReadOnly][SerializeField] int m_topIndex = 0;
		[SerializeField][ReadOnly] int[] slotIds;
		[ReadOnly][SerializeField] Bounds1D boundsArea = default;
		[SerializeField][ReadOnly] float maxSpinSpeed = 0.0f;
		Coroutine moveReelHandle = null;
		Coroutine shiftReelHandle = null;
		int shiftOffset = default;

		private int OriginIndex { get; set; }

		[SerializeField] ReelSlotEvent onReelChanged = new ReelSlotEvent();

		[SerializeField] ActionEvent onShift = new ActionEvent();
		[SerializeField] public InterpelationType shiftAnimationType;

		[SerializeField] public InterpelationType bombAnimationType = InterpelationType.SmoothStep;

		[SerializeField] List<SymbolView> symbolViews = new List<SymbolView>();
		[SerializeField] Terp[] symbolTerps;

		SpinnableSlotEvent onStopped = new SpinnableSlotEvent();

		//==============================================================
		// Properties
		//==============================================================

		private int TopIndex
		{
			get { return m_topIndex; }
			// Wrapped by the view count because ShiftRoutine uses it directly as an index into
			// symbolViews.
			set { m_topIndex = ValraRia.Utilities.Mathw.Modulus(value, symbolViews.Count); }
		}
		private int RowIndex
		{
			get { return m_rowIndex; }
			set
			{
				// RowIndex is the position in the strip and wraps with the strip length, so the
				// reel loops endlessly over slotIds.
				m_rowIndex = ValraRia.Utilities.Mathw.Modulus(value, slotIds.Length);
			}
		}

		public int ReelSize { get { return slotIds.Length; } }

		//==============================================================
		// Monobehaviour Interface
		//==============================================================

		void OnDisable()
		{
			// Clearing the flags lets the next Spin be accepted. Any pending bomb promise is
			// rejected so its waiters are not left hanging.
			m_isSpinning = false;
			m_isShifting = false;
			m_waitingForStop = false;
			CancelBomb();
		}

		public SymbolView GetSymbolViewFromOrigin(int steps = 0)
		{
			// Steps are counted from the centre view, and positions outside the ring return null:
			// with 5 views and OriginIndex 2, steps -3 gives -1 and so null. An in-range position
			// is then mapped to the actual view through TopIndex.
			int index = OriginIndex + steps;
			if (index < 0 || index >= symbolViews.Count) { return null; }
			index = ValraRia.Utilities.Mathw.Modulus(index + TopIndex, symbolViews.Count);
			return symbolViews[index];
		}

		//==============================================================
		// Handle Reel Events
		//==============================================================
		float shiftDuration = 0.5f;
		CoreSlotsSettings CoreSlotsSettings { get; set; }

		public void SetSlotSettings(CoreSlotsSettings settings)
		{
			CoreSlotsSettings = settings;
		}

		public void SetReelSymbols(int[] symbolIds)
		{
			slotIds = symbolIds;
			// A random starting row is picked on every call, so each new strip starts at a
			// different place.
			RowIndex = UnityEngine.Random.Range(0, slotIds.Length); //reset the symbol index...

			GetComponentsInChildren<SymbolView>(symbolViews);

			symbolTerps = new Terp[symbolViews.Count];

			// With 5 views and SymbolMargin 100, ceil(2.5) is 3, symbolMax is 300 and symbolMin is
			// -200. After the -1 the origin is slot 2, and the loop below places the slots at 200,
			// 100, 0, -100 and -200, so the origin sits at y 0.
			OriginIndex = Mathf.CeilToInt(symbolViews.Count / 2.0f);
			int symbolMax = OriginIndex * CoreSlotsSettings.SymbolMargin;
			int symbolMin = symbolMax - symbolViews.Count * CoreSlotsSettings.SymbolMargin;

			OriginIndex -= 1; //Center the origin position

			for (int i = 0; i < symbolViews.Count; i++)
			{
				// The terp in position i is bound to whichever view TopIndex makes i-th from the
				// top, so terps stay tied to slot positions rather than to particular views.
				int instanceIndex = ValraRia.Utilities.Mathw.Modulus(i + TopIndex, symbolViews.Count);
				SymbolView symbol = symbolViews[instanceIndex];

				var newY = symbolMax - CoreSlotsSettings.SymbolMargin * (i + 1);

				Terp terp;
				// Every view gets the strip entry it now stands for, so the display matches RowIndex.
				symbol.SymbolData = GetSymbolDataFromReelSlot(RowIndex - i);

				// Start and target are equal here. The target is the slot's resting height, and
				// the shift and bomb animations keep using it as their destination.
				terp = new Terp()
				{
					interpelationMode = InterpelationType.Lerp,
					startPosition = new Vector3(0, newY, 0),
					targetPosition = new Vector3(0, newY, 0),
					transform = symbol.transform
				};

				terp.transform.localPosition = terp.startPosition;
				symbol.transform.localScale = Vector3.one;

				symbolTerps[i] = terp;
			}

			// The bounds run from one margin above the top slot down to the bottom slot (300 to
			// -200 in the example above); SpinUpdate wraps views that leave them.
			boundsArea.SetMinMax(symbolMax, symbolMin);
		}

		//==============================================================
		// Reel Control Methods 
		//==============================================================

		public SymbolData GetSymbolFromOrigin(int steps = 0)
		{
			// Reads the strip directly rather than a view, using the same mapping as
			// SetReelSymbols, where slot i shows RowIndex - i: RowIndex 7, OriginIndex 2 and steps
			// 0 give strip entry 5.
			int i = OriginIndex + steps;
			return GetSymbolDataFromReelSlot(RowIndex - i);
		}

		public void AddOnReelChanged(UnityAction<ReelSlot> call) { onReelChanged.AddListener(call); }
		public void RemoveOnReelChanged(UnityAction<ReelSlot> call) { onReelChanged.RemoveListener(call); }
		//==============================================================
		// Reel Spin Methods 
		//==============================================================

		public bool IsSpinning
		{
			get { return m_isSpinning; }
			private set
			{
				m_isSpinning = value;
			}
		}

		public bool Spin()
		{
			// BombRoutine also raises IsShifting, so a spin is refused while a bomb runs as well
			// as during a shift, and callers see false.
			if (IsSpinning || IsShifting)
			{
				return false;
			}

			this.TryStopCoroutine(ref shiftReelHandle);

			this.RestartCoroutine(SpinRoutine(), ref moveReelHandle);

			CancelBomb();

			return true;
		}

		public void Stop()
		{
			// Only a spin that is still waiting reacts. Clearing the flag ends the SpinRoutine
			// loop, which then starts the settling shift, so onStopped fires before the reel has
			// come to rest.
			if (m_waitingForStop)
			{
				m_waitingForStop = false;
				onStopped.Invoke(this);
			}
		}

		//==============================================================
		// Subscribing Methods
		//==============================================================

		public void AddOnStopped(UnityAction<ISpinnable> call) { onStopped.AddListener(call); }
		public void RemoveOnStopped(UnityAction<ISpinnable> call) { onStopped.RemoveListener(call); }

		//==============================================================
		// Spin Behaviour
		//==============================================================

		private IEnumerator SpinRoutine()
		{
			IsSpinning = true;
			m_waitingForStop = true;
			IsShifting = false;

			for (int i = 0; i < symbolViews.Count; i++)
			{
				symbolViews[i].Show();
			}

			float spinVelocity = 0.0f;
			float topSpinSpeed = CoreSlotsSettings.SpinSpeedMax;
			float acceleration = CoreSlotsSettings.SpinAcceleration;
			float duration = acceleration > float.Epsilon ? topSpinSpeed / acceleration : 0.5f;
			spinVelocity = topSpinSpeed;
			while (m_waitingForStop)
			{
				SpinUpdate(spinVelocity);
				yield return null;
			}

			// A single downward step over 1/20 second snaps the scrolling views back onto their
			// slots and ends with onReelChanged.
			this.Shift(ShiftDirection.Down, 1 / 20.0f);
		}

		private void SpinUpdate(float spinVelocity)
		{
			float moveAmount = spinVelocity * Time.deltaTime;
			// Each view moves down by speed times frame time. A view that leaves the bounds is
			// wrapped back into them by boundsArea.Modulus, becomes the new top view and takes the
			// next strip entry, so the column keeps reading down the strip.
			for (int i = symbolViews.Count - 1; i >= 0; i--)
			{
				var symbol = symbolViews[i];
				var newY = symbol.transform.localPosition.y - moveAmount;
				if (!boundsArea.Contains(newY))
				{
					newY = boundsArea.Modulus(newY);
					TopIndex -= 1;
					RowIndex += 1;

					symbol.SymbolData = GetSymbolDataFromReelSlot(RowIndex);
				}

				symbol.transform.localPosition = new Vector3(0, newY, 0);
			}
		}

		//==============================================================
		// Reel Shift Methods 
		//==============================================================

		public bool IsShifting
		{
			get { return m_isShifting; }
			private set { m_isShifting = value; }
		}

		public void Shift(ShiftDirection direction, float duration = 0.15f)
		{
			// Calls made while a shift runs add to shiftOffset instead of restarting it: three
			// quick Down calls give three steps, while Up then Down cancel out. The newest
			// duration applies to the remaining steps.
			shiftDuration = duration;

			switch (direction)
			{
				case ShiftDirection.Up:
					{
						shiftOffset++;
						break;
					}
				case ShiftDirection.Down:
					{
						shiftOffset--;
						break;
					}
			}
			this.TryStopCoroutine(ref moveReelHandle);
			CancelBomb();

			// Only one shift routine runs at a time, and it loops until the offset is back at
			// zero.
			if (shiftReelHandle == null)
			{
				this.StartCoroutine(ShiftRoutine(), ref shiftReelHandle);
			}
		}

		public void AddOnShift(UnityAction call) { onShift.AddListener(call); }
		public void RemoveOnShift(UnityAction call) { onShift.RemoveListener(call); }

		//==============================================================
		// Shift Behaviour
		//==============================================================

		private IEnumerator ShiftRoutine()
		{
			m_waitingForStop = false;
			IsShifting = true;

			while (shiftOffset != 0)
			{
				SymbolView symbol = null;
				float newY = 0.0f;

				// On a downward step the strip advances, and the view that was at the bottom
				// becomes the top. It is moved one margin above the bounds and given the new top
				// entry before sliding in.
				if (shiftOffset < 0)
				{
					RowIndex += 1;
					TopIndex -= 1;

					symbol = symbolViews[TopIndex];
					newY = boundsArea.Max + CoreSlotsSettings.SymbolMargin;
					symbol.transform.localPosition = new Vector3(0, newY, 0);

					symbol.SymbolData = GetSymbolDataFromReelSlot(RowIndex);
					shiftOffset++;
				}
				else
				{
					// An upward step does the reverse: the top view moves one margin below the
					// bounds and takes the entry for the bottom slot, RowIndex - count + 1.
					symbol = symbolViews[TopIndex];
					RowIndex -= 1;

					TopIndex += 1;

					newY = boundsArea.Min - CoreSlotsSettings.SymbolMargin;
					symbol.transform.localPosition = new Vector3(0, newY, 0);

					symbol.SymbolData = GetSymbolDataFromReelSlot(RowIndex - symbolViews.Count + 1);
					shiftOffset--;
				}

				// Each terp is rebound to the view now at its slot and starts from that view's
				// current height, so every view glides one slot toward its fixed target.
				for (int i = 0; i < symbolTerps.Length; i++)
				{
					symbol = symbolViews[Mathw.Modulus(TopIndex + i, symbolViews.Count)];
					Terp terp = symbolTerps[i];
					terp.transform = symbol.transform;
					terp.startPosition = terp.transform.localPosition;
					terp.interpelationMode = shiftAnimationType;

					symbol.Show();
				}

				float lerp = 0.0f;
				// Progress rises by frame time over shiftDuration, so 1/20 second at 60 fps takes
				// about 3 frames. A zero duration skips the loop and the views snap into place.
				while (shiftDuration > 0 && lerp < 1.0f)
				{
					lerp = Mathf.MoveTowards(lerp, 1, Time.deltaTime / shiftDuration);
					for (int i = 0; i < symbolTerps.Length; i++)
					{
						Terp terp = symbolTerps[i];
						terp.Interpelate(lerp);
					}
					yield return null;
				}

				for (int i = 0; i < symbolTerps.Length; i++)
				{
					Terp terp = symbolTerps[i];
					terp.Interpelate(1);
				}

				onShift.Invoke();
				yield return null;
			}

			IsSpinning = false;
			m_waitingForStop = false;
			IsShifting = false;
			// Clearing the handle lets the next Shift start a fresh routine.
			shiftReelHandle = null;

			onReelChanged.Invoke(this);
		}

		//==============================================================
		// Handle Bomb
		//==============================================================

		Promise allSymbolsBombed = new Promise();

		public IPromise BombSymbolId(int symbolID)
		{
			// A previous pending bomb is rejected before its promise is replaced. The bomb runs on
			// moveReelHandle, so it replaces a running spin.
			CancelBomb();
			allSymbolsBombed = new Promise();

			this.TryStopCoroutine(ref shiftReelHandle);
			this.RestartCoroutine(BombRoutine(symbolID), ref moveReelHandle);

			return allSymbolsBombed;
		}

		private void CancelBomb()
		{
			// Only a pending promise is rejected; already settled ones are left alone.
			if (allSymbolsBombed == null) { return; }
			if (allSymbolsBombed.CurState != PromiseState.Pending) { return; }
			allSymbolsBombed.Reject(new OperationCanceledException());
		}

		//==============================================================
		// Blow Up Behaviour
		//==============================================================

		[System.Serializable]
		public class Terp
		{
			[HeaderAttribute("Debug Information")]
			[ReadOnly] public InterpelationType interpelationMode;
			[ReadOnly] public Transform transform;
			[ReadOnly] public Vector3 startPosition;
			[ReadOnly] public Vector3 targetPosition;

			float lastLerpValue;

			public void Interpelate(float lerp)
			{
				if (!transform) { return; }
				lastLerpValue = lerp;
				// When start and target coincide, the view goes straight to the target; otherwise
				// it moves between them along the chosen curve.
				transform.localPosition = (startPosition - targetPosition).sqrMagnitude < float.Epsilon
					? targetPosition
					: Interpelation.Interpelate(startPosition, targetPosition, lerp, interpelationMode);
			}

			public float InverseLerp()
			{
				if (!transform) { return 0.0f; }
				// Returns the last progress value passed to Interpelate, or 0 when no transform is
				// bound.
				return lastLerpValue;
			}

			public bool IsAtTarget()
			{
				if (!transform) { return false; }
				return (transform.localPosition - targetPosition).sqrMagnitude < float.Epsilon;
			}
		}

		private IEnumerator BombRoutine(int symbolID)
		{
			IsSpinning = false;
			m_waitingForStop = false;
			IsShifting = true;

			Coroutine lastHideCoroutine = null;
			List<SymbolView> bombedSymbols = new List<SymbolView>();
			List<SymbolView> newSymbolsOrder = new List<SymbolView>();

			// Views showing the bombed id are moved to the front of the sibling order and of the
			// new list, and each starts a half-second hide.
			for (int i = 0, s = 0; i < symbolViews.Count; i++)
			{
				SymbolView symbol = symbolViews[i];
				if (!symbol) { continue; }
				SymbolData data = symbol.SymbolData;

				if (data.id != symbolID) { continue; }

				symbol.transform.SetSiblingIndex(s++);
				bombedSymbols.Add(symbol);
				newSymbolsOrder.Add(symbol);
				lastHideCoroutine = symbol.Hide(0.5f);
			}

			// The remaining views follow in top-to-bottom order starting at TopIndex. After the
			// swap the list itself is in display order, which is why TopIndex resets to 0.
			for (int i = 0; i < symbolViews.Count; i++)
			{
				SymbolView symbol = symbolViews[Mathw.Modulus(TopIndex + i, symbolViews.Count)];
				if (!symbol) { continue; }

				if (newSymbolsOrder.Contains(symbol))
				{
					continue;
				}

				newSymbolsOrder.Add(symbol);
			}

			TopIndex = 0;
			// RowIndex advances by the number of bombed symbols, because that many new strip
			// entries enter from the top.
			RowIndex += bombedSymbols.Count;

			symbolViews.Clear();
			symbolViews.AddRange(newSymbolsOrder);

			// Only the last hide started is awaited; with no match this yields null and carries on
			// after one frame.
			yield return lastHideCoroutine;

			int newY = CoreSlotsSettings.SymbolMargin;
			// Bombed views are stacked above the reel. With 5 views, margin 100 and 2 bombed, newY
			// starts at 500, so they land at 400 and 300, just above the top slot at 200, and get
			// strip entries RowIndex and RowIndex - 1.
			newY *= Mathf.CeilToInt(symbolViews.Count / 2.0f) + bombedSymbols.Count;
			for (int i = 0; i < bombedSymbols.Count; i++)
			{
				SymbolView symbol = bombedSymbols[i];
				if (!symbol) { continue; }

				symbol.SymbolData = GetSymbolDataFromReelSlot(RowIndex - i);

				newY -= CoreSlotsSettings.SymbolMargin;
				symbol.transform.localPosition = new Vector3(0, newY, 0);
				symbol.Show();
			}

			// Terps are rebound in list order, so terp i now moves view i from wherever it sits
			// toward slot i.
			for (int i = 0; i < symbolViews.Count; i++)
			{
				SymbolView symbol = symbolViews[i];
				Terp terp = symbolTerps[i];

				if (!symbol) { continue; }

				terp.transform = symbol.transform;
				terp.startPosition = symbol.transform.localPosition;
				terp.interpelationMode = bombAnimationType;
			}

			//Create the offset timing between Symbols
			float timespacing = 0.25f;
			float duration = 0.5f;
			// The drop is staggered: terps start 0.25 apart from the bottom slot upward, since
			// index -1 - i wraps to the last terp first. Progress rises at 2 per second, so with 5
			// views the maxLerp of 2.25 takes about 1.1 seconds.
			float maxLerp = 1.0f + symbolViews.Count * timespacing;
			float lerp = 0.0f;
			while (duration > 0 && lerp < maxLerp)
			{
				lerp = Mathf.MoveTowards(lerp, maxLerp, Time.deltaTime / duration);
				for (int i = 0; i < symbolTerps.Length; i++)
				{
					float symlerp = Mathf.Clamp01(lerp - timespacing * i);
					int terpIndex = Mathw.Modulus(-1 - i, symbolTerps.Length);
					Terp terp = symbolTerps[terpIndex];
					terp.Interpelate(symlerp);
				}
				yield return null;
			}

			// A final pass at 1 puts every view exactly on its slot, whatever the last frame
			// reached.
			for (int i = 0; i < symbolTerps.Length; i++)
			{
				Terp terp = symbolTerps[i];
				terp.Interpelate(1);
			}

			IsSpinning = false;
			m_waitingForStop = false;
			IsShifting = false;

			onReelChanged.Invoke(this);

			// The promise resolves only after the onReelChanged listeners have run.
			allSymbolsBombed.Resolve();
		}

		//==============================================================
		// Gameplay Event
		//==============================================================

		private SymbolData GetSymbolDataFromReelSlot(int index_row)
		{
			// Wraps any row, including negative ones from RowIndex - i, into the strip, then looks
			// the id up in the settings' SymbolData.
			index_row = Mathw.Modulus(index_row, slotIds.Length);
			int symID = slotIds[index_row];
			return CoreSlotsSettings.SymbolData[symID];
		}

		[System.Serializable]
		public class ReelSlotEvent : WoofEvent<ReelSlot> { }
	}
}
