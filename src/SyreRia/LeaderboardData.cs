/*
 * Stores one leaderboard entry: nickname, emoticon, venue and terminal names, an integer score and
 * a long id. Values only pass through settable properties, with no ranking or sorting here. A new
 * instance has null strings and Score and Id at zero.
 */
using SyreRia;

namespace SyreRia
{
    public class LeaderboardData
    {
        private string nickname;
        private string emoticon;
        private string terminalName;
        private string venueName;
        private int score;
        private long id;

        public LeaderboardData()
        {
        }

        public string Emoticon
        {
            get { return emoticon; }
            set { emoticon = value; }
        }

        public string Nickname
        {
            get { return nickname; }
            set { nickname = value; }
        }

        public int Score
        {
            get { return score; }
            set { score = value; }
        }

        public string TerminalName
        {
            get { return terminalName; }
            set { terminalName = value; }
        }

        public string VenueName
        {
            get { return venueName; }
            set { venueName = value; }
        }

        public long Id
        {
            get { return id; }
            set { id = value; }
        }
    }
}
