/*
 * Turns a click on a store item's buy button into StoreStartPurchaseSignal with the view's ItemId,
 * plays a press sound, and locks the button for one second.
 */
using Zalvelix.AudioServices;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;

[System.Obsolete("This is no longer in use anymore")]
public class StoreItemMediator : Mediator
{
    [Inject] public StoreItemView View { get; set; }
    [Inject] public StoreStartPurchaseSignal StoreStartPurchaseSignal { get; set; }
    [Inject] public AudioService AudioService {get;set;}

    /// <summary>
    /// Cleared on each accepted click and set again by ButtonCooldown, so repeated clicks within
    /// the second are ignored.
    /// </summary>
    private bool canPress = true;

    public override void OnRegister()
    {
        View.BuyButton.onClick.AddListener(BuyOnClick);
    }

    public override void OnRemove()
    {
        View.BuyButton.onClick.RemoveListener(BuyOnClick);
        base.OnRemove();
    }

    private void BuyOnClick()
    {
        if(canPress == true)
        {
            Debug.Log("Click ON store item: " + View.ItemId);
            StoreStartPurchaseSignal.Dispatch(View.ItemId);

            AudioService.PlayPooledClip("Noise", "BUTTON_PRESS");

            View.BuyButton.interactable = false;
            canPress = false;
            // Invoke finds the method by its name string, so this string must match ButtonCooldown
            // if that method is renamed.
            Invoke("ButtonCooldown", 1f);
        }
    }

    void ButtonCooldown()
    {
        View.BuyButton.interactable = true;
        canPress = true;
    }
}
