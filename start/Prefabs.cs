// The start's prefabs: the Resources paths whose last part is not the class the prefab carries, the prefabs that hold
// more than one component (the blackjack tables and hands), the animation events the code waits for, and the data
// assets (the build's configuration). Every other path is the engine stand-in's convention.
using System;
using SyreRia;
using UnityEngine;
using UnityEngine.UI;

static class Prefabs
{
    const string Game = "Games/blackjack/";
    /// <summary>The length of the sweep-away and win clips.</summary>
    const float ClipSeconds = 1f;

    public static void Register(Mode mode)
    {
        PremiumPrefabs.Register(mode);
        Resources.Register("GALRORELConfiguration", () =>
        {
            var config = new GameObject("GALRORELConfiguration").AddComponent<ConfigurationData>();
            config.Environment = Config.UrlConfig.Local;
            config.TerminalName = Scenes.TerminalName;
            return config.gameObject;
        });

        foreach (string folder in new[] { "Prefabs/Popups/", "Prefabs/PopupsLandscape/" })
        {
            string variant = Variant(mode, folder);
            Resources.Register(folder + "LoginPopup", typeof(LogInPopup));
            Resources.Register(folder + "CreditPaymentSuccessPopup", typeof(PaymentSuccessPopup));
            Resources.Register(folder + "CreditPaymentLoginSuccessPopup", typeof(PaymentLoginSuccessPopup));
            Resources.Register(folder + "CanadianCreditCardTransactionPopup", typeof(CreditCardTransactionPopup));
            foreach (string popup in new[] { "CreateAccountPopup", "CreateAccountCompletePopup", "DailyBonusClaimedPopup", "WonPrizesPopup" })
                Variant(folder + popup, popup.Replace("Popup", variant + "Popup"));
        }
        AirportPrefabs.Register(mode);
        Resources.Register("Prefabs/RewardCenterLandscape/RCAlertPopup", typeof(RCAlertStoreLandscapePopup));
        Resources.Register("Prefabs/RewardCenter/RCCategoryTab", () => new GameObject("RCCategoryTab", typeof(UITab), typeof(RCCategoryTab)));
        Resources.Register("Prefabs/RewardCenterLandscape/RCCategoryTab", () => new GameObject("RCCategoryTab", typeof(UITab), typeof(RCCategoryTabLandscape)));

        foreach (string hud in new[] { "Token", "Rp", "Credit" })
            Resources.Register("Prefabs/HUD/" + hud, () => new GameObject(hud, typeof(Image)));
        for (int i = 1; i <= 4; i++) Sprite(Game + "Sprites/bet-token-icon-" + i);

        foreach (string welcome in new[] { "WelcomePopup", "WelcomePopupLandscape" })
            Customize(Game + "Prefabs/" + welcome, typeof(WelcomePopup), go =>
            {
                GameObject error = go.GetComponent<WelcomePopup>().Error;
                error.AddComponent<Text>().text = "Please agree to the Terms & Conditions to play.";
                error.SetActive(false);
            });
        foreach (string notifications in new[] { "Notifications", "NotificationsLandscape" })
            Customize("Prefabs/HUD/" + notifications, typeof(NotificationPanel), go =>
            {
                foreach (Tooltip tooltip in go.GetComponentsInChildren<Tooltip>()) tooltip.gameObject.SetActive(false);
            });
        Resources.Register(Game + "Prefabs/SweepAwayCard", () => new GameObject("SweepAwayCard", typeof(SpriteRenderer)));
        Resources.Register(Game + "Prefabs/CardLandscape", typeof(Card));
        foreach (string gui in new[] { "GUIDealerTable", "GUIUserTable", "GUIDealerHand", "GUIUserHand" })
            Resources.Register(Game + "Prefabs/" + gui, () => new GameObject(gui));
        foreach (string suffix in new[] { "", "Landscape" })
        {
            Resources.Register(Game + "Prefabs/DealerTable" + suffix, () => Table<DealerGameTable, DealerGameTableView>("DealerTable"));
            Resources.Register(Game + "Prefabs/UserTable" + suffix, () => Table<UserGameTable, UserGameTableView>("UserTable"));
            Resources.Register(Game + "Prefabs/DealerHand" + suffix, () => Hand<DealerCardHand, DealerCardHandView, DealerHandAnimator>("DealerHand"));
            Resources.Register(Game + "Prefabs/UserHand" + suffix, () => Hand<UserCardHand, UserCardHandView, HandAnimator>("UserHand"));
            Resources.Register(Game + "Prefabs/UserBetView" + suffix, typeof(HandBetView));
            Resources.Register(Game + "Prefabs/DealerHandValueView" + suffix, typeof(HandValueView));
        }
        Customize(Game + "Prefabs/TableRulesPopup", typeof(TableRulesPopup), go => Scenes.Child(go, "rulesText").AddComponent<Text>().text =
            "Blackjack pays 3 to 2. Dealer stands on soft 17. Double down on any two cards. One split a seat.");
        Resources.Register(Game + "Prefabs/UserHandValueView", typeof(HandValueView));
        Resources.Register(Game + "Prefabs/UserHandValueViewLandscpae", typeof(HandValueView));
        RewardsPrefabs.Register(mode);
        FoodPrefabs.Register(mode);
        AccountPrefabs.Register(mode);
        EarnPrefabs.Register(mode);
    }

    /// <summary>A prefab of the convention whose content differs from the filled one: objects that wait hidden until the
    /// code shows them, texts that are the prefab's own.</summary>
    internal static void Customize(string path, Type behaviour, Action<GameObject> content)
    {
        Resources.Register(path, () =>
        {
            GameObject go = Resources.Prefab(path, behaviour);
            content(go);
            return go;
        });
    }

    /// <summary>The name part of the mode's popup subclasses for a prefab folder (portrait or landscape).</summary>
    internal static string Variant(Mode mode, string folder)
    {
        return mode == Mode.Airport ? "Airport" : folder.Contains("Landscape") ? "StoreLandscape" : "Store";
    }

    /// <summary>The prefab at the path carries the mode's subclass of the popup; <paramref name="content"/> sets what the
    /// filled prefab would not hold.</summary>
    internal static void Variant(string path, string className, Action<GameObject> content = null)
    {
        Type type = typeof(AbstractPopup).Assembly.GetType(className) ?? typeof(AbstractPopup).Assembly.GetType("SyreRia." + className);
        if (type == null) return;
        if (content == null) Resources.Register(path, type);
        else Customize(path, type, content);
    }

    static void Sprite(string path)
    {
        string name = path.Substring(path.LastIndexOf('/') + 1);
        Resources.Register(path, () => UnityEngine.Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f)));
    }

    static GameObject Table<TTable, TView>(string name) where TTable : GameTable where TView : GameTableView
    {
        var go = new GameObject(name);
        Scenes.Set(go.AddComponent<TTable>(), "view", go.AddComponent<TView>());
        return go;
    }

    /// <summary>A hand: its view and cards root (laid out by a HorizontalGroup), its animator, and the sweep-away and win
    /// animations whose clips call OnComplete when they end.</summary>
    static GameObject Hand<THand, TView, TAnimator>(string name) where THand : CardHand where TView : CardHandView where TAnimator : HandAnimator
    {
        var go = new GameObject(name);
        var hand = go.AddComponent<THand>();
        GameObject cardsRoot = Scenes.Child(go, "cardsRoot");
        var group = cardsRoot.AddComponent<HorizontalGroup>();
        var view = go.AddComponent<TView>();
        Scenes.Set(view, "cardsRoot", cardsRoot.transform);
        Scenes.Set(view, "horizontalGroup", group);
        Scenes.Set(hand, "view", view);
        Scenes.Set(hand, "cardsRoot", cardsRoot.transform);
        var animator = go.AddComponent<TAnimator>();
        Scenes.Set(hand, "animator", animator);

        GameObject sweepGo = Scenes.Child(go, "SweepAway");
        var sweep = sweepGo.AddComponent<SweepAwayAnimator>();
        Scenes.Set(sweep, "animator", Clips(sweepGo, "SweepAway"));
        GameObject wonGo = Scenes.Child(go, "Won");
        var won = wonGo.AddComponent<WonAnimator>();
        Animator wonClips = Clips(wonGo, "Won", "DoubleWon");
        Scenes.Set(won, "animator", wonClips);
        foreach (string banner in new[] { "wonBanner", "doubleDownWonBanner" })
        {
            var renderer = Scenes.Child(wonGo, banner, false).AddComponent<SpriteRenderer>();
            renderer.sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1) { name = banner == "wonBanner" ? "WON" : "DOUBLE WON" }, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
            Scenes.Set(won, banner, renderer);
            wonClips.AddShown(banner == "wonBanner" ? "Won" : "DoubleWon", ClipSeconds, banner);
        }
        Scenes.Set(animator, "sweepAwayAnimator", sweep);
        Scenes.Set(animator, "wonAnimator", won);
        return go;
    }

    static Animator Clips(GameObject go, params string[] triggers)
    {
        var animator = go.AddComponent<Animator>();
        foreach (string trigger in triggers) animator.AddEvent(trigger, ClipSeconds, "OnComplete");
        return animator;
    }
}
