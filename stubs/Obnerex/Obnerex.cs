// Stand-in for the Obnerex account service client (sign-in): accounts by email and password, kept in memory.
using System;
using System.Collections.Generic;

namespace Obnerex
{
    public class ObnerexApiError
    {
        public string message;
        public override string ToString() { return message; }
    }

    public class GSPlayerResponse
    {
        public string status;
        public string player_id;
        public string message;
    }

    // Built from the game's LoginData / RegisterData (own types of the game, read by field name).
    public class LoginGSRequest
    {
        public string email, password;
        public LoginGSRequest(object loginData) { dynamic d = loginData; email = d.Username; password = d.Password; }
    }

    public class RegisterGSRequest
    {
        public string email, password, first_name, last_name;
        public RegisterGSRequest(object registerData)
        {
            dynamic d = registerData;
            email = d.Email; password = d.Password; first_name = d.FirstName; last_name = d.LastName;
        }
    }

    public static class ObnerexHttp
    {
        public static void Initialize() { }
    }

    public static class ObnerexAPI
    {
        class Account { public string Email, Password, PlayerId, Name; }

        // Kept in a file, so a restarted game finds its accounts; read on first use.
        static Dictionary<string, Account> s_accounts;
        static string FilePath => System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "Obnerex.json");
        static Dictionary<string, Account> accounts => s_accounts ??= new Dictionary<string, Account>(System.IO.File.Exists(FilePath)
            ? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, Account>>(System.IO.File.ReadAllText(FilePath)) : new Dictionary<string, Account>(), StringComparer.OrdinalIgnoreCase);

        // Fresh service (tests).
        public static void Reset() { s_accounts = null; System.IO.File.Delete(FilePath); }

        public static void Login(LoginGSRequest request, Action<GSPlayerResponse> onSuccess, Action<ObnerexApiError> onError)
        {
            Account a;
            lock (accounts) accounts.TryGetValue(request.email ?? "", out a);
            if (a == null || a.Password != request.password) Answer(onError, new ObnerexApiError { message = "Invalid email or password." });
            else SignedIn(a, onSuccess, "Login successful.");
        }

        public static void Register(RegisterGSRequest request, Action<GSPlayerResponse> onSuccess, Action<ObnerexApiError> onError)
        {
            Account a = null;
            lock (accounts)
                if (!string.IsNullOrEmpty(request.email) && !accounts.ContainsKey(request.email))
                    accounts[request.email] = a = new Account
                    {
                        Email = request.email, Password = request.password,
                        PlayerId = "GS" + (accounts.Count + 1).ToString("D6"), Name = (request.first_name + " " + request.last_name).Trim()
                    };
            if (a != null) System.IO.File.WriteAllText(FilePath, Newtonsoft.Json.JsonConvert.SerializeObject(accounts));
            if (a == null) Answer(onError, new ObnerexApiError { message = "This email is already registered." });
            else SignedIn(a, onSuccess, "Registration successful.");
        }

        // The account's balance and name live in the PlayFab stand-in's cloud-script state (getBalance, transfer).
        static void SignedIn(Account a, Action<GSPlayerResponse> onSuccess, string message)
        {
            PlayFab.PlayFabBackEnd.Instance.OpenWallet(a.PlayerId, a.Name);
            Answer(onSuccess, new GSPlayerResponse { status = "200", player_id = a.PlayerId, message = message });
        }

        // Answers arrive on a later frame, as the HTTP replies would.
        static void Answer<T>(Action<T> callback, T value) { UnityEngine.PlayerLoop.Post(() => callback?.Invoke(value)); }
    }
}
