// Part of the stand-in servers: the platform API (accounts, sessions, balances, settings, games).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public sealed partial class StandInServer
    {
        void RoutePlatform()
        {
            Route("/client/settings", c => Settings());
            Route("/client/auth/guest", c => Session(NewAccount(true), null));
            Route("/client/auth/token", c => Session(Authorized(c), c.Token));
            Route("/client/auth/login", c => Session(Login(c.Required("email"), c.Required("password")), null));
            Route("/client/auth/register", c => Session(Register(c), null));
            Route("/client/games/game/code", c => new { game = Game(c.Required("code")), jackpotInfo = JackpotInfo() });
            Route("/client/game/info/{code}", c => GameInfo(c, false));
            Route("/client/game/info/{code}/full", c => GameInfo(c, true));
        }

        /// <summary>A data file's JSON with {server} pointing at this server.</summary>
        JToken Served(string file) { return JToken.Parse(Data(file).ToString().Replace("{server}", Url)); }

        /// <summary>Whether the airport build calls: the store and premium builds order no food, so their settings disable
        /// the Food & Beverage rewards.</summary>
        public bool Airport;

        JObject Settings()
        {
            var settings = (JObject)Served("settings.json");
            if (!Airport) ((JArray)settings["settings"]["disabledRewardCategories"]).Add("FOOD_BEVERAGE");
            return settings;
        }

        JObject Game(string code)
        {
            JObject game = ((JArray)Data("games.json")).Cast<JObject>().FirstOrDefault(g => (string)g["code"] == code);
            if (game == null) throw new ApiError("Unknown game " + code);
            return game;
        }

        /// <summary>Whether a game (the store's, when none is named) is served in credits: its stakes, and what the server pays
        /// along with it, are credits instead of tokens.</summary>
        bool InCredits(string code = "blackjack") { return (string)Game(code)["softCurrency"] == "CREDITS"; }

        /// <summary>Pays an amount in the store game's soft currency: tokens, or credits when it is served in credits.</summary>
        void Pay(Account account, int amount)
        {
            if (InCredits()) account.Credits += amount;
            else account.Tokens += amount;
        }

        object GameInfo(Call c, bool full)
        {
            JObject game = Game(c.Required("code"));
            Account account = Authorized(c);
            GameProgress progress = account.Progress((int)game["id"]);
            return new
            {
                game = full ? game : null,
                clientGame = progress.ClientGame(),
                clientPPGame = account.PremiumPass((int)game["id"]),
                jackpotInfo = JackpotInfo()
            };
        }
    }
}
