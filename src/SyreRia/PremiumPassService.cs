/*
 * Client for premium pass scores and leaderboards on the current game. Each request sends the
 * current game code to the server and hands the response to an optional handler. Score submit and
 * token reset also update the user's premium pass game record. A locally held score is cached in
 * preferences together with the connected account id, and session events decide whether that cache
 * is reloaded. Initialize must run so the session handlers are attached.
 */
using System.Collections.Generic;

namespace SyreRia
{
    public class PremiumPassService : AbstractGalrorelService
    {
        public delegate void ScoreSubmitResultDelegate(LeaderboardEntranceResponse response);
        public delegate void ResetTokensDelegate(PremiumPassGameResponse response);
        public delegate void LeaderboardDelegate(LeaderboardResponse response);

        private const string ScoreKey = "pp-score";
        private const string UserIdKey = "pp-user-id";

        /// <summary>
        /// Local score, written to preferences by cacheCredentials and restored on session start
        /// only for the same account.
        /// </summary>
        private int score;
        /// <summary>
        /// Leaderboard entries held for callers; cleared when a session starts for an account other
        /// than the cached one.
        /// </summary>
        private List<LeaderboardEntrance> entrances;

        public PremiumPassService()
        {

        }

        public int Score
        {
            get { return score; }
            set { this.score = value; }
        }

        public List<LeaderboardEntrance> Entrances
        {
            get { return entrances; }
            set { entrances = value; }
        }

        public override void Initialize()
        {
            base.Initialize();

            GALROREL.I.Session.OnSessionStart += onSessionStarted;
            GALROREL.I.Session.OnSessionComplete += onSessionClosed;
        }

        public void SubmitScore(string nickname, string emoticon, int score, ScoreSubmitResultDelegate handler = null)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["code"] = GALROREL.I.Games.CurrentGame.Code;
            parameters["nickname"] = nickname;
            parameters["emoticon"] = emoticon;
            parameters["score"] = score;

            GALROREL.I.Connection.Call<LeaderboardEntranceResponse>("/client/games/premium/pass/score/submit", parameters, response =>
            {
                // Only a returned game record replaces the local copy; when it is absent the local
                // copy is kept.
                if (response.ClientPPGame != null)
                {
                    GALROREL.I.Games.UpdateUserPPGame(response.ClientPPGame);
                }

                if (handler != null)
                {
                    handler(response);
                }
            }, true);

            // Runs right after the request is sent, not in the callback, and stores the Score
            // property value rather than the score argument.
            cacheCredentials();
        }

        public void CheckScore(int score, ScoreSubmitResultDelegate handler = null)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["code"] = GALROREL.I.Games.CurrentGame.Code;
            parameters["score"] = score;

            GALROREL.I.Connection.Call<LeaderboardEntranceResponse>("/client/games/premium/pass/score/check", parameters, response =>
            {
                if (handler != null)
                {
                    handler(response);
                }
            }, true);
        }

        public void ResetTokens(ResetTokensDelegate handler = null)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["code"] = GALROREL.I.Games.CurrentGame.Code;
            // The score is reset together with the tokens only in sweepstakes mode.
            parameters["resetScore"] = GALROREL.I.Games.IsSweepstakes;

            GALROREL.I.Connection.Call<PremiumPassGameResponse>("/client/games/premium/pass/tokens/reset", parameters, response =>
            {
                // The game record is updated before SyncBalance, which in PremiumAccountService
                // reads points and tokens from that record.
                GALROREL.I.Games.UpdateUserPPGame(response.ClientGame);
                GALROREL.I.Account.SyncBalance();

                if (handler != null)
                {
                    handler(response);
                }
            }, true);
        }

        /// <summary>
        /// The three leaderboard calls hit the same endpoint and differ only in the LeaderboardType
        /// sent: GLOBAL here, VENUE and TERMINAL below.
        /// </summary>
        public void GetLeaderboard(LeaderboardDelegate handler)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["code"] = GALROREL.I.Games.CurrentGame.Code;
            parameters["type"] = LeaderboardType.GLOBAL;

            GALROREL.I.Connection.Call<LeaderboardResponse>("/client/games/premium/pass/leaders", parameters, response =>
            {
                if (handler != null)
                {
                    handler(response);
                }
            }, true);
        }

        public void GetVenueLeaderboard(LeaderboardDelegate handler)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["code"] = GALROREL.I.Games.CurrentGame.Code;
            parameters["type"] = LeaderboardType.VENUE;

            GALROREL.I.Connection.Call<LeaderboardResponse>("/client/games/premium/pass/leaders", parameters, response =>
            {
                if (handler != null)
                {
                    handler(response);
                }
            }, true);
        }

        public void GetTerminalLeaderboard(LeaderboardDelegate handler)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters["code"] = GALROREL.I.Games.CurrentGame.Code;
            parameters["type"] = LeaderboardType.TERMINAL;

            GALROREL.I.Connection.Call<LeaderboardResponse>("/client/games/premium/pass/leaders", parameters, response =>
            {
                if (handler != null)
                {
                    handler(response);
                }
            }, true);
        }

        private void cacheCredentials()
        {
            GALROREL.I.Prefs.SaveInt(ScoreKey, score);
            GALROREL.I.Prefs.SaveString(UserIdKey, GALROREL.I.Session.ConnectedAccount.Id.ToString());
        }

        private void loadCredentials()
        {
            score = GALROREL.I.Prefs.GetInt(ScoreKey, score);
        }

        private void onSessionStarted(AuthResponse response)
        {
            // A missing cached id defaults to -1, so unless the account id is -1 the else branch
            // runs. That branch clears only entrances, and score keeps whatever value it had.
            long cachedUserId = long.Parse(GALROREL.I.Prefs.GetString(UserIdKey, "-1"));
            if (cachedUserId == GALROREL.I.Session.ConnectedAccount.Id)
            {
                loadCredentials();
            }
            else
            {
                entrances = null;
            }
        }

        private void onSessionClosed()
        {
            // Closing a session zeroes only the in-memory score; the cached value in preferences
            // stays for the next session of the same account.
            score = 0;
        }
    }
}
