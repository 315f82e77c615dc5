using BE;
using Obvelor;
using PhotonPlayFab;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.injector.api;

/// <summary>
/// Shows you how to play this game! Has two buttons on the side for help and payouts for which button to show.
/// Assumes that you are looking at your current slot theme (symbols).
/// </summary>
public class HelpMenuView : View
{
    ///<summary>
    ///Title for help menu panel
    ///</summary>
    public Text HowToPlay; //assigned @ runtime
    ///<summary>
    ///Description of how to play
    ///</summary>
    public Text WatchYourSkill; //assigned @ runtime

    /// <summary>
    /// Child title for when hitting x number of times in a row boosts your amount of wins
    ///</summary>
    public Text HotStreak; //assigned @ runtime

    /// <summary>
    /// Back text, This will get selected differently in certain games...
    ///</summary>
    public Text BackButtonText;

    /// <summary>
    /// Text for the help menu explaining what the bomb boost does is arguable
    /// <see cref="HelpMenuSettings.BombBoostBody"/>
    ///</summary>    
    public Text BombBoostText;
    public Text MultiBoostText;
    public Text LevelAndXPText;
    public Text PaylinesText;

    #region OnClick buttons
    /// <summary>
    /// Onclick
    ///</summary>
    public Button BackButton;

    /// <summary>
    /// Onclick, This show different menus. Other games decide to name this back button differently.
    ///</summary>
    public Button LeftArrow;

    /// <summary>
    /// Onclick, This show different menus. Other games decide to name this back button differently.
    ///</summary>
    public Button RightArrow;
    public Button LeveleingButton;
    public Button BoostsButton;
    #endregion OnClick buttons

    public Text HelpButtonText;
    public Text PaytableButtonText;
    public Text LeveleingButtonText;
    public Text BoostsButtonText;

    public Button LoginRegButton;

    public GameObject PayoutTextPF;
    public GameObject SymbolsPF;

    //PANELS Button Changes panels.
    //"left" panel switches to page1
    public GameObject PaytablePanel;
    //"right" panel switches to page 2
    public GameObject HelpPanel;
    public GameObject BoostPanel;
    public GameObject LevelingPanel;

    //prefab baking
    public GameObject PayoutSymbols; //Table with Image's to bake prefabs onto
    public GameObject MatchColumn;
    public GameObject PlusSigns;//export 45...8ish symbols
    public GameObject TopSkill; //export 50?
    public GameObject MaxAwards;// 55 text

    ///<summary>
    ///Text color for showing you bets...
    ///</summary>
    public Color PayoutTextColor;
    public Color MaxAwardColor;

    #region External Updates
    [Inject] public CoreSlotsSettings CoreSlotsSettings { get; set; }
    [Inject] public IUtilityService Utilites { get; set; }
    [Inject] public SlotGameTheme Theme { get; set; }

    /// <summary>
    /// These aliases mean LeftArrow opens help and RightArrow opens the paytable.
    /// </summary>
    public Button HelpButton { get { return LeftArrow; } }
    public Button PaytableButton { get { return RightArrow; } }

    /// <summary>
    /// Fills the paytable with one row per payout ID, going from the last group and last ID to the
    /// first, and adds one cell each to the match, plus and top skill columns.
    /// </summary>
    public void GeneratePayouts(CoreSlotsSettings settings)
    {
        for (int payoutGroupIndex = settings.PayoutGroups.Count - 1; payoutGroupIndex >= 0; payoutGroupIndex--)
        {
            var group = settings.PayoutGroups[payoutGroupIndex];
            for (int payoutIDInGroupIDX = group.PayoutIDsInGroups.Length - 1; payoutIDInGroupIDX >= 0; payoutIDInGroupIDX--)
            {
                var payoutID = group.PayoutIDsInGroups[payoutIDInGroupIDX];
                // Payout IDs are used as indices into PayoutInfo, so each ID must be within that
                // array.
                var payoutInfo = settings.PayoutInfo[payoutID];
                bool showHelp = true;

                // The prefab is inactive while cloned so the copy's components do not start before
                // it is set up.
                SymbolsPF.SetActive(false);//needs to be false or else it throws errors because CoreSlots will be initialized at runtime?
                var cObj_Payoutrows = Instantiate(SymbolsPF, PayoutSymbols.transform) as GameObject;
                cObj_Payoutrows.transform.localScale = Vector3.one;
                cObj_Payoutrows.transform.SetAsLastSibling();
                var _PayoutRow = cObj_Payoutrows.GetComponent<PayoutRowView>();

                PayoutRowData _payoutRowData = new PayoutRowData()
                {
                    PayoutGroupID = payoutGroupIndex,
                    PayoutID = group.PayoutIDsInGroups[payoutIDInGroupIDX],
                    FontColor_Normal = new Color32(255, 231, 197, 255),
                    FontColor_Highlighted = new Color32(255, 231, 197, 255),
                    AmountFont = _PayoutRow.font
                };
                _PayoutRow.SymbolsTransform = (RectTransform)PayoutSymbols.transform;
                _PayoutRow.AmountsTransform = (RectTransform)MaxAwards.transform;

                // Uses the injected settings, not the settings argument, for the row itself.
                _PayoutRow.GeneratePayouts(CoreSlotsSettings, Utilites, Theme, _payoutRowData);

                // The prefab is set active again after cloning, since showHelp is always true
                // here.
                SymbolsPF.SetActive(showHelp);
                cObj_Payoutrows.SetActive(showHelp);

                showHelp = true;
                PayoutTextPF.SetActive(false);//needs to be false or else it throws errors because CoreSlots will be initialized at runtime?
                var cObj_MatchColumn = Instantiate(PayoutTextPF, MatchColumn.transform) as GameObject;

                var _MatchColumnText = cObj_MatchColumn.GetOrAddComponent<Text>();
                //For the "big win" case some symbols have unique award amounts. Just show our base...
                _MatchColumnText.text = payoutInfo.PayoutType == PayoutTypes.LINE ? payoutInfo.RewardBasedOnNumMathes[0].ToString() : "MINI GAME!";
                cObj_MatchColumn.transform.localScale = Vector3.one;
                _MatchColumnText.color = PayoutTextColor;


                var cObj_PlusColumn = Instantiate(PayoutTextPF, PlusSigns.transform) as GameObject;
                var _PlusColumnText = cObj_PlusColumn.GetOrAddComponent<Text>();
                _PlusColumnText.text = payoutInfo.PayoutType == PayoutTypes.LINE ? "+" : string.Empty;
                cObj_PlusColumn.transform.localScale = Vector3.one;
                _PlusColumnText.color = PayoutTextColor;

                var cObj_TopSkill = Instantiate(PayoutTextPF, TopSkill.transform) as GameObject;
                var _TopSkillText = cObj_TopSkill.GetOrAddComponent<Text>();
                //means this is a MIN TBONUS based on lines (100 pts here)
                _TopSkillText.text = payoutInfo.TopBonusBasedOnLine != null && payoutInfo.TopBonusBasedOnLine.Length > 0 && payoutInfo.PayoutType == PayoutTypes.LINE ? payoutInfo.TopBonusBasedOnLine[0].ToString() : string.Empty;
                cObj_TopSkill.transform.localScale = Vector3.one;
                _TopSkillText.color = PayoutTextColor;

                PayoutTextPF.SetActive(showHelp);
                cObj_MatchColumn.SetActive(showHelp);
                cObj_PlusColumn.SetActive(showHelp);
                cObj_TopSkill.SetActive(showHelp);
            }
        }

        //since the parents are in decending order creation index is also in bad order... MaxAward has white text "oover" the bonus text.
        //all other cases are neatly ordered all themes have good "order" visually...
        var rows = ((Component)MaxAwards.transform as RectTransform).gameObject.GetComponentsInChildren<Transform>().ToList();
        rows.Reverse();
        for (int i = 0, len = rows.Count; i < len; i++)
        {
            var row = i;
            rows[row].SetSiblingIndex(row);
            // Has no effect, since row is reset from i on each pass.
            row++;
        }
    }
    #endregion External Updates
}
