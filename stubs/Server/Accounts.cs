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

    /// <summary>A premium score on the leaderboard.</summary>
    public sealed class Score
    {
        public long Account;
        public string Code, Nickname, Emoticon, Terminal, Venue;
        public int Points;
    }

    public sealed class Account
    {
        public long Id;
        public string Email, PasswordHash;
        public bool Guest;
        public int Tokens, Credits, PremiumTokens, PremiumPoints;
        public string PremiumNickname, PremiumEmoticon;
        public float RewardPoints;
        public long DailyBonusAwardedAt;
        public BlackjackRound Round;
        public List<string> Shoe = new List<string>();
        public string FullName, Address, SecondaryAddress, City, State, Country, PhoneNumber, PostalCode;
        public List<RewardClaimRecord> Claims = new List<RewardClaimRecord>();
        public string BonusCode { get { return "BJ" + (Id * 7919 % 100000).ToString("D5"); } }
        public bool BonusCodeUsed, BonusRedeemed;
        public List<string> SurveysDone = new List<string>(), StoreInfoEmails = new List<string>();
        public Dictionary<int, GameProgress> Games = new Dictionary<int, GameProgress>();

        public GameProgress Progress(int game)
        {
            if (!Games.TryGetValue(game, out GameProgress p)) Games[game] = p = new GameProgress { Game = game };
            return p;
        }

        public object PremiumPass(int game) { return new { id = Id, game, tokens = PremiumTokens, points = PremiumPoints, nickname = PremiumNickname, emoticon = PremiumEmoticon }; }

        /// <summary>The balances as a game answer's client (UserUpdateInfo, whole reward points) reads them.</summary>
        public object Client() { return new { tokens = Tokens, credits = Credits, rewardPoints = (int)RewardPoints }; }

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
                canRedeemBonusCode = !BonusRedeemed,
                bonusCode = new { code = BonusCode }
            };
        }
    }

    public sealed partial class StandInServer
    {
        readonly List<Account> accounts = new List<Account>();
        readonly Dictionary<string, Account> sessions = new Dictionary<string, Account>();
        readonly List<Score> scores = new List<Score>();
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

        const long Day = 24L * 60 * 60 * 1000;

        static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); } }

        /// <summary>An AuthResponse: the account, a token (a new one unless given), and whether its daily bonus is due.</summary>
        object Session(Account account, string token)
        {
            return new
            {
                connectedAccount = account.User(),
                accessToken = token ?? Open(account),
                dailyBonusAwarded = false,
                dailyBonusAvailable = DailyBonusDue(account)
            };
        }

        Account Login(string email, string passwordHash)
        {
            Account account = accounts.FirstOrDefault(a => !a.Guest && string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
            if (account == null || account.PasswordHash != passwordHash) throw new ApiError("Wrong email or password.");
            return account;
        }

        /// <summary>A new account; a guest who registers keeps what the guest account holds. Both get the sign-up bonus.</summary>
        Account Register(Call c)
        {
            string email = c.Required("email");
            if (accounts.Any(a => !a.Guest && string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase)))
                throw new ApiError("An account with this email already exists.");
            Account account = c.Token != null && sessions.TryGetValue(c.Token, out Account current) && current.Guest ? current : NewAccount(false);
            account.Guest = false;
            account.Email = email;
            account.PasswordHash = c.Required("password");
            account.DailyBonusAwardedAt = Now;
            account.Tokens += (int)Settings()["settings"]["signUpBonus"];
            return account;
        }

        Account Authorized(Call c)
        {
            if (c.Token == null || !sessions.TryGetValue(c.Token, out Account account)) throw new ApiError("Not authorized");
            return account;
        }
    }
}
