/*
 * Holds the terms-updated window's close and modal buttons, acceptance toggle, terms link and URL,
 * and lock-out object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TermsUpdatedView : WindowView
{
    public Button CloseButton;
    public Button ModalButton;

    public Toggle TermsToggle;
    public Button TermsLink;
    public string TermsURL;

    public GameObject LockOut;
}
