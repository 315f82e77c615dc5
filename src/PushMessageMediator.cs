/*
 * Shows a modal message window from two sources, a PopUpMessageSignal carrying a PopUpMessage and
 * the push notification service's message event, both writing title and body into the same view
 * and revealing it. The close button only hides InnerContent, so the next message reuses the
 * window.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using strange.extensions.pool.api;
using UnityEngine.UI;

public class PopUpMessage
{
    public string Title;
    public string Body;
}

public class PopUpMessageSignal : strange.extensions.signal.impl.Signal<PopUpMessage>
{
}

public class PushMessageMediator : WindowMediator
{
    [Inject]
    public PushMessageView View { get; set; }
    [Inject]
    public HideWindowSignal HideWindowSignal { get; set; }
    [Inject]
    public PushNotificationsService PushNotificationsService { get; set; }
    [Inject]
    public PopUpMessageSignal PopUpMessageSignal { get; set; }

    public override void OnRegister()
    {
        View.CloseButton.onClick.AddListener(CloseButtonOnClick);

        PopUpMessageSignal.AddListener(OnPopUpMessage);
        // A plain C# event, so it is unsubscribed in OnRemove to stop the service calling into a
        // removed mediator.
        PushNotificationsService.OnMessageReceivedEvent += PushNotification;

        base.OnRegister();
    }

    public override void OnRemove()
    {
        View.CloseButton.onClick.RemoveListener(CloseButtonOnClick);

        PopUpMessageSignal.RemoveListener(OnPopUpMessage);
        PushNotificationsService.OnMessageReceivedEvent -= PushNotification;
        base.OnRemove();
    }

    private void OnPopUpMessage(PopUpMessage message)
    {
        View.Title.text = message.Title;
        View.Body.text = message.Body;
        View.InnerContent.SetActive(true);

    }

    private void PushNotification(string a_title, string a_body)
    {
        View.Title.text = a_title;
        View.Body.text = a_body;
        View.InnerContent.SetActive(true);
    }
    

    private void CloseButtonOnClick()
    {
        View.InnerContent.SetActive(false);
    }
}
