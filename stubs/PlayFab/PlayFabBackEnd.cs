// Stand-in for the game's PlayFab back end: in-memory accounts, data, economy, leaderboards and cloud scripts, seeded from title-data.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using PlayFab.Json;
using PlayFab.SharedModels;

namespace PlayFab
{
    public class PlayFabBackEnd
    {
        public class Account
        {
            public string PlayFabId, SessionTicket, DisplayName, Username, Email, Password;
            public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>(), ReadOnlyData = new Dictionary<string, UserDataRecord>();
            public uint DataVersion;
            public Dictionary<string, int> Stats = new Dictionary<string, int>(), Currency = new Dictionary<string, int>();
            public List<ItemInstance> Inventory = new List<ItemInstance>();
            public List<string> Tags = new List<string>();
        }

        // An Obnerex account's balance and name, as getBalance / the transfer script see them (the Obnerex stand-in fills this).
        public class ObnerexWallet { public string Name; public int Balance; }

        // ---- hooks and settings ----
        static JObject s_data;
        static int? s_port;
        static PlayFabBackEnd s_instance;
        static readonly string DataFile = Path.Combine(Path.GetDirectoryName(typeof(PlayFabBackEnd).Assembly.Location), "PlayFab", "title-data.json");
        static JObject D => s_data ?? (s_data = JObject.Parse(File.ReadAllText(DataFile)));
        public static int TournamentPort { get => s_port ?? (int)D["TournamentPort"]; set => s_port = value; }
        // A test's clock for the schedule: when set, the next tournament starts about this many minutes from now.
        public static int? TournamentInMinutes;
        // Set by the billing stand-in: true only for a receipt it issued for a paid purchase. Null refuses every receipt.
        public static Func<string, bool> IsIssuedReceipt;
        public static PlayFabBackEnd Instance => s_instance ?? (s_instance = Load());
        public static void Reset() { s_instance = null; TournamentInMinutes = null; File.Delete(StateFile); }
        /// <summary>A plain GET on the service's own host (the reachability check reads its cross-domain policy).</summary>
        public static byte[] Answer(string url) => System.Text.Encoding.UTF8.GetBytes("<cross-domain-policy><allow-access-from domain=\"*\"/></cross-domain-policy>");

        // ---- state: the players' side is kept in a file, so a restarted game finds its accounts ----
        class Saved
        {
            public Dictionary<string, Account> Accounts;
            public Dictionary<string, string> Links;
            public Dictionary<string, ObnerexWallet> Wallets;
            public HashSet<string> Receipts;
            public int Ids;
        }
        static string StateFile => Path.Combine(UnityEngine.Application.persistentDataPath, "PlayFabBackEnd.json");

        static PlayFabBackEnd Load()
        {
            var b = new PlayFabBackEnd();
            if (!File.Exists(StateFile)) return b;
            var s = JsonConvert.DeserializeObject<Saved>(File.ReadAllText(StateFile));
            b.m_accounts.Clear();
            foreach (var a in s.Accounts) b.m_accounts[a.Key] = a.Value;
            foreach (var l in s.Links) b.m_links[l.Key] = b.m_accounts[l.Value];
            foreach (var w in s.Wallets) b.ObnerexWallets[w.Key] = w.Value;
            b.m_usedReceipts.UnionWith(s.Receipts);
            b.m_ids = s.Ids;
            return b;
        }

        public static void Save()
        {
            var b = s_instance;
            if (b == null) return;
            File.WriteAllText(StateFile, JsonConvert.SerializeObject(new Saved
            {
                Accounts = b.m_accounts, Links = b.m_links.ToDictionary(l => l.Key, l => l.Value.PlayFabId),
                Wallets = b.ObnerexWallets, Receipts = b.m_usedReceipts, Ids = b.m_ids,
            }));
        }

        // ---- state ----
        public readonly Dictionary<string, ObnerexWallet> ObnerexWallets = new Dictionary<string, ObnerexWallet>();
        readonly Dictionary<string, Account> m_accounts = new Dictionary<string, Account>();
        readonly Dictionary<string, Account> m_links = new Dictionary<string, Account>();
        readonly Dictionary<string, string> m_tickets = new Dictionary<string, string>();
        readonly Dictionary<string, string> m_titleData;
        readonly Dictionary<string, List<CatalogItem>> m_catalogs;
        readonly HashSet<string> m_usedReceipts = new HashSet<string>();
        readonly Random m_random = new Random(7);
        int m_ids;
        Account m_me;

        PlayFabBackEnd()
        {
            m_titleData = D["TitleData"].ToObject<Dictionary<string, string>>();
            // GAME_TITLE_DATA names a JSON file whose keys override the title data for a run ({"Testing": "true"}).
            var overrides = Environment.GetEnvironmentVariable("GAME_TITLE_DATA");
            if (!string.IsNullOrEmpty(overrides))
                foreach (var o in JObject.Parse(File.ReadAllText(overrides))) m_titleData[o.Key] = (string)o.Value;
            m_catalogs = new Dictionary<string, List<CatalogItem>>();
            foreach (var c in (JObject)D["Catalogs"])
                m_catalogs[c.Key] = c.Value.ToObject<List<CatalogItem>>().Select(i => { i.CatalogVersion = c.Key; return i; }).ToList();
            foreach (JObject p in D["Players"])
            {
                var a = NewAccount();
                a.DisplayName = (string)p["DisplayName"];
                foreach (var s in (JObject)p["Stats"]) a.Stats[s.Key] = (int)s.Value;
            }
        }

        static PlayFabException Fail(PlayFabErrorCode c, string m, int http = 400) => new PlayFabException(c, m, http);
        public static T Copy<T>(T o) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(o));

        public Account Me => m_me ?? throw Fail(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method", 401);
        public Account Find(string id) => string.IsNullOrEmpty(id) ? Me : m_accounts.TryGetValue(id, out var a) ? a : throw Fail(PlayFabErrorCode.AccountNotFound, "User not found");
        public Account ByEmail(string e) => m_accounts.Values.FirstOrDefault(a => e != null && string.Equals(a.Email, e, StringComparison.OrdinalIgnoreCase));
        public Account ByUsername(string u) => m_accounts.Values.FirstOrDefault(a => u != null && a.Username == u);
        // The session or matchmaking ticket's player (for the tournament server stand-in); null when unknown.
        public static string PlayerOfTicket(string ticket) => ticket != null && Instance.m_tickets.TryGetValue(ticket, out var id) ? id : null;

        Account NewAccount()
        {
            var a = new Account { PlayFabId = (0x5A3C0000 + ++m_ids).ToString("X8") + "F00D" + m_ids.ToString("X4") };
            foreach (var c in (JObject)D["StartingCurrency"]) a.Currency[c.Key] = (int)c.Value;
            a.Tags.AddRange(D["PlayerTags"].ToObject<List<string>>());
            UpdateData(a, a.Data, D["StartingUserData"].ToObject<Dictionary<string, string>>());
            m_accounts[a.PlayFabId] = a;
            return a;
        }

        // ---- accounts ----
        LoginResult Session(Account a, GetPlayerCombinedInfoRequestParams info)
        {
            m_me = a;
            a.SessionTicket = a.PlayFabId + "-" + Guid.NewGuid().ToString("N");
            m_tickets[a.SessionTicket] = a.PlayFabId;
            return new LoginResult { PlayFabId = a.PlayFabId, SessionTicket = a.SessionTicket, InfoResultPayload = info == null ? null : Combined(a, info) };
        }

        public LoginResult Login(string key, bool create, GetPlayerCombinedInfoRequestParams info)
        {
            if (key.EndsWith(":")) throw Fail(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
            if (m_links.TryGetValue(key, out var a)) return Session(a, info);
            if (!create) throw Fail(PlayFabErrorCode.AccountNotFound, "User not found");
            m_links[key] = a = NewAccount();
            return Session(a, info);
        }

        public LoginResult LoginWithPassword(Account a, string password, PlayFabErrorCode code, GetPlayerCombinedInfoRequestParams info)
        {
            if (a == null || a.Password != password) throw Fail(code, code == PlayFabErrorCode.InvalidEmailOrPassword ? "Invalid email address or password" : "Invalid username or password");
            return Session(a, info);
        }

        void CheckCredentials(string email, string username, string password, Account self)
        {
            if (string.IsNullOrEmpty(password) || password.Length < 6 || (email != null && !email.Contains("@")) || (username != null && (username.Length < 3 || username.Length > 20)))
                throw Fail(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
            if (email != null && ByEmail(email) is Account e && e != self) throw Fail(PlayFabErrorCode.EmailAddressNotAvailable, "Email address not available");
            if (username != null && ByUsername(username) is Account u && u != self) throw Fail(PlayFabErrorCode.UsernameNotAvailable, "Username not available");
        }

        public RegisterPlayFabUserResult Register(RegisterPlayFabUserRequest q)
        {
            CheckCredentials(q.Email, q.Username, q.Password, null);
            var a = NewAccount();
            a.Email = q.Email; a.Username = q.Username; a.Password = q.Password; a.DisplayName = q.DisplayName;
            var s = Session(a, q.InfoRequestParameters);
            return new RegisterPlayFabUserResult { PlayFabId = a.PlayFabId, SessionTicket = s.SessionTicket };
        }

        public AddUsernamePasswordResult AddUsernamePassword(AddUsernamePasswordRequest q)
        {
            var a = Me;
            if (a.Username != null) throw Fail(PlayFabErrorCode.AccountAlreadyLinked, "This account already has a username and password");
            CheckCredentials(q.Email, q.Username, q.Password, a);
            a.Email = q.Email; a.Username = q.Username; a.Password = q.Password;
            return new AddUsernamePasswordResult();
        }

        public T Link<T>(string key) where T : PlayFabResultCommon, new()
        {
            var a = Me;
            if (key.EndsWith(":")) throw Fail(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
            // The request's ForceLink is never read, so a key held by another player always fails
            // here. PlayFab moves the link to this player when ForceLink is set.
            if (m_links.TryGetValue(key, out var other) && other != a) throw Fail(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "That account is already linked to another player");
            var kind = key.Substring(0, key.IndexOf(':') + 1);
            foreach (var k in m_links.Where(l => l.Value == a && l.Key.StartsWith(kind)).Select(l => l.Key).ToList()) m_links.Remove(k);
            m_links[key] = a;
            return new T();
        }

        public T Unlink<T>(string kind, string id) where T : PlayFabResultCommon, new()
        {
            var a = Me;
            foreach (var k in m_links.Where(l => l.Value == a && l.Key.StartsWith(kind) && (id == null || l.Key == kind + id)).Select(l => l.Key).ToList()) m_links.Remove(k);
            return new T();
        }

        string CustomIdOf(Account a) => m_links.Where(l => l.Value == a && l.Key.StartsWith("custom:")).Select(l => l.Key.Substring(7)).FirstOrDefault();

        public GetAccountInfoResult GetAccountInfo(GetAccountInfoRequest q)
        {
            // Only PlayFabId is read: a request that names the player by Email, Username or
            // TitleDisplayName gets the signed-in player in this stub, whereas PlayFab looks up
            // the named player.
            var a = Find(q.PlayFabId);
            return new GetAccountInfoResult { AccountInfo = new UserAccountInfo { PlayFabId = a.PlayFabId, Username = a.Username, TitleInfo = new UserTitleInfo { DisplayName = a.DisplayName } } };
        }

        public GetPlayerCombinedInfoResultPayload Combined(Account a, GetPlayerCombinedInfoRequestParams p)
        {
            if (p == null) return null;
            return new GetPlayerCombinedInfoResultPayload
            {
                AccountInfo = p.GetUserAccountInfo ? GetAccountInfo(new GetAccountInfoRequest { PlayFabId = a.PlayFabId }).AccountInfo : null,
                UserInventory = p.GetUserInventory ? a.Inventory.Select(Copy).ToList() : null,
                UserVirtualCurrency = p.GetUserVirtualCurrency ? new Dictionary<string, int>(a.Currency) : null,
                UserData = p.GetUserData ? Records(a.Data, null) : null,
                UserDataVersion = a.DataVersion,
                TitleData = p.GetTitleData ? TitleData(null) : null,
                PlayerStatistics = p.GetPlayerStatistics ? a.Stats.Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList() : null,
            };
        }

        // ---- data and statistics ----
        // The title manager's change of a title-data key (tests: the version and terms gates).
        public void SetTitleData(string key, string value) => m_titleData[key] = value;
        public Dictionary<string, string> TitleData(List<string> keys) => m_titleData.Where(k => keys == null || keys.Contains(k.Key)).ToDictionary(k => k.Key, k => k.Value);

        static Dictionary<string, UserDataRecord> Records(Dictionary<string, UserDataRecord> d, List<string> keys) =>
            d.Where(k => keys == null || keys.Count == 0 || keys.Contains(k.Key)).ToDictionary(k => k.Key, k => Copy(k.Value));

        public GetUserDataResult GetUserData(GetUserDataRequest q)
        {
            var a = Find(q.PlayFabId);
            return new GetUserDataResult { Data = Records(a.Data, q.Keys) };
        }

        public void UpdateData(Account a, Dictionary<string, UserDataRecord> d, Dictionary<string, string> data)
        {
            foreach (var kv in data ?? new Dictionary<string, string>())
                if (kv.Value == null) d.Remove(kv.Key);
                else d[kv.Key] = new UserDataRecord { Value = kv.Value, LastUpdated = DateTime.UtcNow };
            a.DataVersion++;
        }

        public List<PlayerLeaderboardEntry> Leaderboard(string stat, Account around, int start, int? max)
        {
            var all = m_accounts.Values.Where(a => a.Stats.ContainsKey(stat)).OrderByDescending(a => a.Stats[stat]).ThenBy(a => a.PlayFabId)
                .Select((a, i) => new PlayerLeaderboardEntry { PlayFabId = a.PlayFabId, DisplayName = a.DisplayName, Position = i, StatValue = a.Stats[stat] }).ToList();
            int n = Math.Min(max ?? 10, 100);
            if (around != null)
            {
                var me = all.FindIndex(e => e.PlayFabId == around.PlayFabId);
                if (me < 0) all.Add(new PlayerLeaderboardEntry { PlayFabId = around.PlayFabId, DisplayName = around.DisplayName, Position = me = all.Count });
                start = Math.Max(0, Math.Min(me - n / 2, all.Count - n));
            }
            return all.Skip(start).Take(n).ToList();
        }

        // ---- economy ----
        public List<CatalogItem> Catalog(string version) => m_catalogs.TryGetValue(version ?? (string)D["PrimaryCatalog"], out var c) ? c : new List<CatalogItem>();

        CatalogItem Item(string version, string id) =>
            Catalog(version).FirstOrDefault(i => i.ItemId == id) ?? throw Fail(PlayFabErrorCode.ItemNotFound, "Item " + id + " not found in catalog " + version);

        public int AddCurrency(Account a, string vc, int amount)
        {
            if (vc == null || !D["StartingCurrency"].Value<JObject>().ContainsKey(vc)) throw Fail(PlayFabErrorCode.InvalidParams, "Unknown virtual currency " + vc);
            a.Currency.TryGetValue(vc, out var have);
            if (have + amount < 0) throw Fail(PlayFabErrorCode.InsufficientFunds, "Insufficient funds");
            return a.Currency[vc] = have + amount;
        }

        // Grants one catalog item: bundled currencies are paid out; consumables stack on the player's instance.
        ItemInstance Grant(Account a, string version, string id, string annotation, int times = 1)
        {
            var c = Item(version, id);
            var inst = new ItemInstance { ItemId = c.ItemId, ItemInstanceId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant(), ItemClass = c.ItemClass, CatalogVersion = c.CatalogVersion, DisplayName = c.DisplayName, Annotation = annotation, PurchaseDate = DateTime.UtcNow };
            if (c.Bundle != null)
            {
                foreach (var vc in c.Bundle.BundledVirtualCurrencies ?? new Dictionary<string, uint>()) AddCurrency(a, vc.Key, (int)vc.Value * times);
                inst.BundleContents = c.Bundle.BundledItems ?? new List<string>();
                return inst;
            }
            int uses = (int)(c.Consumable?.UsageCount ?? 0) * times;
            var have = uses > 0 ? a.Inventory.FirstOrDefault(i => i.ItemId == id) : null;
            if (have != null) { have.RemainingUses += uses; have.UsesIncrementedBy = uses; return Copy(have); }
            if (uses > 0) { inst.RemainingUses = uses; inst.UsesIncrementedBy = uses; }
            a.Inventory.Add(inst);
            return Copy(inst);
        }

        public GetStoreItemsResult GetStoreItems(GetStoreItemsRequest q)
        {
            var ids = D["Stores"][q.StoreId ?? ""]?.ToObject<List<string>>() ?? throw Fail(PlayFabErrorCode.StoreNotFound, "Store not found");
            return new GetStoreItemsResult { Store = ids.Select(id => Item(q.CatalogVersion, id)).Select(c => new StoreItem { ItemId = c.ItemId, VirtualCurrencyPrices = new Dictionary<string, uint>(c.VirtualCurrencyPrices) }).ToList() };
        }

        public PurchaseItemResult PurchaseItem(PurchaseItemRequest q)
        {
            var a = Me;
            var c = Item(q.CatalogVersion, q.ItemId);
            if (c.VirtualCurrencyPrices == null || !c.VirtualCurrencyPrices.TryGetValue(q.VirtualCurrency ?? "", out var price)) throw Fail(PlayFabErrorCode.WrongVirtualCurrency, "Item cannot be bought with " + q.VirtualCurrency);
            if (price != q.Price) throw Fail(PlayFabErrorCode.WrongPrice, "Wrong price: the item costs " + price);
            AddCurrency(a, q.VirtualCurrency, -(int)price);
            var inst = Grant(a, c.CatalogVersion, c.ItemId, null);
            inst.UnitCurrency = q.VirtualCurrency; inst.UnitPrice = price;
            return new PurchaseItemResult { Items = new List<ItemInstance> { inst } };
        }

        public ConsumeItemResult ConsumeItem(ConsumeItemRequest q)
        {
            var a = Me;
            var i = a.Inventory.FirstOrDefault(x => x.ItemInstanceId == q.ItemInstanceId) ?? throw Fail(PlayFabErrorCode.ItemNotFound, "Item instance not found");
            if (q.ConsumeCount < 1 || (i.RemainingUses ?? 0) < q.ConsumeCount) throw Fail(PlayFabErrorCode.NoRemainingUses, "Not enough uses left");
            i.RemainingUses -= q.ConsumeCount;
            if (i.RemainingUses == 0) a.Inventory.Remove(i);
            return new ConsumeItemResult { ItemInstanceId = i.ItemInstanceId, RemainingUses = i.RemainingUses.Value };
        }

        public ValidateGooglePlayPurchaseResult ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest q)
        {
            var a = Me;
            // The receipt's Signature is never checked in this stub, and validity rests wholly on
            // IsIssuedReceipt. PlayFab verifies the signature against the title's Google Play key.
            if (q.ReceiptJson == null || IsIssuedReceipt == null || !IsIssuedReceipt(q.ReceiptJson)) throw Fail(PlayFabErrorCode.InvalidReceipt, "Receipt is invalid");
            if (!m_usedReceipts.Add(q.ReceiptJson)) throw Fail(PlayFabErrorCode.ReceiptAlreadyUsed, "Receipt has already been used");
            var id = (string)JObject.Parse(q.ReceiptJson)["productId"];
            var c = m_catalogs.Values.SelectMany(x => x).FirstOrDefault(x => x.ItemId == id) ?? throw Fail(PlayFabErrorCode.ItemNotFound, "No catalog item for product " + id);
            Grant(a, c.CatalogVersion, id, "Google Play purchase");
            return new ValidateGooglePlayPurchaseResult();
        }

        public MatchmakeResult Matchmake(MatchmakeRequest q)
        {
            var a = Me;
            var ticket = Guid.NewGuid().ToString("N");
            m_tickets[ticket] = a.PlayFabId;
            return new MatchmakeResult { LobbyID = q.LobbyId ?? "lobby-" + (q.GameMode ?? "default"), ServerHostname = "127.0.0.1", ServerPort = TournamentPort, Ticket = ticket };
        }

        // ---- cloud scripts ----
        class ScriptError : Exception { public ScriptError(string m) : base(m) { } }

        public ExecuteCloudScriptResult ExecuteCloudScript(ExecuteCloudScriptRequest q)
        {
            var a = Me;
            var res = new ExecuteCloudScriptResult { FunctionName = q.FunctionName };
            var p = q.FunctionParameter == null ? new JObject() : JObject.FromObject((object)q.FunctionParameter);
            // Handlers are this class's Cs_ methods, found by reflection and given the caller and
            // the parameters as a JObject, rather than uploaded JavaScript. The result's Logs and
            // execution-time fields stay unset, unlike in PlayFab.
            var m = GetType().GetMethod("Cs_" + q.FunctionName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (q.FunctionName == null || m == null)
                res.Error = new ScriptExecutionError { Error = "CloudScriptNotFound", Message = "No function named " + q.FunctionName + " was found to execute" };
            else
                try { res.FunctionResult = JsonWrapper.Plain(JToken.FromObject(m.Invoke(this, new object[] { a, p }))); }
                catch (System.Reflection.TargetInvocationException x) when (x.InnerException is ScriptError || x.InnerException is PlayFabException)
                { res.Error = new ScriptExecutionError { Error = "JavascriptException", Message = x.InnerException.Message, StackTrace = "at handlers." + q.FunctionName }; }
            return res;
        }

        // The Obnerex stand-in opens a wallet when its account signs in; a new one starts with the data file's balance.
        public ObnerexWallet OpenWallet(string playerId, string name)
        {
            if (!ObnerexWallets.TryGetValue(playerId, out var w)) ObnerexWallets[playerId] = w = new ObnerexWallet { Balance = (int)D["ObnerexStartingBalance"] };
            w.Name = name ?? w.Name;
            Save();
            return w;
        }

        ObnerexWallet Wallet(string id) => id != null && ObnerexWallets.TryGetValue(id, out var w) ? w : throw new ScriptError("Obnerex player not found: " + id);
        int CD(Account a) => a.Currency.TryGetValue("CD", out var v) ? v : 0;
        JObject Title(string key) => JObject.Parse(m_titleData[key]);

        object Cs_getBalance(Account a, JObject p)
        {
            var w = Wallet((string)p["playerId"]);
            var data = new JObject { ["balance"] = w.Balance };
            if (w.Name != null) data["name"] = w.Name;
            return new JObject { ["result"] = new JObject { ["data"] = data } };
        }

        object Cs_transferObnerexBalanceToPlayFabBalance(Account a, JObject p)
        {
            var w = Wallet(CustomIdOf(a));
            AddCurrency(a, "CD", w.Balance);
            w.Balance = 0;
            return new { result = new { CD = CD(a), obnerexBalance = w.Balance } };
        }

        object Cs_GrantUserItems(Account a, JObject p) =>
            p["itemIds"].Select(id => Grant(a, (string)p["catalogVersion"], (string)id, (string)p["annotation"]))
                .Select(i => { var o = JObject.FromObject(i); o["PlayFabId"] = a.PlayFabId; o["Result"] = true; return o; }).ToList();

        object Cs_GrantMiniGameReward(Account a, JObject p) =>
            new[] { Grant(a, (string)D["PrimaryCatalog"], (string)p["ItemId"], "Mini game reward", Math.Max(1, (int?)p["Amount"] ?? 1)) };

        object Cs_UpdateUserCurrency(Account a, JObject p)
        {
            int amount = Math.Abs((int?)p["Amount"] ?? 0);
            var action = (string)p["Action"];
            if (action != "add" && action != "subtract") throw new ScriptError("Unknown action " + action);
            AddCurrency(a, "CD", action == "add" ? amount : -Math.Min(amount, CD(a)));
            return new { CurrencyAmount = CD(a) };
        }

        object Cs_SyncDataAndCheckIfCanSpin(Account a, JObject p)
        {
            int bet = (int?)p["totalBet"] ?? 0;
            bool free = (bool?)p["freeSpin"] ?? false;
            if (bet < 0) throw new ScriptError("Invalid bet");
            bool can = free || CD(a) >= bet;
            if (can && !free) AddCurrency(a, "CD", -bet);
            return new { CanSpin = can, CurrencyAmount = CD(a) };
        }

        // Levels follow title data LevelingInfo: level 1 spans [0, xpStartRange), each next range grows by xpLevelIncreasePercent.
        (int level, int start, int end) LevelOf(int xp)
        {
            var info = Title("LevelingInfo");
            int level = 1, start = 0, end = (int)(float)info["xpStartRange"];
            float pct = (float)info["xpLevelIncreasePercent"];
            while (xp >= end) { level++; start = end; end = (int)Math.Round(end + end * pct); }
            return (level, start, end);
        }

        int Highest(string key, int level) => Math.Max(0, D[key].Select(l => (int)l).Count(l => l <= level) - 1);

        object LevelResult(Account a, int xpGain, bool loginBonus)
        {
            a.Stats.TryGetValue("XP", out var xp);
            int before = LevelOf(xp).level;
            a.Stats["XP"] = xp += xpGain;
            var (level, start, end) = LevelOf(xp);
            a.Stats["PlayerLevel"] = level;
            int change = (level - before) * (int)D["LevelUpReward"];
            if (loginBonus)
            {
                var today = DateTime.UtcNow.ToString("yyyy-MM-dd");
                if (!a.ReadOnlyData.TryGetValue("LastLoginBonus", out var r) || r.Value != today)
                {
                    change += (int)D["LoginBonus"];
                    UpdateData(a, a.ReadOnlyData, new Dictionary<string, string> { ["LastLoginBonus"] = today });
                }
            }
            // The login bonus is committed by the client: it sets its balance to CurrencyAmount, which sends the difference (UpdateUserCurrency).
            if (change > 0 && !loginBonus) AddCurrency(a, "CD", change);
            int line = Highest("PayLineLevels", level), bet = Highest("BetLevels", level);
            var betTable = JsonConvert.DeserializeObject<List<List<float>>>(m_titleData["BetTable"]);
            return new
            {
                CurrentXP = xp, HasLeveled = level > before, CurrentLevel = level,
                NextLevel = new { Level = level + 1, rangeStart = end, rangeEnd = LevelOf(end).end },
                CurrentLevelData = new { Level = level, rangeStart = start, rangeEnd = end },
                MaxBetIndex = new { index = bet, newBetIndex = new { Amount = (int)betTable[line][Math.Min(bet, betTable[line].Count - 1)], Level = (int)D["BetLevels"][bet] } },
                CurrentPayLineIndex = line, CurrencyAmount = CD(a) + (loginBonus ? change : 0), CurrencyChangeAmount = change,
            };
        }

        object Cs_CheckForLogInBonuses(Account a, JObject p) => LevelResult(a, 0, true);
        object Cs_CheckIfThisIsAThresholdWin(Account a, JObject p) => LevelResult(a, Math.Max(0, (int?)p["WinAmount"] ?? 0), false);
        object Cs_SetXPForTesting(Account a, JObject p)
        {
            a.Stats.TryGetValue("XP", out var xp);
            return LevelResult(a, LevelOf(xp).end - xp, false);
        }

        // The schedule counts whole minutes from the hour: the nearest one, so the start is within half a minute of m.
        object Cs_GetTournementSchedule(Account a, JObject p) => new { schedule = TournamentInMinutes is int m
            ? JToken.FromObject(new[] { new { Type = 0, Every = 1, Increment = (int)Math.Round(DateTime.Now.TimeOfDay.TotalMinutes % 60) + m } }) : D["TournamentSchedule"] };

        object Cs_GenerateUsername(Account a, JObject p)
        {
            var parts = D["Usernames"].Select(x => (string)x).ToList();
            return new { Username = parts[m_random.Next(parts.Count)] + parts[m_random.Next(parts.Count)] };
        }

        object Cs_ValidateUsername(Account a, JObject p)
        {
            var name = (string)p["Username"] ?? "";
            bool ok = name.Length >= 3 && name.Length <= 20 && name.All(char.IsLetterOrDigit)
                && !m_accounts.Values.Any(o => o != a && string.Equals(o.DisplayName, name, StringComparison.OrdinalIgnoreCase));
            return new { UsernameAccepted = ok };
        }

        // Puts the player on every geo leaderboard of their tags, then flags the stats as fetched.
        object Cs_GetTournamentStats(Account a, JObject p)
        {
            var prefix = "title." + D["TitleId"] + ".";
            foreach (var t in a.Tags.Where(t => t.StartsWith(prefix + "geo_")))
            {
                var stat = t.Substring(prefix.Length) + "_Score";
                a.Stats[stat] = a.Stats.TryGetValue(stat, out var v) ? v : 0;
            }
            UpdateData(a, a.Data, new Dictionary<string, string> { ["ScoresFetched"] = "fetched" });
            return new { fetched = true };
        }

        object Cs_grantUnityAdReward(Account a, JObject p)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            if (a.Data.TryGetValue("lastRewardTime", out var r) && now - (long)double.Parse(r.Value) < long.Parse(m_titleData["timeToWaitBetweenAds"]) * 1000)
                throw new ScriptError("Ad reward is not available yet");
            AddCurrency(a, "CD", int.Parse(m_titleData["coinAmountForAds"]));
            UpdateData(a, a.Data, new Dictionary<string, string> { ["lastRewardTime"] = now.ToString() });
            return new { newBalance = CD(a), lastRewardTime = now };
        }
    }
}
