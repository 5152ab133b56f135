// Part of the stand-in servers: the in-game notifications (the prizes guests claimed) and the official rules page that
// the terms popup's web view loads.
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    /// <summary>A prize a guest claimed, where they sat: what the in-game notifications tell the other guests.</summary>
    public sealed class PrizeWinner
    {
        public long Id;
        public string Prize, Image, VenueId, VenueName, Terminal;
    }

    public sealed partial class StandInServer
    {
        readonly List<PrizeWinner> prizeWinners = new List<PrizeWinner>();

        void RouteNotifications()
        {
            Route("/client/notifications", c => new { notifications = PrizeWinners(c) });
            Route("/legal/official-rules", c => RulesPage);
        }

        /// <summary>Records a claimed prize, with the venue and terminal the claim came from.</summary>
        public void AddPrizeWinner(Call c, string prize, string image)
        {
            prizeWinners.Add(new PrizeWinner
            {
                Id = prizeWinners.Count + 1,
                Prize = prize,
                Image = image,
                VenueId = c.Str("venueId"),
                VenueName = c.Str("venueName"),
                Terminal = c.Str("terminalName")
            });
        }

        /// <summary>The latest ten prizes claimed at the caller's venue, newest first.</summary>
        object[] PrizeWinners(Call c)
        {
            string venue = c.Str("venueId");
            return prizeWinners.Where(w => venue == null || w.VenueId == venue).Reverse().Take(10)
                .Select(w => (object)new { id = w.Id, prizeName = w.Prize, prizeImage = w.Image, venueId = w.VenueId, venueName = w.VenueName, terminalName = w.Terminal })
                .ToArray();
        }

        /// <summary>The rules page: its links send the messages the terms popup handles.</summary>
        const string RulesPage = @"<!DOCTYPE html>
<html><head><title>Official Rules</title></head>
<body>
<h1>Official Rules</h1>
<p>No purchase necessary to enter or win. Tokens and reward points have no cash value.</p>
<p><a href=""uniwebview://ping"">I'm still reading</a></p>
<p><a href=""uniwebview://close"">Close</a></p>
</body></html>";
    }
}
