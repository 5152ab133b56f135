// Part of the stand-in servers: earning (the VAST ad server with its tracking and click-through page, ad views, the
// interstitial's progress, surveys and their pages, the app-store e-mail and bonus code, credits bought).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    /// <summary>An ad the VAST server gave a player: its click-through page opened, its bonus credited.</summary>
    public sealed class ServedAd
    {
        public int Id;
        public string Creative, Placement;
        public long Player;
        public bool Opened, Credited;
    }

    public sealed partial class StandInServer
    {
        readonly List<ServedAd> served = new List<ServedAd>();
        readonly List<string> tracked = new List<string>();

        /// <summary>The tracking URLs the ads' players hit, in order (path and query).</summary>
        public IReadOnlyList<string> Tracked { get { lock (gate) return tracked.ToList(); } }

        void RouteEarn()
        {
            Route("/vast", c => VastWrapper(c));
            Route("/vast/inline", c => VastInLine(c));
            Route("/vast/media/{creative}", c => "<blank video " + c.Str("creative") + ">");
            Route("/vast/track/{event}", c => Track(c));
            Route("/vast/click", c => ClickPage(c));
            Route("/client/account/ad/view", c => AdView(Authorized(c), c.Required("type")));
            Route("/client/games/premium/pass/ad/view", c => PremiumAdView(c));
            Route("/client/account/clickthrough/complete", c => ClickThrough(Authorized(c)));
            Route("/client/account/ad/interstitial/complete", c => InterstitialComplete(c));
            Route("/client/account/survey/typeform", c => new { typeForm = TypeForms(Authorized(c)).FirstOrDefault() });
            Route("/client/account/survey/typeform/complete", c => TypeFormComplete(c, false));
            Route("/client/games/premium/pass/survey/typeform/complete", c => TypeFormComplete(c, true));
            Route("/client/account/survey/survata/complete", c => Survata(c, false));
            Route("/client/games/premium/pass/survey/survata/complete", c => Survata(c, true));
            Route("/client/account/survey/tapresearch/complete", c => TapResearch(c));
            Route("/client/account/store/info/email", c => StoreInfoEmail(c));
            Route("/client/account/bonus/code/redeem", c => RedeemBonusCode(c));
            Route("/client/account/credits/buy", c => BuyCredits(c));
            Route("/surveys/survata", c => SurveyPage(c, "Survata survey", "postal code " + c.Str("postalCode"),
                "surveyComplete", "surveyFail", "surveySkip", "close", "ping"));
            Route("/surveys/typeform", c => SurveyPage(c, "TypeForm survey", "game " + c.Str("game"), "complete", "close", "ping"));
        }

        JObject Ads { get { return (JObject)Settings()["settings"]["ads"]; } }

        JObject Earn { get { return (JObject)Data("earn.json"); } }

        #region VAST

        /// <summary>The ad tag: a wrapper that sends the player to the in-line ad, with its own impression and tracking.</summary>
        string VastWrapper(Call c)
        {
            return "<VAST version=\"2.0\"><Ad id=\"wrapper\"><Wrapper><AdSystem>StandIn</AdSystem>"
                + "<VASTAdTagURI><![CDATA[" + Url + "/vast/inline?player=" + c.Str("player") + "&placement=" + c.Str("placement") + "]]></VASTAdTagURI>"
                + "<Impression><![CDATA[" + Url + "/vast/track/impression?ad=wrapper]]></Impression>"
                + "<Creatives><Creative><Linear><TrackingEvents>"
                + "<Tracking event=\"start\"><![CDATA[" + Url + "/vast/track/start?ad=wrapper]]></Tracking>"
                + "</TrackingEvents></Linear></Creative></Creatives></Wrapper></Ad></VAST>";
        }

        /// <summary>One linear ad from the data, in turn: its media file, duration, click-through and tracking URLs on this
        /// server. The ad is kept as served to the player the tag names. No ads in the data: an empty answer (no fill).</summary>
        string VastInLine(Call c)
        {
            JArray creatives = (JArray)Earn["ads"];
            if (creatives.Count == 0) return "";
            JObject creative = (JObject)creatives[served.Count % creatives.Count];
            long.TryParse(c.Str("player"), out long player);
            var ad = new ServedAd { Id = served.Count + 1, Creative = (string)creative["id"], Placement = c.Str("placement"), Player = player };
            served.Add(ad);
            string track = Url + "/vast/track/{0}?ad=" + ad.Id;
            string events = string.Concat(new[] { "creativeView", "start", "firstQuartile", "midpoint", "thirdQuartile", "complete" }
                .Select(e => "<Tracking event=\"" + e + "\"><![CDATA[" + string.Format(track, e) + "]]></Tracking>"));
            return "<VAST version=\"2.0\"><Ad id=\"" + ad.Id + "\"><InLine><AdSystem>StandIn</AdSystem><AdTitle>" + creative["title"] + "</AdTitle>"
                + "<Impression><![CDATA[" + string.Format(track, "impression") + "]]></Impression>"
                + "<Creatives><Creative id=\"" + creative["id"] + "\"><Linear><Duration>" + creative["duration"] + "</Duration>"
                + "<TrackingEvents>" + events + "</TrackingEvents>"
                + "<VideoClicks><ClickThrough><![CDATA[" + Url + "/vast/click?ad=" + ad.Id + "]]></ClickThrough>"
                + "<ClickTracking><![CDATA[" + string.Format(track, "click") + "]]></ClickTracking></VideoClicks>"
                + "<MediaFiles><MediaFile delivery=\"progressive\" type=\"video/mp4\" width=\"1280\" height=\"720\" bitrate=\"800\" scalable=\"true\" maintainAspectRatio=\"true\">"
                + "<![CDATA[" + Url + "/vast/media/" + creative["id"] + ".mp4]]></MediaFile></MediaFiles>"
                + "</Linear></Creative></Creatives></InLine></Ad></VAST>";
        }

        object Track(Call c)
        {
            tracked.Add("/vast/track/" + c.Str("event") + "?ad=" + c.Str("ad"));
            return new { result = true };
        }

        /// <summary>The advertiser's page: opening it makes the ad's click-through bonus due.</summary>
        string ClickPage(Call c)
        {
            int.TryParse(c.Str("ad"), out int id);
            ServedAd ad = served.FirstOrDefault(a => a.Id == id);
            if (ad == null) throw new ApiError("Unknown ad");
            ad.Opened = true;
            return Page(ad.Creative, "Thanks for visiting our sponsor.");
        }

        #endregion

        #region Ads

        /// <summary>An ad watched: the settings' amounts for its type (EARN: the video ad view, INTERSTITIAL), in credits
        /// instead of tokens when the game is served in credits.</summary>
        object AdView(Account account, string type)
        {
            int tokens, rewardPoints;
            if (type == "EARN")
            {
                tokens = (int)Ads["videoAdViewTokens"];
                rewardPoints = (int)Ads["videoAdViewRewardPoints"];
            }
            else if (type == "INTERSTITIAL")
            {
                tokens = (int)Ads["interstitialTokens"];
                rewardPoints = (int)Ads["interstitialRewardPoints"];
            }
            else throw new ApiError("Unknown ad type " + type);
            int credits = InCredits() ? tokens : 0;
            tokens -= credits;
            account.Tokens += tokens;
            account.Credits += credits;
            account.RewardPoints += rewardPoints;
            return new { client = account.User(), awardedTokens = tokens, awardedRewardPoints = rewardPoints, awardedCredits = credits };
        }

        object PremiumAdView(Call c)
        {
            Account account = Authorized(c);
            if (c.Required("type") != "EARN" && c.Str("type") != "INTERSTITIAL") throw new ApiError("Unknown ad type " + c.Str("type"));
            string prefix = c.Str("type") == "EARN" ? "videoAdView" : "interstitial";
            return PremiumPass(c, account, (int)Ads[prefix + "Tokens"], (int)Ads[prefix + "RewardPoints"]);
        }

        /// <summary>The premium pass credited with tokens and points: the answer with the account and its pass.</summary>
        object PremiumPass(Call c, Account account, int tokens, int points)
        {
            account.PremiumTokens += tokens;
            account.PremiumPoints += points;
            return new
            {
                client = account.User(),
                awardedTokens = tokens,
                awardedRewardPoints = points,
                clientPPGame = account.PremiumPass((int)Game(c.Required("game"))["id"])
            };
        }

        /// <summary>The click-through bonus, once for each ad whose page the account opened.</summary>
        object ClickThrough(Account account)
        {
            ServedAd ad = served.FirstOrDefault(a => a.Player == account.Id && a.Opened && !a.Credited);
            if (ad == null) throw new ApiError("No ad click-through to credit.");
            ad.Credited = true;
            account.Tokens += (int)Ads["clickThroughTokens"];
            account.RewardPoints += (int)Ads["clickThroughRewardPoints"];
            return new { client = UpdateInfo(account) };
        }

        object InterstitialComplete(Call c)
        {
            Account account = Authorized(c);
            GameProgress progress = account.Progress((int)Game(c.Required("code"))["id"]);
            progress.InterstitialsProgress = 0;
            return new { client = UpdateInfo(account), clientGame = progress.ClientGame() };
        }

        object UpdateInfo(Account account)
        {
            return new { tokens = account.Tokens, credits = account.Credits, rewardPoints = (int)account.RewardPoints, jackpotAmount = jackpotTotal };
        }

        #endregion

        #region Surveys

        /// <summary>The TypeForm surveys of the data that the account has not completed.</summary>
        IEnumerable<JObject> TypeForms(Account account)
        {
            return ((JArray)Earn["typeForm"]).Cast<JObject>().Where(s => !account.SurveysDone.Contains((string)s["hash"]));
        }

        /// <summary>A TypeForm survey completed: its amounts credited, once.</summary>
        object TypeFormComplete(Call c, bool premium)
        {
            Account account = Authorized(c);
            JObject survey = TypeForms(account).FirstOrDefault(s => (string)s["id"] == c.Str("id") && (string)s["hash"] == c.Str("hash"));
            if (survey == null) throw new ApiError("This survey is not available.");
            account.SurveysDone.Add((string)survey["hash"]);
            int tokens = (int)survey["completeTokens"], points = (int)survey["completeRewardPoints"];
            if (premium) return PremiumPass(c, account, tokens, points);
            Pay(account, tokens);
            account.RewardPoints += points;
            return new { client = account.User() };
        }

        object Survata(Call c, bool premium)
        {
            Account account = Authorized(c);
            int tokens = (int)Ads["surveyCompleteTokens"], points = (int)Ads["surveyCompleteRewardPoints"];
            if (premium) return PremiumPass(c, account, tokens, points);
            Pay(account, tokens);
            account.RewardPoints += points;
            return new { client = account.User(), awardedTokens = tokens, awardedRewardPoints = points };
        }

        /// <summary>A TapResearch survey finished: the reward it offered, within the settings' maximum.</summary>
        object TapResearch(Call c)
        {
            Account account = Authorized(c);
            int.TryParse(c.Str("tokens"), out int tokens);
            int.TryParse(c.Str("rewardPoints"), out int points);
            tokens = Math.Max(0, Math.Min(tokens, (int)Ads["tapResearchMaxTokens"]));
            points = Math.Max(0, Math.Min(points, (int)Ads["tapResearchMaxRewardPoints"]));
            Pay(account, tokens);
            account.RewardPoints += points;
            return new { client = account.User(), awardedTokens = tokens, awardedRewardPoints = points };
        }

        string SurveyPage(Call c, string title, string about, params string[] messages)
        {
            Authorized(c);
            return Page(title + " (" + about + ")", string.Concat(messages.Select(m => "<p><a href=\"uniwebview://" + m + "\">" + m + "</a></p>")));
        }

        static string Page(string title, string body)
        {
            return "<!DOCTYPE html><html><head><title>" + WebUtility.HtmlEncode(title) + "</title></head><body><h1>"
                + WebUtility.HtmlEncode(title) + "</h1>" + body + "</body></html>";
        }

        #endregion

        #region App store and credits

        object StoreInfoEmail(Call c)
        {
            Account account = Authorized(c);
            string email = c.Required("email");
            if (!email.Contains("@")) throw new ApiError("Please enter a valid email.");
            account.StoreInfoEmails.Add(email + " " + c.Str("storeGame"));
            return new { client = account.User() };
        }

        /// <summary>An account's bonus code (the one its popups show), redeemed once: the settings' app bonus credited to the
        /// caller, who redeems one code at most.</summary>
        object RedeemBonusCode(Call c)
        {
            Account account = Authorized(c);
            string code = c.Required("code").Trim();
            Account owner = accounts.FirstOrDefault(a => string.Equals(a.BonusCode, code, StringComparison.OrdinalIgnoreCase));
            if (owner == null) throw new ApiError("This bonus code is not valid.");
            if (owner.BonusCodeUsed || account.BonusRedeemed) throw new ApiError("This bonus code has already been redeemed.");
            owner.BonusCodeUsed = account.BonusRedeemed = true;
            JToken bonus = Settings()["settings"]["appBonus"];
            account.Tokens += (int)bonus["tokens"];
            account.RewardPoints += (int)bonus["rewardPoints"];
            return new { client = account.User(), awardedTokens = (int)bonus["tokens"], awardedRewardPoints = (int)bonus["rewardPoints"] };
        }

        /// <summary>Credits bought: a product of the settings whose card order (a check of its menu item) was paid through
        /// the card reader, each paid order once.</summary>
        object BuyCredits(Call c)
        {
            Account account = Authorized(c);
            JToken settings = Settings()["settings"];
            JToken product = settings["iapProducts"].Concat(settings["bonusCreditIapProducts"])
                .FirstOrDefault(p => (string)p["galrorelItemId"] == c.Str("galrorelItemId") && (string)p["value"] == c.Str("amount"));
            if (product == null) throw new ApiError("Unknown product.");
            string item = (string)MenuItem((string)product["galrorelItemId"])?["id"];
            Check paid = checks.FirstOrDefault(k => k.Paid && !k.Credited && k.Lines.Any(l => (string)l["menu_item_id"] == item));
            if (paid == null) throw new ApiError("No paid order of these credits.");
            paid.Credited = true;
            paidOrders--;
            account.Credits += (int)product["value"];
            return new { client = account.User() };
        }

        #endregion
    }
}
