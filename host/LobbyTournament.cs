// The Lobby scene's tournament part: networking and tournament settings, the tournament panel, the join window,
// the end panel, the in-play info and the geo leaderboard views (mini and pop-up).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zalvelix.Extensions.Context;
using static Zalvelix.Extensions.Context.InspectorContextPlugin;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Configures networking and tournament data, registers signals on the inspector, then
        /// builds the tournament panel, join window, end panel and geo leaderboards. The mini board
        /// needs the MainMenu window, so this must run after LobbyAccount has built it.
        /// </summary>
        static partial void LobbyTournament(GameObject root, InspectorContextPlugin inspector)
        {
            // The server comes from PlayFab matchmaking (the stand-in answers with the game server stand-in's port).
            root.GetComponent<NetworkingContext>().networkSettings = new NetworkingSettings { IsLocalNetwork = false };
            // Tournament data is fixed: build version "1.0", game mode "Tournament", region
            // USCentral from the PlayFab client models.
            root.GetComponent<TournamentContext>().tournamentData = new TournamentData
            {
                ServerBuildVersion = "1.0", GameMode = "Tournament", ServerRegion = PlayFab.ClientModels.Region.USCentral,
            };
            // Signals the slot machine dispatches and the lobby's tournament views hear (one instance, cross-context),
            // and the reward art the tournament views look up (no art here: blank).
            Command(inspector, "OnSpinSignal");
            // Each Command call names a signal on the inspector by string.
            Command(inspector, "GameStateChangeSignal");
            Command(inspector, "StorePurchaseSuccess"); // the panel re-counts tickets on it (no store plugin binds it here)
            // The injected SlotGameResources is a fresh runtime instance with no assets set.
            Inject(inspector, "SlotGameResources", ScriptableObject.CreateInstance<SlotGameResources>());
            // The lobby's views start once the player has signed in and the data is there.
            Append(Get<FeatureProviderList>(inspector, "featuresToLoad"),
                new FeatureProvider { feature = root.GetComponent<PlayFabContext>().LoginFeature, signalsToDispatchWhenReady = new[] { "StartupFinishedSignal" } });

            // Tournament prefabs share one inactive holder. The row and reward prefabs below are
            // used by both the panel and the end panel.
            var prefabs = Child(root, "TournamentPrefabs");
            prefabs.SetActive(false);
            // Row fills Place, Name and Score labels; only the GameObject is kept as the prefab.
            var rowPrefab = Row(prefabs, "TournamentRow").gameObject;
            var rewardPrefab = Child(prefabs, "RewardRow");
            var reward = rewardPrefab.AddComponent<MiniGameRewardRowView>();
            reward.LeftText = LText(rewardPrefab, "Place", "");
            reward.CenterImage = Child(rewardPrefab, "Icon").AddComponent<Image>();
            reward.RightText = LText(rewardPrefab, "Amount", "");

            // The panel: countdown, Enter (spend a ticket) / Buy (store) / Join (join window), and the running tournament.
            var panel = Child(root, "TournamentPanel").AddComponent<TournamentPanelView>();
            // p is short for the panel's GameObject, the parent of all the panel's elements.
            var p = panel.gameObject;
            panel.TimerLabel = LText(p, "TimerLabel", "NEXT TOURNAMENT");
            panel.TimerStatus = LText(p, "TimerStatus", "");
            (panel.EnterButton, panel.EnterButtonText) = TButton(p, "EnterTournamentButton", "Enter (1 ticket)");
            (panel.BuyTicketButton, _) = TButton(p, "BuyTicketButton", "Buy tickets");
            (panel.JoinButton, panel.JoinButtonText) = TButton(p, "JoinTournamentButton", "Join");
            // All three action buttons start inactive, and their TButton labels, being children,
            // are hidden with them.
            foreach (var b in new[] { panel.EnterButton, panel.BuyTicketButton, panel.JoinButton }) b.gameObject.SetActive(false);
            panel.UsernameField = Child(p, "TournamentUsername").AddComponent<InputField>();
            panel.UsernameField.gameObject.SetActive(false);
            (panel.TogglePanelButton, _) = TButton(p, "LeaderboardRewardsToggle", "Leaderboard / Rewards");
            // A chained assignment sets the join, enter and has-joined font sizes all to 14.
            panel.JoinFontSize = panel.EnterFontSize = panel.HasJoinedFontSize = 14;
            panel.StandardTimerColor = panel.HasJoinedFontColor = Color.white;
            // playing is both the local parent and the view's PlayingTournamentRoot.
            var playing = panel.PlayingTournamentRoot = Child(p, "PlayingTournament");
            var info = Child(playing, "TournamentInfo").AddComponent<TournamentBasicInfoView>();
            info.ScoreText = LText(info.gameObject, "TournamentScore", "");
            info.StandingText = LText(info.gameObject, "TournamentRank", "");
            info.LeaderText = LText(info.gameObject, "TournamentLeader", "");
            info.TimeText = LText(info.gameObject, "TournamentTime", "");
            panel.MyLeaderBoardRowView = Row(playing, "MyTournamentRow");
            panel.LeaderboardRoot = Child(playing, "TournamentLeaderboard");
            // The ScrollRect sits on LeaderboardRoot itself. The top and surrounding player lists
            // are its children.
            panel.TournamentScrollRect = panel.LeaderboardRoot.AddComponent<ScrollRect>();
            panel.TopLeaderBoards = Child(panel.LeaderboardRoot, "TopPlayers");
            panel.SurroundingLeaderBoards = Child(panel.LeaderboardRoot, "SurroundingPlayers");
            panel.RewardsRoot = Child(playing, "TournamentRewards");
            panel.RewardsScrollRect = panel.RewardsRoot.AddComponent<ScrollRect>();
            panel.RewardsRowContainer = Child(panel.RewardsRoot, "RewardRows");
            // The same row and reward prefab objects go to the panel here and to the end panel
            // further down.
            panel.TournamentRowPF = rowPrefab;
            panel.RewardsRowPF = rewardPrefab;

            // The join window (shown by the panel's Join): display name, Join, Back, X.
            var loginWindow = LWindow<WindowView>(root, "TournamentLoginWindow", false);
            // The login view is a second component on the window's GameObject, beside the
            // WindowView that LWindow added. Its elements go under that window's InnerContent.
            var login = loginWindow.gameObject.AddComponent<TournamentLoginPanelView>();
            var lc = loginWindow.InnerContent;
            LText(lc, "TournamentLoginTitle", "Choose your tournament name");
            login.DisplayNameField = Child(lc, "DisplayNameField").AddComponent<InputField>();
            login.ErrorText = LText(lc, "TournamentLoginMessage", "");
            (login.JoinButton, login.JoinText) = TButton(lc, "JoinRoomButton", "Join");
            (login.BackButton, login.BackText) = TButton(lc, "TournamentLoginBack", "Back");
            (login.XButton, _) = TButton(lc, "TournamentLoginClose", "X");
            login.InteractableColor = Color.white;
            // The three-argument Color constructor sets alpha to 1, so the disabled colour is
            // opaque mid-grey.
            login.NONInteractableColor = new Color(0.5f, 0.5f, 0.5f);

            // The end panel: place, final board, rewards.
            var end = Child(root, "TournamentEndPanel").AddComponent<TournamentEndPanelView>();
            // The end panel's own object stays active; only its RootGO child starts hidden.
            end.RootGO = Child(end.gameObject, "TournamentEnd");
            end.RootGO.SetActive(false);
            end.TopText = LText(end.RootGO, "TournamentEndTitle", "");
            (end.ContinueButton, _) = TButton(end.RootGO, "TournamentEndContinue", "Continue");
            (end.CloseButton, _) = TButton(end.RootGO, "TournamentEndClose", "X");
            // The player's final row is built directly by Row here, not cloned from rowPrefab.
            end.MyLeaderBoardRowView = Row(end.RootGO, "MyFinalRow");
            end.LeaderboardRoot = Child(end.RootGO, "FinalLeaderboard");
            end.TournamentScrollRect = end.LeaderboardRoot.AddComponent<ScrollRect>();
            end.TopLeaderBoardsContainer = Child(end.LeaderboardRoot, "FinalTopPlayers");
            end.RewardsRoot = Child(end.RootGO, "FinalRewards");
            end.RewardsScrollRect = end.RewardsRoot.AddComponent<ScrollRect>();
            end.RewardsRowContainer = Child(end.RewardsRoot, "FinalRewardRows");
            end.LeaderboardRowPF = rowPrefab;
            end.RewardsRowPF = rewardPrefab;

            // Geo leaderboards: the pop-up window (buys a ticket with coins), and the mini board on the main menu.
            var boardPrefab = Child(prefabs, "GeoLeaderboard");
            var board = boardPrefab.AddComponent<LeaderboardPanelElement>();
            board.LeaderboardTitle = LText(boardPrefab, "BoardTitle", "");
            board.LeaderboardRankRoot = Child(boardPrefab, "Ranks").transform;
            board.UserRankRoot = Child(boardPrefab, "YourRank").transform;
            // The background Image is added to the prefab's root object.
            board.BackgroundImage = boardPrefab.AddComponent<Image>();
            var rankPrefab = Rank(prefabs, "GeoRank").gameObject;

            var popUp = LWindow<TournamentPopUpView>(root, "TournamentPopUpWindow", false);
            var pc = popUp.InnerContent;
            popUp.FetchingMask = LText(pc, "FetchingScores", "Fetching scores...").gameObject;
            // The prize value is a TextMeshProUGUI, unlike the legacy Text used elsewhere. Its
            // text is a {0} template.
            popUp.PrizeValueText = Child(Child(pc, "Prize"), "PrizeValue").AddComponent<TMPro.TextMeshProUGUI>();
            popUp.PrizeValueText.text = "Prize: {0} coins";
            var buyRow = Child(pc, "BuyTicket");
            (popUp.BuyTicketButton, _) = TButton(buyRow, "BuyTicketWithCoins", "Buy a ticket");
            // The ticket price, copy and confirmation texts are {0} format templates, written in
            // as starting text.
            popUp.BuyTicketText = LText(buyRow, "TicketPrice", "A ticket costs {0} coins");
            popUp.CopyText = LText(buyRow, "TicketCopy", "Spend {0} coins for a tournament entry");
            popUp.YouTicketCount = LText(buyRow, "YourTickets", "");
            (popUp.SwapLeaderboardButton, _) = TButton(pc, "SwapLeaderboard", "Swap");
            (popUp.CloseButton, _) = TButton(pc, "TournamentPopUpClose", "X");
            popUp.LeaderboardPanelRoot = Child(Child(pc, "Boards"), "BoardList").transform;
            popUp.LeaderboardPanelElement = boardPrefab;
            popUp.LeaderboardRankElement = rankPrefab;
            popUp.YouRoot = Child(pc, "You");
            // The player's own rank entry is built in place by Rank, not from rankPrefab.
            popUp.YouRank = Rank(popUp.YouRoot, "YouRank");
            popUp.TournamentPurchaseConfirmationWindow = Child(pc, "TicketBought");
            popUp.TournamentPurchaseConfirmationText = LText(popUp.TournamentPurchaseConfirmationWindow, "TicketBoughtText", "You bought a tournament ticket for {0} coins!");
            (popUp.TournamentPurchaseConfirmationButton, _) = TButton(popUp.TournamentPurchaseConfirmationWindow, "TicketBoughtOk", "OK");
            popUp.NormalLeaderboardColor = Color.white;
            // Color(1, 0.9, 0.2) is an opaque yellow; the mini board below uses the same pair of
            // colours.
            popUp.UserLeaderboardColor = new Color(1, 0.9f, 0.2f);

            // The mini board fetches as it wakes, so it sits in the main menu's content (shown after sign-in).
            var menu = root.GetComponentsInChildren<WindowView>(true).FirstOrDefault(w => w.name == "MainMenu");
            // Without a MainMenu window the method returns here, so no mini board is built.
            if (menu == null) return;
            // The conditional uses UnityEngine.Object's bool conversion, false for null or
            // destroyed objects. The mini board goes under the menu's content when it exists, else
            // under the menu object.
            var mini = Child(menu.InnerContent ? menu.InnerContent : menu.gameObject, "TournamentMini").AddComponent<TournamentMiniView>();
            mini.FetchingMask = LText(mini.gameObject, "MiniFetching", "Fetching scores...").gameObject;
            // The mini prize label is legacy Text, while the pop-up uses TextMeshProUGUI.
            mini.PrizeValueText = LText(Child(mini.gameObject, "MiniPrize"), "MiniPrizeValue", "");
            (mini.BuyTicketButton, _) = TButton(Child(mini.gameObject, "MiniBuy"), "TournamentTicketsButton", "Tournament tickets");
            (mini.SwapLeaderboardButton, _) = TButton(mini.gameObject, "MiniSwap", "Swap");
            mini.LeaderboardPanelRoot = Child(Child(mini.gameObject, "MiniBoards"), "MiniBoardList").transform;
            mini.LeaderboardPanelElement = boardPrefab;
            mini.LeaderboardRankElement = rankPrefab;
            mini.NormalLeaderboardColor = Color.white;
            mini.UserLeaderboardColor = new Color(1, 0.9f, 0.2f);
        }

        /// <summary>
        /// Returns the button and a label child whose name is the button's name plus "Label". For
        /// example, "JoinRoomButton" gets "JoinRoomButtonLabel".
        /// </summary>
        static (Button, Text) TButton(GameObject parent, string name, string label)
        {
            var button = Child(parent, name).AddComponent<Button>();
            return (button, LText(button.gameObject, name + "Label", label));
        }

        /// <summary>
        /// Builds a leaderboard row with empty Place, Name and Score labels. It serves both as the
        /// row prefab and as the player's own row.
        /// </summary>
        static LeaderBoardRowView Row(GameObject parent, string name)
        {
            var row = Child(parent, name).AddComponent<LeaderBoardRowView>();
            row.Position = LText(row.gameObject, "Place", "");
            row.DisplayName = LText(row.gameObject, "Name", "");
            row.Score = LText(row.gameObject, "Score", "");
            return row;
        }

        /// <summary>
        /// Same layout as Row, but for the geo board's rank element, with labels named Rank, Player
        /// and Points.
        /// </summary>
        static LeaderboardRankElement Rank(GameObject parent, string name)
        {
            var rank = Child(parent, name).AddComponent<LeaderboardRankElement>();
            rank.UserRank = LText(rank.gameObject, "Rank", "");
            rank.UserName = LText(rank.gameObject, "Player", "");
            rank.UserScore = LText(rank.gameObject, "Points", "");
            return rank;
        }
    }
}
