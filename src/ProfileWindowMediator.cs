/*
 * Fills the profile window from the PlayFab data store and slot settings: display name, level,
 * favourite game image, player ID and biggest win. OnShow refreshes every field at once, and the
 * statistics and user-data signals refresh their parts again whenever new data arrives while the
 * mediator is registered. Both close controls hide the window through HideWindowSignal.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using strange.extensions.pool.api;
using UnityEngine.UI;
using Zalvelix.Extensions;
using Obnerex;

using TMPro;
using System.Linq;

using PlayFab;
using PlayFab.ClientModels;
using Firebase.Messaging;

public class ProfileWindowMediator : LobbyWindowMediator
{
    [Inject]
    public ProfileWindowView View { get; set; }

    [Inject]
    public HideWindowSignal HideWindowSignal { get; set; }
    [Inject]
    public PlayFabUserStatisticsLoadedSignal PlayFabUserStatisticsLoadedSignal{ get; set; }
    [Inject]
    public PlayFabUserDataLoadedSignal PlayFabUserDataLoadedSignal {get; set; }
    [Inject]
    public PlayFabDataStore PlayFabDataStore {get; set; }
    [Inject]
    public CoreSlotsSettings CoreSlotsSettings {get; set; }

    public override void OnRegister()
    {
        View.CloseButton.onClick.AddListener(Close);
        View.ModalButton.onClick.AddListener(Close);
        PlayFabUserStatisticsLoadedSignal.AddListener(OnPlayFabUserStatisticsLoaded);
        PlayFabUserDataLoadedSignal.AddListener(OnPlayFabUserDataLoaded);

        base.OnRegister();
    }

    public override void OnRemove()
    {
        View.CloseButton.onClick.RemoveListener(Close);
        View.ModalButton.onClick.RemoveListener(Close);
        PlayFabUserStatisticsLoadedSignal.RemoveListener(OnPlayFabUserStatisticsLoaded);
        PlayFabUserDataLoadedSignal.RemoveListener(OnPlayFabUserDataLoaded);
        base.OnRemove(); 
    }

    public override void OnShow()
    {

        OnPlayFabUserDataLoaded();
        OnPlayFabUserStatisticsLoaded();
        OnUserNameChanged();
        base.OnShow();
    }

    protected override void Close()
    {
        base.Close();
        HideWindowSignal.Dispatch("ProfileWindow");
    }

    private void OnUserNameChanged()
    {
        // A null or empty name is shown as Guest.
        if(string.IsNullOrEmpty(PlayFabDataStore.UserName))
        {
            View.UserName.text = "Guest";
        }
        else
        {
            View.UserName.text = PlayFabDataStore.UserName;
        }
    }

    private void OnPlayFabUserStatisticsLoaded()
    {
        // A player with no PlayerLevel statistic is shown as level 1.
        if(PlayFabDataStore.UserStatistics.ContainsKey("PlayerLevel"))
        {
            View.Level.text = PlayFabDataStore.UserStatistics["PlayerLevel"].ToString();
        }
        else
        {
            View.Level.text = "1";
        }
    }

    private Sprite GetFavoriteImage(string name)
    {
        // Sprites are looked up by game name under ButtonImages in Resources; a name with no
        // matching sprite makes Load return null, which leaves the image with no sprite.
        Sprite image = Resources.Load<Sprite>("ButtonImages/" + name);
        return image;
    }

    private void OnPlayFabUserDataLoaded()
    {
        string favoriteName = "SweetSlots";
        //Find favorite game from win info
        if(CoreSlotsSettings.FavoriteGame.Count > 0)
        {
            // iterate with linq and grab the highest value to signify the favorite name
            favoriteName = CoreSlotsSettings.FavoriteGame.Aggregate((l, r) => l.Value > r.Value ? l : r).Key;
        }
        
        View.FavoriteGameImage.sprite = GetFavoriteImage(favoriteName);

        // Device-only players are identified by their device ID, others by their player ID.
        if(Settings.DeviceOnlyAuth)
        {
            View.PlayerIdText.text = PlayFabDataStore.DeviceId;
        }
        else
        {
            View.PlayerIdText.text = Settings.PlayerId;
        }

        View.BiggestWin.text = CoreSlotsSettings.BiggestWin.ToString();
    }
}
