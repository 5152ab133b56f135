// Part of the stand-in servers: the venue's point of sale ("PAPI"): checks priced from data/menu.json (subtotal, tax),
// the device's open tab (keyed by the X_REST_UID header), its items, tip and PIN, the venue's own open checks (prizes),
// and the platform's award for a paid food order and redeem of an on-site prize.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    /// <summary>A check of the venue: its lines and totals; paid by card, or held open as the device's tab.</summary>
    public sealed class Check
    {
        public string Name, Device, Session, Pin;
        public int Number;
        public List<JObject> Lines = new List<JObject>();
        public float Subtotal, Tax, Tip;
        public bool Paid, Tab, Closed, Credited;
    }

    public sealed partial class StandInServer
    {
        const string Papi = "/papi/order";
        readonly List<Check> checks = new List<Check>();
        int lineIds, paidOrders;

        public IReadOnlyList<Check> Checks { get { lock (gate) return checks.ToList(); } }

        void RoutePapi()
        {
            Route(Papi + "/calculateTotal", c => CalculateTotal(c));
            Route(Papi + "/add", c => AddOpenCheck(c));
            Route(Papi + "/addcheck", c => Tab(c, true) is Check tab ? AddToTab(tab, c) : new { success = 0 });
            Route(Papi + "/closecheck", c => CloseCheck(c));
            Route(Papi + "/tabstatuscheck", c => TabStatus(checks.FirstOrDefault(k => k.Tab && !k.Closed && k.Device == c.Device)));
            Route("/papi/settip", c => SetTab(c, tab => tab.Tip = (float)c.Args["tip_amount"]));
            Route("/papi/setpin", c => SetTab(c, tab => tab.Pin = c.Required("pin_code")));
            Route("/client/account/food/buy", c => FoodBuy(Authorized(c)));
            Route("/client/reward/orders/{claimId}/redeem", c => new { result = Redeem(Authorized(c), c) });
        }

        static string Money(float amount) { return amount.ToString("0.00", CultureInfo.InvariantCulture); }

        /// <summary>An order's item priced from the menu, as the tab's items read: (item + options) x quantity.</summary>
        JObject Line(JToken item, int order)
        {
            JObject food = MenuItem((string)item["menu_item_id"]) ?? throw new ApiError("Not on the menu: " + item["menu_item_id"]);
            JObject[] options = Menu()["modifiers"].SelectMany(m => m["groups"]).SelectMany(g => g["options"]).Cast<JObject>().ToArray();
            var modifiers = ((item["modifiers"] as JArray) ?? new JArray()).Select(m =>
            {
                JObject option = options.FirstOrDefault(o => (string)o["id"] == (string)m["menu_item_id"]) ?? throw new ApiError("Not an option: " + m["menu_item_id"]);
                return new JObject { ["menu_item_id"] = (string)option["id"], ["menu_item_title"] = option["name"], ["menu_item_price"] = Money((float)option["price"]), ["quantity"] = (string)m["quantity"] };
            });
            return new JObject
            {
                ["id"] = (++lineIds).ToString(), ["menu_item_id"] = (string)food["id"], ["order_id"] = order.ToString(), ["menu_item_title"] = food["name"],
                ["menu_item_price"] = Money((float)food["price"]), ["quantity"] = (int)item["quantity"], ["modifiers"] = new JArray(modifiers)
            };
        }

        static float Amount(JObject line)
        {
            float each = float.Parse((string)line["menu_item_price"], CultureInfo.InvariantCulture)
                + line["modifiers"].Sum(m => float.Parse((string)m["menu_item_price"], CultureInfo.InvariantCulture) * (int)m["quantity"]);
            return each * (int)line["quantity"];
        }

        Check NewCheck(Call c)
        {
            var check = new Check { Number = 1001 + checks.Count, Device = c.Device };
            check.Name = "CHK" + check.Number;
            Add(check, c.Args["items"]);
            checks.Add(check);
            return check;
        }

        /// <summary>Adds the items to the check and prices it again: the subtotal and the venue's tax on it.</summary>
        void Add(Check check, JToken items)
        {
            check.Lines.AddRange(((items as JArray) ?? new JArray()).Select(i => Line(i, check.Number)));
            check.Subtotal = (float)Math.Round(check.Lines.Sum(Amount), 2);
            check.Tax = (float)Math.Round(check.Subtotal * (float)Menu()["taxRate"], 2);
        }

        /// <summary>A new check for the order: its totals, and the card reader to pay it with, which offers a tab when the
        /// venue keeps tabs and the device has none open.</summary>
        object CalculateTotal(Call c)
        {
            Check check = NewCheck(c);
            bool offerTab = (bool)Menu()["openTab"] && !checks.Any(k => k.Tab && !k.Closed && k.Device == c.Device);
            return new
            {
                success = 1,
                data = new
                {
                    subtotal = check.Subtotal, tax = check.Tax, total = check.Subtotal + check.Tax, check_name = check.Name,
                    swiper_url = CardReaderUrl, swiper_serial_number = "SWIPER-01", device_id = c.Device, open_tab = offerTab ? 1 : 0
                }
            };
        }

        /// <summary>An open check the venue settles itself (a prize): OPENCHECK orders only.</summary>
        object AddOpenCheck(Call c)
        {
            if (c.Str("payment_type") != "OPENCHECK") throw new ApiError("Card orders go through the card reader");
            Check check = NewCheck(c);
            return new { success = 1, data = new { check_id = check.Name, checkNumber = check.Number.ToString(), micros_bypass = 0, order_id = check.Number }, earnedTokens = 0, message = "" };
        }

        /// <summary>The device's open tab named in the request (with its session, when asked), or null.</summary>
        Check Tab(Call c, bool session)
        {
            return checks.FirstOrDefault(k => k.Tab && !k.Closed && k.Name == c.Str("check_id") && k.Device == c.Device && (!session || k.Session == c.Str("session")));
        }

        object SetTab(Call c, Action<Check> set)
        {
            Check tab = Tab(c, false);
            if (tab != null) set(tab);
            return new { success = tab != null };
        }

        object AddToTab(Check tab, Call c)
        {
            Add(tab, c.Args["items"]);
            tab.Tip = (float)c.Args["tip_amount"];
            paidOrders++;
            return new { success = 1 };
        }

        /// <summary>Closes the device's tab (check and session), or settles an open check of the venue.</summary>
        object CloseCheck(Call c)
        {
            Check check = c.Str("session") != null ? Tab(c, true) : checks.FirstOrDefault(k => !k.Tab && !k.Paid && !k.Closed && k.Name == c.Str("check_id"));
            if (check == null) return new { success = 0 };
            check.Closed = true;
            return new { success = 1, checkId = check.Name, order_id = check.Number, check_number = check.Number, message = "" };
        }

        object TabStatus(Check tab)
        {
            if (tab == null) return new { success = 0 };
            return new
            {
                success = 1,
                order = new
                {
                    id = tab.Number.ToString(), check_id = tab.Name, total = Money(tab.Subtotal + tab.Tax + tab.Tip), tax = Money(tab.Tax),
                    tip_amount = Money(tab.Tip), total_exception = "", total_tip_exception = "", payment_type = "FREEWAY",
                    tab_details = new { session_id = tab.Session, check_id = tab.Name, order_id = tab.Number.ToString(), pin_code = tab.Pin, device_id = tab.Device, tip_amount = Money(tab.Tip) },
                    items = tab.Lines
                }
            };
        }

        /// <summary>An on-site prize served: its claim is paid once the venue holds an open check for the prize's item.</summary>
        bool Redeem(Account account, Call c)
        {
            RewardClaimRecord claim = account.Claims.FirstOrDefault(k => k.Id.ToString() == c.Str("claimId")) ?? throw new ApiError("No such claim");
            string item = (string)MenuItem((string)FindReward(claim.Reward)["galrorelItemId"])?["id"];
            if (!checks.Any(k => !k.Tab && k.Name == c.Str("checkId") && k.Lines.Any(l => (string)l["menu_item_id"] == item)))
                throw new ApiError("The venue has no order of this prize");
            claim.PaymentStatus = "PAID";
            return true;
        }

        /// <summary>The settings' tokens (credits, when the store game is served in credits) and reward points for a food order
        /// paid by card.</summary>
        object FoodBuy(Account account)
        {
            if (paidOrders == 0) throw new ApiError("No paid food order");
            paidOrders--;
            JToken ads = Settings()["settings"]["ads"];
            bool credits = InCredits();
            int tokens = credits ? 0 : (int)ads["orderFoodTokens"], points = (int)ads["orderFoodRewardPoints"];
            account.Tokens += tokens;
            account.Credits += credits ? (int)ads["orderFoodCredits"] : 0;
            account.RewardPoints += points;
            return new { client = account.User(), awardedTokens = tokens, awardedRewardPoints = points };
        }
    }
}
