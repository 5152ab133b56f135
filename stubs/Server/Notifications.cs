// Part of the stand-in servers: the in-game notifications (the prizes guests claimed) and the official rules page that
// the terms popup's web view loads.
using System.Linq;

namespace StandIn
{
    public sealed partial class StandInServer
    {
        void RouteNotifications()
        {
            Route("/client/notifications", c => new { notifications = PrizeWinners(c) });
            Route("/legal/official-rules", c => RulesPage);
        }

        /// <summary>The latest ten prizes claimed at the caller's venue (drawing entries are no win), newest first.</summary>
        object[] PrizeWinners(Call c)
        {
            string venue = c.Str("venueId");
            return accounts.SelectMany(a => a.Claims).Where(w => w.Entries == 0 && (venue == null || w.VenueId == venue))
                .OrderByDescending(w => w.Id).Take(10)
                .Select(w => (object)new { id = w.Id, prizeName = (string)FindReward(w.Reward)["name"], prizeImage = Image(w.Reward + "-thumb"), venueId = w.VenueId, venueName = w.VenueName, terminalName = w.Terminal })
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
