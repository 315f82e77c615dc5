/*
 * Drives a help menu with four tabs: help, paytable, leveling and boosts. On startup it fills the
 * view from settings and shows the help tab. Each tab handler shows exactly one panel, and makes
 * that tab's button non-interactable with the deactivated text color. The other buttons stay
 * clickable with the active color. Other code opens a given tab through OpenHelpMenu. Window show
 * and hide requests are dispatched by name through the shared show and hide signals.
 */
using Zalvelix;
using Obvelor;
using strange.extensions.mediation.impl;

public class HelpMenuMediator : Mediator
{
    [Inject]
    public IUtilityService Utilites { get; set; }

    [Inject]
    public HelpMenuView HelpMenuView { get; set; }

    [Inject]
    public HideWindowSignal HideWindowSignal { get; set; }

    [Inject]
    public CoreSlotsSettings CoreSlotsSettings { get; set; }

    [Inject]
    public HelpMenuSettings HelpMenuSettings { get; set; }

    [Inject]
    public StartupFinishedSignal StartupFinishedSignal { get; set; }

    [Inject]
    public OpenHelpMenuSignal OpenHelpMenuSiganl { get; set; }

    [Inject]
    public ShowWindowSignal ShowWindowSignal { get; set; }

    /// <summary>
    /// Every listener added here has a matching removal in OnRemove, so the two lists must stay in
    /// step when buttons or signals are added.
    /// </summary>
    public override void OnRegister()
    {
        HelpMenuView.HelpButton.onClick.AddListener(PressHelp);
        HelpMenuView.PaytableButton.onClick.AddListener(PressPaytable);
        HelpMenuView.LeveleingButton.onClick.AddListener(PressLeveling);
        HelpMenuView.BoostsButton.onClick.AddListener(PressBoosts);
        HelpMenuView.BackButton.onClick.AddListener(OnBack);
        StartupFinishedSignal.AddListener(OnStartupFinished);
        OpenHelpMenuSiganl.AddListener(OpenHelpMenu);
        HideWindowSignal.AddListener(HideHomeMenu);
        HelpMenuView.LoginRegButton.onClick.AddListener(ShowLoginWindow);
        base.OnRegister();
    }

    public override void OnRemove()
    {
		HelpMenuView.HelpButton.onClick.RemoveListener(PressHelp);
        HelpMenuView.PaytableButton.onClick.RemoveListener(PressPaytable);
        HelpMenuView.LeveleingButton.onClick.RemoveListener(PressLeveling);
        HelpMenuView.BoostsButton.onClick.RemoveListener(PressBoosts);
        HelpMenuView.BackButton.onClick.RemoveListener(OnBack);
		StartupFinishedSignal.RemoveListener(OnStartupFinished);
        OpenHelpMenuSiganl.RemoveListener(OpenHelpMenu);
        HideWindowSignal.RemoveListener(HideHomeMenu);
        HelpMenuView.LoginRegButton.onClick.RemoveListener(ShowLoginWindow);

        base.OnRemove();
    }

    /// <summary>
    /// Reacts to any hide request but only acts when the home menu is the window being hidden,
    /// resetting the back button label.
    /// </summary>
    void HideHomeMenu(string window)
    {
        if (window == "HomeMenu")
        {
            HelpMenuView.BackButtonText.text = "Back";
        }
    }

    /// <summary>
    /// Hides the help window before asking for the login window, so both are never requested open
    /// at once.
    /// </summary>
    void ShowLoginWindow()
    {
        HideWindowSignal.Dispatch("HelpMenuWindow");
        ShowWindowSignal.Dispatch("LoginWindow");
    }

    /// <summary>
    /// Selects the tab first and then asks for this window to be shown, using the GameObject's name
    /// as the window key. A panel value matching none of the four branches still shows the window,
    /// leaving whichever tab was last selected.
    /// </summary>
    public void OpenHelpMenu(HelpMenuPanels panelType)
    {
        if (panelType == HelpMenuPanels.HELP)
        {
            PressHelp();
        }
        else if (panelType == HelpMenuPanels.PAYTABLE)
        {
			PressPaytable();
        }
		else if (panelType == HelpMenuPanels.LEVLEING)
        {
			PressLeveling();
        }
        else if (panelType == HelpMenuPanels.BOOSTS)
        {
            PressBoosts();
        }

        // The window key is the GameObject name, so renaming the object in the scene changes which
        // window this requests.
        ShowWindowSignal.Dispatch(gameObject.name);
    }

	/// <summary>
	/// The view is activated before payouts are generated and texts assigned, then the help tab is
	/// chosen as the starting state.
	/// </summary>
	public void OnStartupFinished()
	{
        HelpMenuView.gameObject.SetActive(true);
        HelpMenuView.GeneratePayouts(CoreSlotsSettings);

        HelpMenuView.HowToPlay.text = HelpMenuSettings.HowToPlayBody;
        HelpMenuView.WatchYourSkill.text = HelpMenuSettings.WatchYourSkillBody;
        HelpMenuView.HotStreak.text = HelpMenuSettings.HotStreakBody;

        HelpMenuView.BombBoostText.text = HelpMenuSettings.BombBoostBody;
		HelpMenuView.MultiBoostText.text = HelpMenuSettings.MultiBoostBody;

        HelpMenuView.LevelAndXPText.text = HelpMenuSettings.LevelingAndXPBody;
        HelpMenuView.PaylinesText.text = HelpMenuSettings.PaylinesBody;

        PressHelp();
    }

    /// <summary>
    /// Flips between only the help and paytable panels, based on whether help is currently active.
    /// The leveling and boost panels and the button states are left untouched.
    /// </summary>
    public void PressLeftArrow()
    {
        if (HelpMenuView.HelpPanel.activeSelf)
        {
			HelpMenuView.HelpPanel.SetActive(false);
            HelpMenuView.PaytablePanel.SetActive(true);
        }
        else
        {
			HelpMenuView.HelpPanel.SetActive(true);
            HelpMenuView.PaytablePanel.SetActive(false);
        }
    }

	/// <summary>
	/// Both arrows perform the same two-way flip, so direction makes no difference with only two
	/// panels in the cycle.
	/// </summary>
	public void PressRightArrow()
	{
        PressLeftArrow();
	}

    /// <summary>
    /// Resulting state: only HelpPanel is active, and the help button is disabled with
    /// DeactivatedTextColor while the other three stay clickable.
    /// </summary>
    public void PressHelp()
    {
        // Switch which buttons are interactive
        HelpMenuView.LevelingPanel.SetActive(false);
        HelpMenuView.BoostPanel.SetActive(false);
        HelpMenuView.HelpPanel.SetActive(true);
		HelpMenuView.PaytablePanel.SetActive(false);

        // This button and child text is already active, so we'll need to change the color to show its no longer active
        HelpMenuView.HelpButton.interactable = false;
        HelpMenuView.PaytableButton.interactable = true;
        HelpMenuView.LeveleingButton.interactable = true;
        HelpMenuView.BoostsButton.interactable = true;

        // Set Text Color
        HelpMenuView.HelpButtonText.color = CoreSlotsSettings.DeactivatedTextColor;
        HelpMenuView.PaytableButtonText.color = CoreSlotsSettings.ActiveTextColor;
        HelpMenuView.LeveleingButtonText.color = CoreSlotsSettings.ActiveTextColor;
        HelpMenuView.BoostsButtonText.color = CoreSlotsSettings.ActiveTextColor;
    }

    /// <summary>
    /// Same pattern as PressHelp, with the paytable panel shown and its button marked as the
    /// selected tab.
    /// </summary>
    public void PressPaytable()
    {
        // Switch which buttons are interactive
        HelpMenuView.LevelingPanel.SetActive(false);
        HelpMenuView.BoostPanel.SetActive(false);
        HelpMenuView.HelpPanel.SetActive(false);
        HelpMenuView.PaytablePanel.SetActive(true);

        HelpMenuView.HelpButton.interactable = true;
        HelpMenuView.PaytableButton.interactable = false;
        HelpMenuView.LeveleingButton.interactable = true;
        HelpMenuView.BoostsButton.interactable = true;

		// Set Text Color
		HelpMenuView.HelpButtonText.color = CoreSlotsSettings.ActiveTextColor;
		HelpMenuView.PaytableButtonText.color = CoreSlotsSettings.DeactivatedTextColor;
		HelpMenuView.LeveleingButtonText.color = CoreSlotsSettings.ActiveTextColor;
        HelpMenuView.BoostsButtonText.color = CoreSlotsSettings.ActiveTextColor;
    }

    /// <summary>
    /// Same pattern, with the boost panel shown and the boosts button marked as the selected tab.
    /// </summary>
    public void PressBoosts()
    {
        // Switch which buttons are interactive
        HelpMenuView.LevelingPanel.SetActive(false);
        HelpMenuView.BoostPanel.SetActive(true);
        HelpMenuView.HelpPanel.SetActive(false);
        HelpMenuView.PaytablePanel.SetActive(false);

		HelpMenuView.HelpButton.interactable = true;
		HelpMenuView.PaytableButton.interactable = true;
		HelpMenuView.LeveleingButton.interactable = true;
		HelpMenuView.BoostsButton.interactable = false;

		// Set Text Color
		HelpMenuView.HelpButtonText.color = CoreSlotsSettings.ActiveTextColor;
		HelpMenuView.PaytableButtonText.color = CoreSlotsSettings.ActiveTextColor;
		HelpMenuView.LeveleingButtonText.color = CoreSlotsSettings.ActiveTextColor;
		HelpMenuView.BoostsButtonText.color = CoreSlotsSettings.DeactivatedTextColor;
    }

    /// <summary>
    /// Same pattern, with the leveling panel shown. Here the interactable and color assignments are
    /// interleaved per button rather than grouped.
    /// </summary>
    public void PressLeveling()
    {
        // Switch which buttons are interactive
        HelpMenuView.LevelingPanel.SetActive(true);
        HelpMenuView.BoostPanel.SetActive(false);
        HelpMenuView.HelpPanel.SetActive(false);
        HelpMenuView.PaytablePanel.SetActive(false);

        HelpMenuView.HelpButton.interactable = true;
		HelpMenuView.HelpButtonText.color = CoreSlotsSettings.ActiveTextColor;
                
		HelpMenuView.PaytableButtonText.color = CoreSlotsSettings.ActiveTextColor;
		HelpMenuView.PaytableButton.interactable = true;

        HelpMenuView.LeveleingButton.interactable = false;
        HelpMenuView.LeveleingButtonText.color = CoreSlotsSettings.DeactivatedTextColor;

		HelpMenuView.BoostsButton.interactable = true;
        HelpMenuView.BoostsButtonText.color = CoreSlotsSettings.ActiveTextColor;

    }

    /// <summary>
    /// Puts the panels back to the help view before hiding, so the next time the window is shown it
    /// opens on the help panel. The tab buttons are not reset here.
    /// </summary>
    public void OnBack()
    {
        HelpMenuView.LevelingPanel.SetActive(false);
        HelpMenuView.BoostPanel.SetActive(false);
        HelpMenuView.HelpPanel.SetActive(true);
        HelpMenuView.PaytablePanel.SetActive(false);

        HelpMenuView.BackButtonText.text = "Back";

		HideWindowSignal.Dispatch("HelpMenuWindow");
    }
}
