// Part of the stand-in servers: accounts (email and MD5 password, or guests), access tokens and balances.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public sealed class GameProgress
    {
        public int Game, JackpotProgress, InterstitialsProgress;

        public object ClientGame() { return new { game = Game, jackpotProgress = JackpotProgress, interstitialsProgress = InterstitialsProgress }; }
    }

    public sealed class Account
    {
        public long Id;
        public string Email, PasswordHash;
        public bool Guest;
        public int Tokens, Credits, PremiumTokens, PremiumPoints;
        public float RewardPoints;
        public long DailyBonusAwardedAt;
        public string FullName, Address, SecondaryAddress, City, State, Country, PhoneNumber, PostalCode;
        readonly Dictionary<int, GameProgress> progress = new Dictionary<int, GameProgress>();

        public GameProgress Progress(int game)
        {
            if (!progress.TryGetValue(game, out GameProgress p)) progress[game] = p = new GameProgress { Game = game };
            return p;
        }

        public object PremiumPass(int game) { return new { id = Id, game, tokens = PremiumTokens, points = PremiumPoints }; }

        /// <summary>The account as the client's User reads it.</summary>
        public object User()
        {
            return new
            {
                id = Id,
                authorizationStatus = Guest ? "GUEST" : "AUTHORIZED",
                email = Email,
                fullName = FullName,
                address = Address,
                secondaryAddress = SecondaryAddress,
                city = City,
                state = State,
                country = Country,
                phoneNumber = PhoneNumber,
                postalCode = PostalCode,
                tokens = Tokens,
                credits = Credits,
                rewardPoints = RewardPoints,
                dailyBonusAwardedAt = DailyBonusAwardedAt,
                canRedeemBonusCode = true
            };
        }

        /// <summary>The balances as the client's UserUpdateInfo reads them.</summary>
        public object Balances(double jackpot)
        {
            return new { tokens = Tokens, credits = Credits, rewardPoints = RewardPoints, jackpotAmount = jackpot };
        }
    }

    public sealed partial class StandInServer
    {
        readonly List<Account> accounts = new List<Account>();
        readonly Dictionary<string, Account> sessions = new Dictionary<string, Account>();
        double jackpotTotal = 250000;

        public IReadOnlyList<Account> Accounts { get { lock (gate) return accounts.ToList(); } }

        object JackpotInfo() { return new { currentTotal = jackpotTotal }; }

        Account NewAccount(bool guest)
        {
            JObject settings = (JObject)Settings()["settings"];
            var account = new Account
            {
                Id = accounts.Count + 1,
                Guest = guest,
                Tokens = (int)settings["initialTokens"],
                PremiumTokens = (int)settings["initialPPTokens"],
                RewardPoints = (float)settings["initialRewardPoints"]
            };
            accounts.Add(account);
            return account;
        }

        string Open(Account account)
        {
            string token = Guid.NewGuid().ToString("N");
            sessions[token] = account;
            return token;
        }

        Account Authorized(Call c)
        {
            if (c.Token == null || !sessions.TryGetValue(c.Token, out Account account)) throw new ApiError("Not authorized");
            return account;
        }
    }
}
