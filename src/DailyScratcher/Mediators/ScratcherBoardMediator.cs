/*
 * Runs the scratch board. It deals prize data onto the view's elements, counts how many of each
 * prize are revealed, and decides between a win and a loss. It reacts to DailyScratcherService
 * events: unlocking re-deals the board, a reveal updates the counts, and a processed element
 * checks for a match or for exhausted chances. A win pulses the matching icons, credits currency
 * through a PlayFab cloud script, shows and hides the winner panel, re-deals the board and locks
 * the game. A loss locks the game directly. Both paths start the cooldown through EndGame.
 * Clicking an element only makes it the service's current element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DailyScratcher.API;
using DailyScratcher.Services;
using DailyScratcher.Views;
using Zalvelix.ZalneZo.Utility;
using PlayFab;
using PlayFab.ClientModels;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ValraRia.API;
using ValraRia.Utilities;
using Random = UnityEngine.Random;

namespace DailyScratcher.Mediators
{
    public class ScratcherBoardMediator : Mediator
    {
        [Inject]
        public ScratcherBoardView View { get; set; }
        [Inject]
        public DailyScratcherService Service { get; set; }
        [Inject]
        public AccountService Account { get; set; }
        [Inject]
        public PlayFabDataStore PlayFabDataStore { get; set; }

        Coroutine hintHandle;
        Coroutine awardHandle;

        private int revealedIcons = 0;
        private Dictionary<Button, UnityAction> bindedCallbacks = new Dictionary<Button, UnityAction>();
        private List<Transform> transformsToPulse = new List<Transform>();
        private PulseAnimator awardPulser = new PulseAnimator() { minPulse = new Vector3(0.75f, 0.75f, 1) };

        public override void OnRegister()
        {
            base.OnRegister();

            // Removing every handler before adding it means that registering twice never
            // subscribes a handler twice.
            Service.OnLockStateChange.RemoveListener(OnLockChange);
            Service.openGame -= OnOpened;
            Service.onSetElementRevealed -= SetShowElement;
            Service.onProcessElement -= OnProcessElement;

            Service.OnLockStateChange.AddListener(OnLockChange);
            Service.openGame += OnOpened;
            Service.onSetElementRevealed += SetShowElement;
            Service.onProcessElement += OnProcessElement;

            for (int i = 0; i < View.elements.Count; i++)
            {
                var element = View.elements[i];
                element.coverImage.sprite = View.CoverSprite;
                element.coverImage.enabled = true;
                element.awardText.text = string.Empty;
                // Copies the index so each lambda captures its own value instead of the shared
                // loop variable.
                int closureIndex = i;

                var callback = new UnityAction(() => { OnClickElement(closureIndex); });
                // Each delegate is stored per button so that OnRemove can remove exactly the
                // listener it added.
                bindedCallbacks[element.button] = callback;
                element.button.onClick.AddListener(callback);
            }

            // Applies the current lock state once at start-up. If the game is unlocked, this deals
            // a fresh board.
            OnLockChange(Service.Locked);
        }

        public override void OnRemove()
        {
            foreach (var tuple in bindedCallbacks)
            {
                var button = tuple.Key;
                var callback = tuple.Value;
                button.onClick.RemoveListener(callback);
            }
            Service.OnLockStateChange.RemoveListener(OnLockChange);
            Service.openGame -= OnOpened;
            Service.onSetElementRevealed -= SetShowElement;
            Service.onProcessElement -= OnProcessElement;
            base.OnRemove();
        }

        private void OnLockChange(bool locked)
        {
            View.boardCanvasGroup.interactable = !locked;
            if (!locked)
            {
                awardPulser.UnLoad();
                SpawnElements();
            }
        }

        /// <summary>
        /// Unity calls this every frame; it drives the pulse animation of the winning icons.
        /// </summary>
        private void Update()
        {
            awardPulser.Update();
        }

        private void SetCloseButton(bool enable)
        {
            var closes = View.CloseGameButtons;
            for (int i = 0; i < closes.Count; i++)
            {
                var closeButton = closes[i];
                if (!closeButton) continue;
                closeButton.interactable = enable;
            }
        }

        /// <summary>
        /// Reveal count per prize type, keyed by the spawn data reference. It is cleared on every
        /// deal.
        /// </summary>
        private Dictionary<ScratcherSpawnData, int> revealedElements = new Dictionary<ScratcherSpawnData, int>();
        /// <summary>
        /// Fills the pool in two steps. First it adds minSpawnCount guaranteed copies of each type,
        /// then it fills the remaining slots by weighted roll. Example: with weights 1 and 3, the
        /// total is 4. A roll of 2.5 becomes 1.5 after subtracting the first weight and -1.5 after
        /// the second, so the second type is chosen. The assignment loop reads one pool entry per
        /// element.
        /// </summary>
        private void SpawnElements()
        {
            revealedIcons = 0;
            var spawnPool = new List<ScratcherSpawnData>();

            float totalWeight = 0;
            for (int i = 0; i < Service.spawnData.Length; i++)
            {
                var data = Service.spawnData[i];
                totalWeight += data.spawnWeight;
                for (int j = 0; j < data.minSpawnCount; j++)
                    spawnPool.Add(data);
            }

            for (int i = spawnPool.Count; i < View.elements.Count; i++)
            {
                var weightedChance = Random.Range(0f, totalWeight);
                for (int j = 0; j < Service.spawnData.Length; j++)
                {
                    var data = Service.spawnData[j];

                    weightedChance -= data.spawnWeight;
                    if (weightedChance < 0)
                    {
                        spawnPool.Add(data);
                        break;
                    }
                }
            }

            spawnPool.Shuffle();

            revealedElements.Clear();
            for (int i = 0; i < View.elements.Count; i++)
            {
                var element = View.elements[i];

                var data = spawnPool[i];
                element.scratcherData = data;
                element.show = false;
                element.coverImage.enabled = true;

                element.awardImage.sprite = element.scratcherData.revealedImage;
                // Assigning a Sprite to a bool uses Unity's null check, so the award image shows
                // only when a sprite exists.
                element.awardImage.enabled = element.awardImage.sprite;

                element.awardText.text = element.scratcherData.revealText;
                element.awardText.enabled = true;
            }

            SetCloseButton(true);
        }

        private void OnOpened()
        {
            OnLockChange(Service.Locked);
            // Each time the game opens, the winner panel starts fully transparent and scaled to
            // zero width and height.
            View.WinnerTransform.alpha = 0;
            View.WinnerTransform.transform.localScale = new Vector3(0, 0, 1);
        }

        /// <summary>
        /// Example: with minMatchCount 3 and three of this prize already revealed, the game is won.
        /// Otherwise, once the number of revealed elements reaches maxChances, the game locks and
        /// the cooldown starts. When neither holds, the player picks again. The win path does not
        /// lock here; WinGameRoutine locks after its animation.
        /// </summary>
        private void OnProcessElement(ScratcherElement element)
        {
            int revealCount = 0;
            revealedElements.TryGetValue(element.scratcherData, out revealCount);
            if (revealCount >= element.scratcherData.minMatchCount)
            {
                this.RestartCoroutine(WinGameRoutine(element.scratcherData), ref awardHandle);
                return;
            }
            else if (revealedIcons >= Service.maxChances)
            {
                SetCloseButton(true);
                Service.SetLockGame(true);
                EndGame();
            }
        }

        private void OnClickElement(int elementIndex)
        {
            var element = View.elements[elementIndex];

            // A revealed element cannot become the current element again.
            if (element.show) return;

            Service.currentElement = element;
        }

        private void SetShowElement(ScratcherElement element, bool show)
        {
            element.show = show;
            element.awardImage.enabled = element.awardImage.sprite;
            element.awardText.enabled = true;

            element.coverImage.enabled = !show;

            // Recounts all revealed elements rather than incrementing, so repeated calls for the
            // same element keep the total right. The per-prize count, by contrast, moves by one
            // and is floored at zero.
            revealedIcons = 0;
            int count = View.elements.Count;
            for (int i = 0; i < count; i++)
            {
                if (View.elements[i].show) revealedIcons++;
            }

            int currentReveals = 0;
            revealedElements.TryGetValue(element.scratcherData, out currentReveals);
            currentReveals = show ? currentReveals + 1 : currentReveals - 1;
            revealedElements[element.scratcherData] = Mathf.Max(0, currentReveals);

            // Once any element is revealed, the close buttons stay disabled until the game ends or
            // the board is re-dealt.
            if (show) SetCloseButton(false);
        }

        /// <summary>
        /// The cooldown is saved before any reward or animation, and the board is made
        /// non-interactive first. The routine then shows the panel, waits AwardDuration and hides
        /// the panel again. Re-dealing re-enables the close buttons, and the game locks last.
        /// Because it starts through awardHandle, a later win restarts the routine.
        /// </summary>
        private IEnumerator WinGameRoutine(ScratcherSpawnData PrizeData)
        {
            View.boardCanvasGroup.interactable = false;
            EndGame();

            AwardPrize(PrizeData);
            yield return StartCoroutine(InterpolateRoutine(1));
            yield return new WaitForSeconds(View.AwardDuration);

            yield return StartCoroutine(InterpolateRoutine(0));

            SpawnElements();
            awardPulser.UnLoad();

            Service.SetLockGame(true);
            SetCloseButton(true);
        }

        private void AwardPrize(ScratcherSpawnData scratcherData)
        {
            awardPulser.UnLoad();
            transformsToPulse.Clear();
            for (int i = 0; i < View.elements.Count; i++)
            {
                var element = View.elements[i];
                if (element.scratcherData != scratcherData) continue;
                transformsToPulse.Add(element.awardImage.transform);
            }
            awardPulser.Load(transformsToPulse, 3);

            // The server receives the absolute award amount. The local balance changes by
            // currencyAward only inside the success callback, and the signal then notifies
            // listeners. Errors go to the shared PlayFab handler.
            var request = new ExecuteCloudScriptRequest
            {
                FunctionName = "UpdateUserCurrency",
                FunctionParameter = new Dictionary<string, object>
                {
                    {
                        "Action",
                        "add"
                    },

                    {
                        "Amount",
                        Mathf.Abs(scratcherData.currencyAward)
                    }
                },
                GeneratePlayStreamEvent = true,
            };

            PlayFabClientAPI.ExecuteCloudScript(request, result =>
            {
                PlayFabDataStore.VirtualCurrency[scratcherData.currencyType] += scratcherData.currencyAward;
                Account.VirtualCurrencyChangedSignal.Dispatch();
            }, PlayFabErrorHandler.HandlePlayFabError);
        }

        /// <summary>
        /// Alpha moves toward the target at 1/duration per second, and the scale is derived from
        /// alpha through Back interpolation. Example: with a duration of 0.4 s, a full fade takes
        /// about 0.4 s. The loop is also capped at twice the duration, 0.8 s, before both values
        /// snap to the target.
        /// </summary>
        private IEnumerator InterpolateRoutine(float target)
        {
            var closeState = new Vector3(0, 0, 1);
            var openState = Vector3.one;
            var lerpType = InterpelationType.Back;
            float duration = View.AwardRevealHideDuration;
            var timecap = duration * 2f;
            while (duration > float.Epsilon && Mathf.Abs(View.WinnerTransform.alpha - target) > float.Epsilon && timecap > 0f)
            {
                timecap -= Time.deltaTime;
                View.WinnerTransform.alpha = Mathf.MoveTowards(View.WinnerTransform.alpha, target, Time.deltaTime / duration);
                View.WinnerTransform.transform.localScale = Interpelation.Interpelate(closeState, openState, View.WinnerTransform.alpha, lerpType);
                yield return null;
            }
            View.WinnerTransform.alpha = target;
            View.WinnerTransform.transform.localScale = Interpelation.Interpelate(closeState, openState, View.WinnerTransform.alpha, lerpType);
        }

        /// <summary>
        /// The cooldown deadline is the local time plus CooldownTimeSpan. Invoking updateTimer
        /// makes timer listeners pick up the new deadline before it is saved.
        /// </summary>
        private void EndGame()
        {
            var timestamp = Service.CooldownTimeSpan.ToTimeSpan();
            Service.coolDownTimer = DateTime.Now + timestamp;
            Service.updateTimer();
            Service.Save();
        }
    }
}
