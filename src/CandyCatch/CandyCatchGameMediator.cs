/*
 * Runs one round of the candy-catch mini-game. When the play signal fires, a coroutine spawns
 * good, bad and combo candies on separate timers and counts the clicks each candy reports back,
 * keeping the score, combo and timer text on the view up to date. The round ends when the
 * configured duration runs out or when enough bad candies are clicked. Either way, the coins are
 * stored on the shared settings as the good count times the combo count, input stops, and the end
 * signal is dispatched. The close signal destroys any candies still tracked, and Reset runs on
 * register and on each enable so counters and texts start fresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using ValraRia.Utilities;
using Random = UnityEngine.Random;

namespace CandyCatch
{
	public class CandyCatchGameMediator : MiniGameMediator
	{
		[Inject]
		public CandyCatchGameView View { get; set; }

		[Inject]
		public CandyCatchGameSettings Settings { get; set; }

		[Inject]
		public OpenCandyCatchGameSignal OnOpenGame { get; set; }

		[Inject]
		public PlayCandyCatchGameSignal PlayGameSignal { get; set; }

		[Inject]
		public EndCandyCatchGameSignal EndGameSignal { get; set; }

		[Inject]
		public CloseCandyCatchGameSignal CloseGameSignal { get; set; }

		/// <summary>
		/// Seconds between spawns of each kind, set to the reciprocal of the per-second rates: a
		/// rate of 2 gives 0.5 s. A zero rate gives float infinity, so that kind never spawns.
		/// </summary>
		private float goodCandyTime;
		private float badCandyTime;
		private float comboCandyTime;

		private int goodCandyCount = 0;
		private int badCandyCount = 0;
		/// <summary>
		/// Reset sets this to 1, so with no combo clicks the coin total equals the good count.
		/// </summary>
		private int comboCandyCount;
		/// <summary>
		/// Set when the round ends; any later candy click is answered with false, so it neither
		/// scores nor animates.
		/// </summary>
		private bool stopInput = false;

		/// <summary>
		/// Four horizontal (min, max) ranges passed to Random.Range when placing a candy, filled
		/// from the view's SpawnWidth in OnStartupFinished.
		/// </summary>
		private Vector2[] spawnAreas = new Vector2[4];
		/// <summary>
		/// Every spawned candy, kept so Cleanup can destroy them; candies may already have
		/// destroyed themselves, which is why Cleanup checks for null.
		/// </summary>
		private Queue<GameObject> CandyObjs = new Queue<GameObject>();

		public override void OnRegister()
		{
			base.OnRegister();
			PlayGameSignal.AddListener(this.StartGame);
			CloseGameSignal.AddListener(this.Cleanup);
			Reset();
		}

		public override void OnRemove()
		{
			PlayGameSignal.RemoveListener(this.StartGame);
			CloseGameSignal.RemoveListener(this.Cleanup);
			base.OnRemove();
		}

		public override void OnEnabled()
		{
			View.WindowViewObj.transform.localPosition = Vector3.zero;
			Reset();
			OnOpenGame.Dispatch();
		}

		public override void OnStartupFinished()
		{
			// Spawn intervals and spawn areas are computed here, so this must run before
			// StartGame.
			goodCandyTime = 1f / Settings.GoodCandyRate;
			badCandyTime = 1f / Settings.BadCandyRate;
			comboCandyTime = 1f / Settings.ComboCandyRate;

			spawnAreas[0] = new Vector2(View.SpawnWidth.x, View.SpawnWidth.x/2);
			spawnAreas[1] = new Vector2(View.SpawnWidth.x/2, 0);
			spawnAreas[2] = new Vector2(0f, View.SpawnWidth.y/2);
			spawnAreas[3] = new Vector2(View.SpawnWidth.y/2, View.SpawnWidth.y);

			// If the window object yields no settings, the parents are searched; the settings
			// found are handed to the manager to attach the mini-game UI.
			if(View.WindowViewObj.GetComponent<IMiniGameSettings>(ref minigameSettings) == null)
			{
				this.GetComponentInParent<IMiniGameSettings>(ref minigameSettings);
			}

			if(minigameSettings != null)
			{
				this.MiniGamesManager.AttachMinigameUI(minigameSettings, View.WindowViewObj);	
			}

			Canvas cachedCanvas = GetComponent<Canvas>();
			if (cachedCanvas)
			{
				cachedCanvas.enabled = true;
			}
		}

		private void Reset()
		{
			goodCandyCount = 0;
			badCandyCount = 0;
			comboCandyCount = 1;
			View.CandiesCaughtText.text = goodCandyCount.ToString();
			View.BadCandiesCaughtText.text = badCandyCount.ToString();
			View.ComboText.text = comboCandyCount.ToString();

			// Shows the full duration on the timer before the round starts.
			ParseTime(Settings.GameDuration);
		}

		public void StartGame()
		{
			// Only the tracking queue is cleared here; it does not destroy candies.
			CandyObjs.Clear();
			stopInput = false;
			StartCoroutine(GameTime());
		}

		private void SpawnCandy(CandyType type)
		{
			GameObject prefab = View.GoodCandyPrefab;
			switch (type)
			{
				case CandyType.Good:
					prefab = View.GoodCandyPrefab;
					break;
				case CandyType.Bad:
					prefab = View.BadCandyPrefab;
					break;
				case CandyType.Combo:
					prefab = View.ComboCandyPrefab;
					break;
			}

			int ind = UnityEngine.Random.Range(0, spawnAreas.Length);
			// Scales fall speed to canvas height: a canvas 1440 tall gives 720/1440 = 0.5, halving
			// the random speed.
			float ratio = 720f / View.MainCanvas.rect.height;
			GameObject cT = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			cT.transform.SetParent(View.CandyHolder);
			cT.transform.localScale = Vector3.one;
			cT.transform.localPosition = new Vector3(Random.Range(spawnAreas[ind].x, spawnAreas[ind].y), View.SpawnHeight, 0);
			cT.GetComponent<CandyPiece>().Speed = Random.Range(Settings.MinCandySpeed, Settings.MaxCandySpeed) * ratio;
			cT.GetComponent<CandyPiece>().RotateSpeed = Random.Range(Settings.MinCandyRotSpeed, Settings.MaxCandyRotSpeed);
			cT.GetComponent<CandyPiece>().Setup(OnCandyClick);
			CandyObjs.Enqueue(cT);
		}

		IEnumerator GameTime()
		{
			float timer = 0;
			float goodCandyTimer = 0;
			float badCandyTimer = 0;
			float comboCandyTimer = 0;

			// Spawn checks come before adding deltaTime, and each timer resets to 0 instead of
			// subtracting. So at most one candy of each kind spawns per frame, however long the
			// frame was.
			while (timer < Settings.GameDuration)
			{
				if (goodCandyTimer >= goodCandyTime)
				{
					SpawnCandy(CandyType.Good);
					goodCandyTimer = 0;
				}

				if (badCandyTimer >= badCandyTime)
				{
					SpawnCandy(CandyType.Bad);
					badCandyTimer = 0;
				}

				if (comboCandyTimer >= comboCandyTime)
				{
					SpawnCandy(CandyType.Combo);
					comboCandyTimer = 0;
				}

				timer += Time.deltaTime;
				goodCandyTimer += Time.deltaTime;
				badCandyTimer += Time.deltaTime;
				comboCandyTimer += Time.deltaTime;
				// The final deltaTime can overshoot the duration, so the display is clamped at 0.
				if(Settings.GameDuration - timer < 0)
				{
					ParseTime(0);
				}
				else
				{
					ParseTime(Settings.GameDuration - timer);
				}


				yield return null;
			}
			// For example, 12 good candies with a combo count of 3 store 36 coins.
			Settings.CurrentCoins = goodCandyCount * comboCandyCount;
			stopInput = true;
			EndGameSignal.Dispatch();
		}

		public void OnCandyClick(CandyType type, UnityEngine.Events.UnityAction<bool> callBack)
		{
			if (stopInput)
			{
				callBack.Invoke(false);
				return;
			}

			switch (type)
			{
				case CandyType.Good:
					goodCandyCount++;
					View.CandiesCaughtText.text = goodCandyCount.ToString();
					break;
				case CandyType.Bad:
					badCandyCount++;
					View.BadCandiesCaughtText.text = badCandyCount.ToString();
	
					View.ScreenShakeAnimation.Play();
					// Reaching CandiesToLose ends the round early, inside the click that hit the
					// limit.
					if (badCandyCount >= Settings.CandiesToLose)
					{
						ForceEndGame();
					}
	
					break;
				case CandyType.Combo:
					comboCandyCount++;
					View.ComboText.text = comboCandyCount.ToString();
					break;
			}
			// Every accepted click gets true, including the one that ended the game.
			callBack.Invoke(true);
		}

		private void ForceEndGame()
		{
			Settings.CurrentCoins = goodCandyCount * comboCandyCount;
			stopInput = true;
			// Stopping GameTime keeps it from storing coins and dispatching the end signal a
			// second time.
			StopAllCoroutines();
			EndGameSignal.Dispatch();
		}

		public void Cleanup()
		{
			while (CandyObjs.Count > 0)
			{
				GameObject go = CandyObjs.Dequeue();
				if (go != null)
				{
					Destroy(go);
				}
			}
		}

		private void ParseTime(float time)
		{
			// Sends the seconds left to the view's timer renderer.
			View.TimerToTextRenderer.SetTimer(time, false);
		}
	}
}
