// Part of the stand-in servers: the account paths (password reset and change, email change, the daily bonus, contact
// us) and the state file in the --data folder that keeps accounts, sessions, scores and support messages over a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace StandIn
{
    /// <summary>A message sent through contact us.</summary>
    public sealed class SupportMessage
    {
        public long Account;
        public string Email, Subject, Details;
    }

    /// <summary>What the state file holds: the accounts whole, and each session's token with its account's id.</summary>
    public sealed class State
    {
        public List<Account> Accounts = new List<Account>();
        public Dictionary<string, long> Sessions = new Dictionary<string, long>();
        public List<Score> Scores = new List<Score>();
        public List<SupportMessage> Messages = new List<SupportMessage>();
    }

    public sealed partial class StandInServer
    {
        readonly List<SupportMessage> messages = new List<SupportMessage>();
        string stateFile, savedState;

        public IReadOnlyList<SupportMessage> Messages { get { lock (gate) return messages.ToList(); } }

        void RouteAccount()
        {
            Route("/client/auth/password/reset", c => ResetPassword(c.Required("email")));
            Route("/client/account/password/change", c => ChangePassword(Authorized(c), c.Required("oldPassword"), c.Required("newPassword")));
            Route("/client/account/email/change", c => new { client = ChangeEmail(Authorized(c), c.Required("email"), c.Required("password")).User() });
            Route("/client/account/bonus/daily/claim", c => ClaimDailyBonus(Authorized(c)));
            Route("/client/support/send", c => Send(c));
        }

        Account Member(string email)
        {
            return accounts.FirstOrDefault(a => !a.Guest && string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The reset mail is printed, as the server would send it.</summary>
        object ResetPassword(string email)
        {
            if (Member(email) == null) throw new ApiError("There is no account with this email.");
            Console.WriteLine("Stand-in server: password reset instructions sent to " + email);
            return new { result = true };
        }

        object ChangePassword(Account account, string oldHash, string newHash)
        {
            if (account.Guest || account.PasswordHash != oldHash) throw new ApiError("Wrong password.");
            account.PasswordHash = newHash;
            return new { result = true };
        }

        Account ChangeEmail(Account account, string email, string passwordHash)
        {
            if (account.Guest || account.PasswordHash != passwordHash) throw new ApiError("Wrong password.");
            Account other = Member(email);
            if (other != null && other != account) throw new ApiError("An account with this email already exists.");
            account.Email = email;
            return account;
        }

        /// <summary>A member's daily bonus is due once each calendar day (UTC) after the day it was last awarded.</summary>
        static bool DailyBonusDue(Account account)
        {
            return !account.Guest && Now / Day > account.DailyBonusAwardedAt / Day;
        }

        object ClaimDailyBonus(Account account)
        {
            bool claimed = DailyBonusDue(account);
            if (claimed)
            {
                var settings = Settings()["settings"];
                account.Tokens += (int)settings["dailyBonusTokens"];
                account.RewardPoints += (float)settings["dailyBonusRewardPoints"];
                account.DailyBonusAwardedAt = Now;
            }
            return new { client = account.User(), claimed };
        }

        /// <summary>A contact-us message: kept, and printed as the support team would read it.</summary>
        object Send(Call c)
        {
            var message = new SupportMessage { Email = c.Required("email"), Subject = c.Required("subject"), Details = c.Required("details") };
            if (c.Token != null && sessions.TryGetValue(c.Token, out Account account)) message.Account = account.Id;
            messages.Add(message);
            Console.WriteLine("Stand-in server: support message from " + message.Email + " (" + message.Subject + "): " + message.Details);
            return new { result = true };
        }

        void LoadState(string dir)
        {
            if (dir == null) return;
            stateFile = Path.Combine(dir, "server-state.json");
            if (!File.Exists(stateFile)) return;
            State state = JsonConvert.DeserializeObject<State>(savedState = File.ReadAllText(stateFile));
            accounts.AddRange(state.Accounts);
            foreach (KeyValuePair<string, long> session in state.Sessions) sessions[session.Key] = accounts.First(a => a.Id == session.Value);
            scores.AddRange(state.Scores);
            messages.AddRange(state.Messages);
        }

        /// <summary>Writes the state file when the state has changed.</summary>
        void SaveState()
        {
            if (stateFile == null) return;
            var state = new State { Accounts = accounts, Sessions = sessions.ToDictionary(s => s.Key, s => s.Value.Id), Scores = scores, Messages = messages };
            string text = JsonConvert.SerializeObject(state, Formatting.Indented);
            if (text == savedState) return;
            Directory.CreateDirectory(Path.GetDirectoryName(stateFile));
            File.WriteAllText(stateFile, savedState = text);
        }
    }
}
