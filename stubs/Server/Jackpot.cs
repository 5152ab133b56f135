// Part of the stand-in servers: the jackpot wheel (the jackpot's total and a spin once the game's threshold is reached).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public sealed partial class StandInServer
    {
        void RouteJackpot()
        {
            Route("/client/jackpot", c => new { jackpot = JackpotInfo() });
            Route("/client/jackpot/{gameId}/spin", c => Spin(Authorized(c), int.Parse(c.Required("gameId"))));
        }

        /// <summary>A slice of the settings' wheel drawn at random: its amount credited (to the premium pass in a premium
        /// game), the game's progress set back.
        /// Refused before the progress reaches the game's jackpotThreshold.</summary>
        object Spin(Account account, int gameId)
        {
            JObject game = ((JArray)Data("games.json")).Cast<JObject>().FirstOrDefault(g => (int)g["id"] == gameId);
            if (game == null) throw new ApiError("Unknown game " + gameId);
            GameProgress progress = account.Progress(gameId);
            if (progress.JackpotProgress < (float)game["jackpotThreshold"]) throw new ApiError("The jackpot spin is not ready yet.");
            JArray wheel = (JArray)Settings()["settings"]["jackpot"]["wheel"];
            int index = Random.Shared.Next(wheel.Count);
            int amount = (int)wheel[index]["amount"];
            if (((string)game["code"]).EndsWith("-pp")) account.PremiumTokens += amount;
            else account.Tokens += amount;
            progress.JackpotProgress = 0;
            return new { index, winAmount = amount, client = account.Client(), clientGame = progress.ClientGame(), jackpotInfo = JackpotInfo() };
        }
    }
}
