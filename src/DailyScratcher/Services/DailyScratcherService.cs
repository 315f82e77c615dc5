/*
 * Holds the daily scratcher minigame's settings and cooldown and connects them to PlayFab and
 * in-app purchases. Load fills the settings from the shared minigame title data and reads the
 * saved cooldown timestamp from the player's user data, and Save writes that timestamp back as a
 * tick count. Open decides the lock state from the cooldown, listens for granted virtual goods and
 * consumes any buyout item already in the inventory; Close stops listening. A successful consume
 * resets the cooldown to now, calls updateTimer and saves, while the Action fields let views react
 * to opening, closing and element changes.
 */
using Zalvelix.Extensions;
using PlayFab;
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityIAPPlugin;
using ValraRia.Events;
using ValraRia.Extensions;
using ValraRia.Utilities;

namespace DailyScratcher.Services
{
    using API;
    public class DailyScratcherService : MonoBehaviour
    {
        [SerializeField]
        public string MinigameTitle = "DailyScratcher";
        public ScratcherSpawnData[] spawnData;
        public int maxChances = 3;
        /// <summary>
        /// Local time until which the game stays locked; Load replaces it with the saved value when
        /// one exists.
        /// </summary>
        public DateTime coolDownTimer;
        /// <summary>
        /// Built in Load from the title data's tick count, keeping days down to milliseconds.
        /// </summary>
        public SerialiableTimeSpan CooldownTimeSpan;
        public BoolEvent OnLockStateChange;
        public float revealPercentageThreshold = 0.1f;
        [SerializeField]
        private UnityEvent OnSelectionChange;

        [Inject]
        public UserVirtualGoodGrantedSignal UserVirtualGoodGrantedSignal { get; set; }

        [Inject]
        public PlayFabDataStore PlayFabDataStore { get; set; }

        [Inject]
        public UnityIAPSettingsModel UnityIAPSettingsModel { get; set; }

        [Inject]
        public UnityIAPService UnityIAPService { get; set; }

        public string TimerName
        {
            get => m_timerName; 
            set => m_timerName = value;
        }

        /// <summary>
        /// Starts locked; Open recomputes it from the cooldown and SetLockGame overrides it.
        /// </summary>
        [SerializeField]
        private bool m_locked = true;

        public string PurchaseProductName
        {
            get => m_purchaseProductName;
            set
            {
                m_purchaseProductName = value;
            }
        }

        /// <summary>
        /// Open and SetLockGame write the backing field directly, and only SetLockGame raises
        /// OnLockStateChange, so listeners do not hear about Open's recomputation.
        /// </summary>
        public bool Locked
        {
            get => m_locked;
            private set
            {
                m_locked = value;
            }
        }
        [ValraRia.Attributes.ReadOnly,SerializeField]
        private ScratcherElement m_currentElement;

        public ScratcherElement currentElement
        {
            get => m_currentElement; 
            
            set
            {
                // OnSelectionChange fires only when TrySetProperty reports that it stored the
                // value.
                if (this.TrySetProperty<ScratcherElement>(ref m_currentElement, value))
                {
                    OnSelectionChange.Invoke();
                }
            }
        }
        private string m_timerName = "DailyScratcherTimer";
        /// <summary>
        /// These static requests are shared by every instance and call. ProcessForRetry overwrites
        /// all three item fields, and Save clears Data before filling it, so earlier values never
        /// carry into a request.
        /// </summary>
        private static ConsumeItemRequest itemRequest = new ConsumeItemRequest();
        private static UpdateUserDataRequest updateUserData = new UpdateUserDataRequest() { Data = new Dictionary<string, string>() };


        [SerializeField]
        private string m_purchaseProductName  = "ScratcherBuyout";

        public Action openGame;
        public Action onCloseGame;
        /// <summary>
        /// OnConsumeRetryResponse calls this without a null check, so it must be assigned before
        /// any buyout consume completes.
        /// </summary>
        public Action updateTimer;
        public Action<ScratcherElement, bool> onSetElementRevealed;
        public Action<ScratcherElement> onProcessElement;


        private void Awake()
        {
            // Starting at now means Open finds no remaining cooldown until Load reads a saved
            // value.
            coolDownTimer = DateTime.Now;
        }

        public void SetLockGame(bool @lock)
        {
            m_locked = @lock;
            OnLockStateChange.Invoke(@lock);
        }

        /// <summary>
        /// Starts a purchase only while locked, and only when the IAP settings list a product whose
        /// ID equals PurchaseProductName. The granted item then reaches ProcessForRetry through the
        /// signal that Open subscribes to.
        /// </summary>
        public void RetryGame()
        {
            if (!Locked)
                return;

            var product = UnityIAPSettingsModel.Products.Find(x => x.ProductId == PurchaseProductName);

            if(product != null)
            {
                UnityIAPService.BuyProduct(product);
            }
        }

        public void Open()
        {
            // Locks while the cooldown lies in the future. With coolDownTimer 30 seconds ahead,
            // TotalSeconds is 30 and the game locks; at or past that time it unlocks.
            m_locked = (coolDownTimer - DateTime.Now).TotalSeconds > 0;

            // Subscribing catches buyouts granted while the game is open, and the direct call
            // consumes one already in the inventory.
            this.UserVirtualGoodGrantedSignal.AddListener(ProcessForRetry);
            ProcessForRetry();
            this.openGame?.Invoke();
        }
        public void Close()
        {
            this.onCloseGame?.Invoke();

            this.UserVirtualGoodGrantedSignal.RemoveListener(ProcessForRetry);
        }
        /// <summary>
        /// Title data is read first because it may change TimerName, the key then used to look up
        /// the cooldown in user data. Missing keys leave the current values in place.
        /// </summary>
        public void Load(PlayFabDataStore datastore)
        {
            if (datastore.TitleData.TryGetValue("Minigames_Title_Data", out string scratcherTitleData))
            {
                Dictionary<string, ScratcherPDF> scratcherDict = JsonWrapperExtensions.PlayfabJsonToObject<Dictionary<string, ScratcherPDF>>(scratcherTitleData);

                ScratcherPDF scp = null;
                if(scratcherDict.TryGetValue(this.MinigameTitle, out scp))
                {
                    this.CooldownTimeSpan = new SerialiableTimeSpan(scp.RetryCooldownTicks);
                    this.spawnData = scp.SpawnData;
                    this.maxChances = scp.MaxScratchChances;
                    this.revealPercentageThreshold = scp.RevealThreshold;

                    this.TimerName = scp.PlayerTimerFieldName;
                    this.m_purchaseProductName = scp.purchaseProductName;
                }
            }
            if (datastore.UserData.TryGetValue(this.TimerName, out UserDataRecord userdatarecord))
            {
                // The stored value is the JSON form of a DateTime tick count, the same number Save
                // writes.
                coolDownTimer = new DateTime(JsonWrapperExtensions.PlayfabJsonToObject<long>(userdatarecord.Value));
            }
        }


        public void Save()
        {
            // Creates and caches a record when none exists, so the local store mirrors what is
            // sent.
            if (!this.PlayFabDataStore.UserData.TryGetValue(this.TimerName, out var userData) || userData == null)
            {
                userData = new UserDataRecord();
                this.PlayFabDataStore.UserData[this.TimerName] = userData;
            }
            updateUserData.Data.Clear();
            // This single assignment writes the tick string to both the local record and the
            // request.
            updateUserData.Data[this.TimerName] = userData.Value = coolDownTimer.Ticks.ToString();

            // There is no success callback, and failures go to PlayFabErrorHandler; the local
            // record is already updated either way.
            PlayFabClientAPI.UpdateUserData(updateUserData, null, PlayFabErrorHandler.HandlePlayFabError);
        }

        public void AddOnSelectionChange(UnityAction call)
        {
            OnSelectionChange.AddListener(call);
        }
        public void RemoveOnSelectionChange(UnityAction call)
        {
            OnSelectionChange.RemoveListener(call);
        }
        public void SetElementRevealed(ScratcherElement element,bool revealed)
        {
            onSetElementRevealed?.Invoke(element, revealed);
        }
        public void ProcessElement(ScratcherElement element)
        {
            onProcessElement?.Invoke(element);
        }

        /// <summary>
        /// The inventory is keyed by the buyout product name. When an item exists, one unit is
        /// consumed; otherwise nothing happens.
        /// </summary>
        private void ProcessForRetry()
        {
            if (this.PlayFabDataStore.UserInventory.TryGetValue(this.m_purchaseProductName, out ItemInstance item))
            {
                itemRequest.ConsumeCount = 1;
                itemRequest.ItemInstanceId = item.ItemInstanceId;
                itemRequest.CharacterId = string.Empty;
                PlayFabClientAPI.ConsumeItem(itemRequest, OnConsumeRetryResponse, PlayFabErrorHandler.HandlePlayFabError);
            }
        }

        private void OnConsumeRetryResponse(ConsumeItemResult result)
        {
            // Resetting to now leaves zero remaining cooldown, so the next Open unlocks the game.
            coolDownTimer = DateTime.Now;
            this.updateTimer();
            Save();
        }
    }
}

/// <summary>
/// Shape of one entry in the minigame title data JSON. Its initialisers give a one-day cooldown,
/// three chances, and the default timer key and product name.
/// </summary>
[Serializable]
public class ScratcherPDF
{
    public DailyScratcher.API.ScratcherSpawnData[] SpawnData;
    public int MaxScratchChances = 3;
    public long RetryCooldownTicks = TimeSpan.FromDays(1).Ticks;
    public float RevealThreshold = 0.85f;
    public string PlayerTimerFieldName = "DailyScratcherTimer";
    public string purchaseProductName = "ScratcherBuyout";
}
