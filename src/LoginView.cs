/*
 * Holds the references for the combined login and register window: one canvas group per panel,
 * their input fields, error texts and buttons, a terms toggle, link and URL, plus a dependency
 * asset, close button and lock-out object.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalvelix.Extensions.Services.Unity;

public class LoginView : WindowView
{
    public CanvasGroup LoginCanvasGroup;

	[Header("Login Panel")]
    public InputField LoginEmailInput;
    public InputField LoginPasswordInput;
	public Text LoginErrorText;
	public Button LoginButton;

    public Button GoToCreateAccountButton;

	[Header("Register Panel")]
    public string TermsURL;

    public CanvasGroup RegisterCanvasGroup;
    public InputField RegisterEmailInput;
    public InputField RegisterPasswordInput;
	public InputField RegisterFirstName;
	public InputField RegisterLastName;
	public Toggle TermsToggle;
	public Button TermsLink;
	public Text RegisterErrorText;
	public Button RegisterButton;
    public Button RegisterGoToLoginButton;

    [Header("Misc")]
	public DependencyFeatureData Dependency;
	public Button Close;
	public GameObject LockOut;
}
