// Part of the stand-in servers: the premium pass (the leaderboards, a score's check and submit, the tokens reset) and the
// venue's games.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    public sealed partial class StandInServer
    {
        /// <summary>The rows of a leaderboard (the client's LeaderboardPanel.MAX_ITEMS_COUNT).</summary>
        const int BoardRows = 30;

        static readonly string[] BoardTypes = { "GLOBAL", "TERMINAL", "VENUE" };
        readonly HashSet<string> failOnce = new HashSet<string>();

        /// <summary>The next call of the path answers an error: a server that fails once (--fail-once PATH).</summary>
        public void FailOnce(string path) { lock (gate) failOnce.Add(path); }

        void RoutePremium()
        {
            Route("/client/games/premium/pass/leaders", c => new { leaderboard = Board(c, c.Str("type"), null).Take(BoardRows).Select(Row).ToArray() });
            Route("/client/games/premium/pass/score/check", c => new { entrances = Entrances(c, Authorized(c)) });
            Route("/client/games/premium/pass/score/submit", c => Submit(c, Authorized(c)));
            Route("/client/games/premium/pass/tokens/reset", c => ResetTokens(c, Authorized(c)));
            Route("/client/venue/games", c => new { games = Served("venue-games.json") });
        }

        /// <summary>The game's best scores, one a player, best first: all of them (GLOBAL), or those of the caller's venue or
        /// terminal; without the player <paramref name="except"/>.</summary>
        IEnumerable<Score> Board(Call c, string type, Account except)
        {
            string code = c.Required("code");
            return scores.Where(s => s.Code == code && s.Account != except?.Id
                    && (type == "VENUE" ? s.Venue == c.Str("venueName") : type != "TERMINAL" || s.Terminal == c.Str("terminalName")))
                .OrderByDescending(s => s.Points);
        }

        static object Row(Score s)
        {
            return new { id = s.Account, nickname = s.Nickname, emoticon = s.Emoticon, terminalName = s.Terminal, venueName = s.Venue, score = s.Points };
        }

        /// <summary>Where the score places on each board, the first place 0 (below the others' equal scores); none where it
        /// falls past the board's rows.</summary>
        object[] Entrances(Call c, Account account)
        {
            int score = int.Parse(c.Required("score"));
            return BoardTypes.Select(type => new { type, position = Board(c, type, account).Count(s => s.Points >= score) })
                .Where(e => e.position < BoardRows).ToArray<object>();
        }

        /// <summary>The player's score on the boards (their best one kept), with the nickname and emoticon of their pass.</summary>
        object Submit(Call c, Account account)
        {
            object[] entrances = Entrances(c, account);
            string code = c.Required("code");
            int points = int.Parse(c.Required("score"));
            account.PremiumNickname = c.Required("nickname");
            account.PremiumEmoticon = c.Str("emoticon");
            Score score = scores.FirstOrDefault(s => s.Account == account.Id && s.Code == code);
            if (score == null) scores.Add(score = new Score { Account = account.Id, Code = code });
            score.Points = Math.Max(score.Points, points);
            score.Nickname = account.PremiumNickname;
            score.Emoticon = account.PremiumEmoticon;
            score.Terminal = c.Str("terminalName");
            score.Venue = c.Str("venueName");
            return new { entrances, clientPPGame = account.PremiumPass((int)Game(code)["id"]) };
        }

        /// <summary>The settings' initial premium tokens; the points (the score) back to 0 when resetScore is asked.</summary>
        object ResetTokens(Call c, Account account)
        {
            account.PremiumTokens = (int)Settings()["settings"]["initialPPTokens"];
            if (string.Equals(c.Str("resetScore"), "true", StringComparison.OrdinalIgnoreCase)) account.PremiumPoints = 0;
            return new { clientGame = account.PremiumPass((int)Game(c.Required("code"))["id"]) };
        }
    }
}
