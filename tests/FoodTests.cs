using System.Linq;
using StandIn;
using SyreRia;
using UnityEngine;
using Xunit;

[Collection("Player")]
public class FoodTests
{
    /// <summary>The airport program with the host's open URL for a tablet of the venue, a guest session and the promo strip.</summary>
    static Client Start(string device = "TAB-01")
    {
        var client = new Client(Mode.Airport);
        client.Do("call PlatformService.HandlePlatformOpenUrl {\"deviceSerial\":\"" + device + "\"}");
        Wait(client, "WelcomePopup(Clone)");
        client.Do("toggle AgreeToggle on");
        client.Do("call WelcomePopup.OnPlayButtonClicked");
        return client;
    }

    /// <summary>What the screen shows once it shows <paramref name="text"/>: the player's clock waits for the server
    /// (and the card reader's swipe) only a little each frame, so a busy machine needs a long timeout.</summary>
    static string Wait(Client client, string text) { return client.WaitFor(text, 600f); }

    /// <summary>A classic burger (its default option) from the carousel, then the check page with the server's totals.</summary>
    static string ToCheck(Client client, string subtotal = "$12.50")
    {
        Player.RunFor(1f);
        Wait(client, "FOPromoPage(Clone)");
        client.Do("click expandButton");
        Wait(client, "priceText \"$12.50\"");
        client.Do("click slider/addButton");
        Wait(client, "FOFoodItemRadioOptions(Clone)");
        client.Do("click addToCheckButton");
        Wait(client, "FOSuggestionsPage(Clone)");
        client.Do("click checkButton");
        return Wait(client, "subtotalText \"" + subtotal + "\"");
    }

    [Fact]
    public void TheVenuesDeviceGetsThePromoStripAndAnUnknownDeviceTheUnavailablePage()
    {
        using (Client client = Start())
        {
            string shown = Wait(client, "Order food and earn 500 Tokens and 10 Reward Points!");
            Assert.Contains("FOPromoPage(Clone)", shown);
            string[] tiles = shown.Split('\n').Where(l => l.Contains("titleText")).Select(l => l.Trim()).ToArray();
            Assert.Equal(new[] { "titleText \"Burgers\"", "titleText \"Salads\"", "titleText \"Desserts\"", "titleText \"Beverages\"" }, tiles);
        }
        using (Client client = Start("TAB-99"))
        {
            string shown = Wait(client, "FOUnavailablePage(Clone)");
            Assert.DoesNotContain("FOPromoPage", shown);
        }
    }

    [Fact]
    public void TheMenuItsCategoriesSubCategoriesFoodsDrinksAndTheEnlargedFood()
    {
        using (Client client = Start())
        {
            Wait(client, "FOPromoPage(Clone)");
            client.Do("call BottomMenu.OnDrinksButtonClicked");
            Assert.Contains("titleText \"Beverages\"", Wait(client, "FOFoodCategoryPage(Clone)"));
            client.Do("click expandButton");
            string shown = Wait(client, "priceText \"$12.50\"");
            Assert.Contains("slider\n          titleText \"Classic Burger\"", shown);
            client.Do("click FOFoodLargeCategoryItem(Clone)/clickButton");
            shown = Wait(client, "titleText \"Veggie Burger\"");
            Assert.Contains("titleText \"Sides\"", shown);
            Assert.Contains("descriptionText \"Half a pound of beef, lettuce, tomato and pickles on a to...\"", shown);
            client.Do("click FOFoodSubCategoryItem(Clone)/clickButton");
            Wait(client, "titleText \"Onion Rings\"");
            client.Do("click FOFoodItem(Clone)/detailsButton#4");
            shown = Wait(client, "FOFoodEnlargedDetailPage(Clone)");
            Assert.Contains("titleText \"Fries\"", shown);
            Assert.Contains("totalFoodsCount \"2\"", shown);
        }
    }

    [Fact]
    public void ASubCategoryItemGoneBeforeItsImageArrivesIsLeftAlone()
    {
        System.IO.TextWriter log = System.Console.Error;
        var printed = new System.IO.StringWriter();
        System.Console.SetError(printed);
        try
        {
            using (var client = new Client())
            {
                Wait(client, "WelcomePopup(Clone)");
                var category = new FoodSubCategory { ImageUrl = client.Server.Url + "/images/menu/sides.png" };
                FOFoodSubCategoryItem gone = null, kept = null;
                Player.Post(() =>
                {
                    var prefab = Resources.Load<FOFoodSubCategoryItem>("Prefabs/FoodOrder/Items/FOFoodSubCategoryItem");
                    gone = Object.Instantiate(prefab);
                    kept = Object.Instantiate(prefab);
                    gone.Initialize(category);
                    kept.Initialize(category);
                    Object.Destroy(gone.gameObject);
                });
                Assert.True(Player.RunUntil(() => kept != null && kept.GetComponentInChildren<LoadableImage>().Sprite != null, 600f));
                Player.RunFor(0.5f);
                Assert.DoesNotContain("NullReferenceException", printed.ToString());
            }
        }
        finally
        {
            System.Console.SetError(log);
        }
    }

    [Fact]
    public void OptionsKeepTheirRulesAndPriceTheSameOrderMergesUpToFiveAndSuggestionsFollow()
    {
        using (Client client = Start())
        {
            Wait(client, "FOPromoPage(Clone)");
            client.Do("click expandButton");
            Wait(client, "priceText \"$12.50\"");
            client.Do("click slider/addButton");
            Wait(client, "FOFoodItemRadioOptions(Clone)");
            foreach (int option in new[] { 4, 5, 6, 1 }) client.Do("toggle FOFoodItemOptionToggle(Clone)/toggle#" + option + " on");
            string shown = client.Show("FOFoodDetailPage(Clone)");
            Assert.Contains("priceText \"$16.00\"", shown);
            bool[] toggles = shown.Split('\n').Where(l => l.Contains("[toggle")).Select(l => l.Contains("[toggle on]")).ToArray();
            Assert.Equal(new[] { true, false, false, false, true, true }, toggles);
            client.Do("click addToCheckButton");
            Wait(client, "Classic Burger has been added to your check.");
            Wait(client, "titleText \"Bottled Water\"");
            Assert.Equal(new[] { "Chocolate Cake", "Cola", "Bottled Water" },
                client.Show("FOSuggestionsPage(Clone)").Split('\n').Where(l => l.Contains("titleText")).Select(l => l.Split('"')[1]));
            Assert.DoesNotContain("foodOptionsView", client.Show("FOSuggestionsPage(Clone)"));

            for (int i = 0; i < 2; i++)
            {
                client.Do("click continueButton");
                Wait(client, "priceText \"$12.50\"");
                client.Do("click slider/addButton");
                Wait(client, "FOFoodItemRadioOptions(Clone)");
                client.Do("click addToCheckButton");
                Wait(client, "FOSuggestionsPage(Clone)");
            }
            Assert.Contains("countText \"3\"", client.Show("checkBadge"));
            client.Do("click checkButton");
            Wait(client, "subtotalText \"$41.00\"");
            Assert.Contains("descriptionText \"Medium\"\n      priceText \"$25.00\"\n      countText \"2\"", client.Show("FOCheckItemsView(Clone)"));
            for (int i = 0; i < 4; i++) client.Do("click FOCheckFoodItem(Clone)/addButton#2");
            shown = Wait(client, "You're allowed to order up to a maximum of 5 of each item");
            Assert.Contains("countText \"5\"", shown);
            Assert.Contains("countText \"6\"", client.Show("checkBadge"));
        }
    }

    /// <summary>Has the server answer from a copy of its menu that <paramref name="change"/> changes.</summary>
    static void Menu(Client client, System.Action<Newtonsoft.Json.Linq.JToken> change)
    {
        Newtonsoft.Json.Linq.JToken menu = client.Server.Data("menu.json");
        change(menu);
        System.IO.File.WriteAllText(System.IO.Path.Combine(client.Data, "menu.json"), menu.ToString());
    }

    [Fact]
    public void UntickingTheChoiceOfAnOptionalOneChoiceGroupTakesItOffThePrice()
    {
        using (Client client = Start())
        {
            Menu(client, menu => menu["modifiers"][0]["groups"][1]["selectionType"] = "RADIO");
            Wait(client, "FOPromoPage(Clone)");
            client.Do("click expandButton");
            Wait(client, "priceText \"$12.50\"");
            client.Do("click slider/addButton");
            Wait(client, "FOFoodItemRadioOptions(Clone)");
            client.Do("toggle FOFoodItemOptionToggle(Clone)/toggle#4 on");
            Assert.Contains("\"$13.50\"", client.Show("FOFoodDetailPage(Clone)/priceText"));
            client.Do("toggle FOFoodItemOptionToggle(Clone)/toggle#4 off");
            Assert.Contains("\"$12.50\"", client.Show("FOFoodDetailPage(Clone)/priceText"));
        }
    }

    [Fact]
    public void ASuggestionsOptionsOpenWhenItsModifiersFailedToLoad()
    {
        using (Client client = Start())
        {
            Menu(client, menu => menu["lastUpsells"] = new Newtonsoft.Json.Linq.JArray(201));
            client.Server.FailOnce("/galrorel-web-service/services/refData/getModifierCollection/201");
            ToCheck(client);
            Wait(client, "titleText \"Caesar Salad\"");
            client.Do("click FOCheckFoodItem(Clone)/addButton#2");
            Assert.Contains("foodOptionsView", Wait(client, "foodOptionsView"));
        }
    }

    [Fact]
    public void TheCheckHasTheServersTotalsAndTheGratuityAndADeclinedCardKeepsTheOrder()
    {
        using (Client client = Start())
        {
            ToCheck(client);
            Assert.Contains("taxText \"$1.00\"\n  gratuityText \"$2.25\"\n  totalText \"$15.75\"", client.Show("FOCheckInfoView(Clone)"));
            client.Do("call VerticalScrollSnap.SnapTo 20");
            client.Do("toggle carryOutToggle on");
            Assert.Contains("totalText \"$16.00\"", client.Show("FOCheckInfoView(Clone)"));
            client.Do("click placeOrderButton");
            Assert.Contains("Please swipe your card", Wait(client, "swipeSuggestion"));
            Wait(client, "Transaction is cancelled. Declined (12)");
            Assert.DoesNotContain(client.Server.Checks, c => c.Paid);
            Assert.Contains("countText \"1\"", client.Show("checkBadge"));
        }
    }

    [Fact]
    public void AnApprovedCardCompletesTheOrderAwardsTheTokensAndSendsTheReceipt()
    {
        using (Client client = Start())
        {
            ToCheck(client);
            client.Server.ApproveCards(false);
            client.Do("click placeOrderButton");
            string shown = Wait(client, "FOOrderCompletePage(Clone)");
            Assert.Contains("Enter your e-mail address to receive your receipt.", shown);
            client.Do("type emailInputField guest@example.com");
            client.Do("click sendButton");
            Wait(client, "FOPromoPage(Clone)");
            Assert.True(Player.RunUntil(() => client.Server.Accounts.Single().Tokens == 1500, 600f));
            Wait(client, "tokensLabel \"1,500\"");
            Check check = client.Server.Checks.Single(c => c.Paid);
            Assert.False(check.Tab);
            Assert.Contains(new System.Collections.Generic.KeyValuePair<string, string>("guest@example.com", check.Number.ToString()), client.Server.Receipts);
        }
    }

    /// <summary>Pays the check page's order by an approved card and opens a tab on the reader; the tab the server holds.</summary>
    static Check OpenTab(Client client)
    {
        client.Server.ApproveCards(true);
        client.Do("click placeOrderButton");
        Wait(client, "FOOrderCompletePage(Clone)");
        client.Do("click skipButton");
        Wait(client, "FOPromoPage(Clone)");
        return client.Server.Checks.Single(c => c.Tab);
    }

    static void TypePin(Client client, string pin)
    {
        foreach (char digit in pin) client.Do("click fONumPadView/button" + digit);
    }

    [Fact]
    public void TheHolderOpensATabOnTheReaderWithTheCardsPinAndTheTip()
    {
        using (Client client = Start())
        {
            ToCheck(client);
            client.Server.ApproveCards(true);
            client.Do("click placeOrderButton");
            string shown = Wait(client, "FOOrderCompletePage(Clone)");
            Assert.Contains("Your tab has been started.", shown);
            Assert.Contains("Your PIN code is the last 4 digits of your card.", shown);
            client.Do("type emailInputField guest@example.com");
            client.Do("click sendButton");
            shown = Wait(client, "FOPromoPage(Clone)");
            Assert.Contains("countText \"1\"", client.Show("checkBadge"));
            Check tab = client.Server.Checks.Single(c => c.Paid);
            Assert.True(tab.Tab);
            Assert.Equal("4242", tab.Pin);
            Assert.Equal(2.25f, tab.Tip);
        }
    }

    [Fact]
    public void AddingToTheTabTakesTheCardsPinAndTheFourthWrongPinClosesTheTab()
    {
        using (Client client = Start())
        {
            ToCheck(client);
            Check tab = OpenTab(client);
            string shown = ToCheck(client, "$25.00");
            Assert.Contains("FOItemsInYourTabTextItem(Clone)", shown);
            Assert.Contains("FOTabCheckFoodItem(Clone)", shown);
            client.Do("click addToTabButton");
            Wait(client, "EnterPinPopup(Clone)");
            for (int i = 0; i < 3; i++) TypePin(client, "1111");
            Assert.Contains("Sorry, wrong pin code.", client.Show("EnterPinPopup(Clone)"));
            TypePin(client, "4242");
            shown = Wait(client, "TabCompletePopup(Clone)");
            Assert.Equal(2, tab.Lines.Count);
            client.Do("click yesButton");
            Wait(client, "FOPromoPage(Clone)");
            Assert.True(Player.RunUntil(() => client.Server.Accounts.Single().Tokens == 2000, 600f));

            ToCheck(client, "$37.50");
            client.Do("click addToTabButton");
            Wait(client, "EnterPinPopup(Clone)");
            for (int i = 0; i < 4; i++) TypePin(client, "1111");
            shown = Wait(client, "For security reasons we closed the tab.");
            Assert.True(tab.Closed);
            Assert.Equal(2, tab.Lines.Count);
        }
    }

    [Fact]
    public void TheTipOfTheTabChangesWithThePinAndTheTabCloses()
    {
        using (Client client = Start())
        {
            ToCheck(client);
            Check tab = OpenTab(client);
            client.Do("call BottomMenu.OnCheckButtonClicked");
            Assert.Contains("closeYourTabButton", Wait(client, "gratuityText \"$2.25\""));
            client.Do("call VerticalScrollSnap.SnapTo 20");
            Wait(client, "EnterPinPopup(Clone)");
            TypePin(client, "4242");
            Assert.True(Player.RunUntil(() => tab.Tip == 2.5f, 600f));
            Assert.Contains("gratuityText \"$2.50\"", client.Show("FOCheckInfoView(Clone)"));

            client.Do("click closeYourTabButton");
            Assert.True(Player.RunUntil(() => tab.Closed, 600f));
            Assert.True(Player.RunUntil(() => !client.Show("BottomMenu").Contains("checkBadge"), 600f));
        }
    }

    [Fact]
    public void TheTabTheServerHoldsForTheDeviceIsLoadedWhenASessionStarts()
    {
        using (Client client = Start())
        {
            ToCheck(client);
            OpenTab(client);
            Player.Reset();
            Scenes.Load();
            Wait(client, "FOPromoPage(Clone)");
            Assert.True(Player.RunUntil(() => client.Show("checkBadge").Contains("countText \"1\""), 600f));
            client.Do("call BottomMenu.OnCheckButtonClicked");
            string shown = Wait(client, "subtotalText \"$12.50\"");
            Assert.Contains("FOTabCheckFoodItem(Clone)", shown);
            Assert.Contains("closeYourTabButton", shown);
        }
    }

    [Fact]
    public void AnOnSitePrizeIsAvailableOrderedAtTheVenueAndRedeemed()
    {
        using (Client client = Start())
        {
            Wait(client, "FOPromoPage(Clone)");
            Account member = client.Server.Accounts.Single();
            member.Guest = false;
            member.RewardPoints = 100;
            bool? available = null;
            GALROREL.I.Flo.CheckOnSitePrizeAvailable(107, a => available = a);
            Assert.True(Player.RunUntil(() => available != null, 600f) && available.Value);

            GALROREL.I.Rewards.ClaimReward(107);
            Assert.True(Player.RunUntil(() => member.Claims.Any(k => k.PaymentStatus == "PAID"), 600f));
            Check order = client.Server.Checks.Single();
            Assert.Equal("102", (string)order.Lines.Single()["menu_item_id"]);
            Assert.True(Player.RunUntil(() => order.Closed, 600f));
        }
    }

    [Fact]
    public void OnADeviceThatWritesDecimalsWithACommaTheTabKeepsTheReadersTipAndTheServersAmounts()
    {
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        using (Client client = Start())
        {
            try
            {
                ToCheck(client);
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                OpenTab(client);
                Assert.Equal(2.25f, GALROREL.I.Orders.TabInfo.TipAmount);

                Player.Reset();
                Scenes.Load();
                Wait(client, "FOPromoPage(Clone)");
                Assert.True(Player.RunUntil(() => client.Show("checkBadge").Contains("countText \"1\""), 600f));
                OpenTabInfo tab = GALROREL.I.Orders.TabInfo;
                Assert.Equal(new[] { 15.75f, 1f, 2.25f, 12.5f }, new[] { tab.Total, tab.Tax, tab.TipAmount, tab.Orders.Single().Food.Price });
            }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        }
    }

    [Fact]
    public void TheTipFlowAnswersOnceAndOnlyAfterTheServerTookTheTip()
    {
        using (Client client = Start())
        {
            ToCheck(client);
            Check tab = OpenTab(client);
            var results = new System.Collections.Generic.List<string>();
            GALROREL.I.Flow.StartSetTipFlow(3f, result => results.Add(result + " " + tab.Tip));
            Wait(client, "EnterPinPopup(Clone)");
            TypePin(client, "4242");
            Assert.True(Player.RunUntil(() => results.Count > 0, 600f));
            Player.RunFor(1f);
            Assert.Equal(new[] { "Success 3" }, results);
        }
    }
}
