// Part of the stand-in servers: the rewards center (the catalog of data/rewards.json, claims paid with reward points,
// their orders, drawing entries, recent wins, the skill question's forfeit) and the blank images the catalog names.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    /// <summary>A claim of a reward and its order, as the account keeps it.</summary>
    public sealed class RewardClaimRecord
    {
        public long Id, CreatedAt;
        public string Code, PaymentStatus, VenueId, VenueName, Terminal;
        public int Reward, Entries;
        public float Cost;
    }

    public sealed partial class StandInServer
    {
        /// <summary>A 1 x 1 transparent PNG.</summary>
        static readonly byte[] BlankImage = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAQAAAC1HAwCAAAAC0lEQVR42mNkYAAAAAYAAjCB0C8AAAAASUVORK5CYII=");

        void RouteRewards()
        {
            Route("/rewards/images/{name}", c => BlankImage);
            Route("/client/reward/categories", c => new { categories = Catalog()["categories"].Select(Category) });
            Route("/client/rewards", c => RewardsPage(c.Required("category"), (int?)c.Args["page"] ?? 0, (int?)c.Args["count"] ?? 10000));
            Route("/client/rewards/raffle/entries", c => new { entries = Entries(Authorized(c)) });
            Route("/client/rewards/recent/wins", c => new { wins = RecentWins() });
            Route("/client/reward/orders", c => new { orders = Authorized(c).Claims.AsEnumerable().Reverse().Select(Order) });
            Route("/client/rewards/{id}", c => new { reward = Reward(FindReward(c)), galrorelItemId = (string)FindReward(c)["galrorelItemId"] });
            Route("/client/rewards/{id}/claim", Claim);
            Route("/client/rewards/{id}/skill/question/fail", c => new { client = Forfeit(Authorized(c), FindReward(c)).User() });
        }

        JObject Catalog() { return (JObject)Data("rewards.json"); }

        string Image(string name) { return Url + "/rewards/images/" + name + ".png"; }

        object Category(JToken c)
        {
            return new { id = (long)c["id"], name = (string)c["name"], code = (string)c["code"], version = (string)c["version"], searchKey = (string)c["searchKey"], index = (int)c["index"], picture = Image("category-" + c["code"]) };
        }

        JObject FindReward(Call c) { return FindReward(int.Parse(c.Required("id"))); }

        JObject FindReward(int id)
        {
            JObject reward = Catalog()["rewards"].Cast<JObject>().FirstOrDefault(r => (int)r["id"] == id);
            if (reward == null) throw new ApiError("This reward is no longer available.");
            return reward;
        }

        /// <summary>A catalog entry as the client's Reward reads it: its images, and its dates (a drawing ends after its
        /// endsInDays, other rewards after a year).</summary>
        JObject Reward(JObject entry)
        {
            var reward = (JObject)entry.DeepClone();
            string id = (string)entry["id"];
            reward["creatives"] = new JObject { ["normal"] = Image(id), ["large"] = Image(id + "-large"), ["thumb"] = Image(id + "-thumb") };
            reward["startsAt"] = Now - Day;
            reward["endsAt"] = Now + Day * ((int?)entry["endsInDays"] ?? 365);
            reward.Remove("endsInDays");
            reward.Remove("galrorelItemId");
            return reward;
        }

        /// <summary>The rewards of a category's search key (FEATURED: the featured ones), one page of them.</summary>
        object RewardsPage(string searchKey, int page, int count)
        {
            JObject category = Catalog()["categories"].Cast<JObject>().FirstOrDefault(c => (string)c["searchKey"] == searchKey);
            if (category == null && searchKey != "FEATURED") throw new ApiError("Unknown category " + searchKey);
            JObject[] rewards = Catalog()["rewards"].Cast<JObject>()
                .Where(r => category == null ? (bool?)r["featured"] == true : (string)r["category"] == (string)category["name"]).ToArray();
            return new { rewards = rewards.Skip(page * count).Take(count).Select(Reward), total = rewards.Length };
        }

        object[] Entries(Account account)
        {
            return account.Claims.Where(c => c.Entries > 0).GroupBy(c => c.Reward)
                .Select(g => (object)new { rewardId = g.Key, entries = g.Sum(c => c.Entries) }).ToArray();
        }

        /// <summary>The prizes claimed by every account (drawing entries are no win), newest first.</summary>
        object[] RecentWins()
        {
            return accounts.SelectMany(a => a.Claims).Where(c => c.Entries == 0).OrderByDescending(c => c.CreatedAt).Take(20)
                .Select(c => (object)new { id = c.Reward, name = (string)FindReward(c.Reward)["name"], image = Image(c.Reward + "-thumb"), createdAt = c.CreatedAt, updatedAt = c.CreatedAt })
                .ToArray();
        }

        /// <summary>An order as the client's RewardOrder reads it; its createdAt is its age in milliseconds, which is
        /// what the claim status list subtracts from the current time.</summary>
        object Order(RewardClaimRecord claim)
        {
            return new { id = claim.Code, reward = Reward(FindReward(claim.Reward)), paymentStatus = claim.PaymentStatus, createdAt = Now - claim.CreatedAt };
        }

        /// <summary>A member pays a reward's points (entries times the points for a drawing): the member info sent is
        /// kept on the account, and the claim and its order with a claim code are answered.</summary>
        object Claim(Call c)
        {
            Account account = Authorized(c);
            if (account.Guest) throw new ApiError("Please create an account to claim rewards.");
            JObject reward = FindReward(c);
            int entries = (int?)c.Args["entries"] ?? 0;
            if ((bool?)reward["prizeDrawing"] == true && (entries < 1 || entries > 100)) throw new ApiError("Choose from 1 to 100 entries.");
            float cost = entries == 0 ? (float)reward["value"] : entries * (float)reward["value"];
            if (account.RewardPoints < cost) throw new ApiError("You don't have enough reward points for this reward.");
            account.FullName = Sent(c, "name", account.FullName);
            account.Address = Sent(c, "address", account.Address);
            account.SecondaryAddress = Sent(c, "address2", account.SecondaryAddress);
            account.City = Sent(c, "city", account.City);
            account.State = Sent(c, "state", account.State);
            account.Country = Sent(c, "country", account.Country);
            account.PhoneNumber = Sent(c, "phone", account.PhoneNumber);
            account.PostalCode = Sent(c, "zip", account.PostalCode);
            account.RewardPoints -= cost;
            var claim = new RewardClaimRecord
            {
                Id = accounts.Sum(a => a.Claims.Count) + 1,
                Code = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant(),
                PaymentStatus = "PENDING",
                Reward = (int)reward["id"],
                Entries = entries,
                Cost = cost,
                CreatedAt = Now,
                VenueId = c.Str("venueId"),
                VenueName = c.Str("venueName"),
                Terminal = c.Str("terminalName")
            };
            account.Claims.Add(claim);
            return new { client = account.User(), claim = new { id = claim.Id }, order = Order(claim), galrorelItemId = (string)reward["galrorelItemId"] };
        }

        static string Sent(Call c, string field, string held) { return string.IsNullOrEmpty(c.Str(field)) ? held : c.Str(field); }

        /// <summary>A wrong or late answer to the skill question forfeits the reward's points.</summary>
        Account Forfeit(Account account, JObject reward)
        {
            account.RewardPoints = Math.Max(0, account.RewardPoints - (float)reward["value"]);
            return account;
        }
    }
}
