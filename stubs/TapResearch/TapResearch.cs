// Stand-in for the TapResearch survey SDK (its Unity plug-in): no survey network is here. A placement loaded for a user
// offers one survey, paying a random amount of the app's currency; its survey wall is a screen with the offer and two buttons,
// FinishSurveyButton (the survey done: the reward, then the wall dismissed) and LeaveSurveyButton (dismissed, no reward).
using System;
using UnityEngine;
using UnityEngine.UI;

public static class TapResearch
{
    static readonly System.Random random = new System.Random();
    static string user;

    public static event Action<TRReward> OnReceiveReward;
    public static event Action<TRPlacement> OnSurveyWallDismissed;

    public static void SetUniqueUserIdentifier(string userIdentifier) { user = userIdentifier; }

    /// <summary>Loads a placement for the current user; the callback comes on a later frame.</summary>
    public static void InitPlacement(string placementIdentifier, Action<TRPlacement> placementCallback)
    {
        var placement = new TRPlacement
        {
            PlacementIdentifier = placementIdentifier,
            IsSurveyWallAvailable = user != null,
            Payout = random.Next(2, 21) * 50
        };
        Player.Post(() => placementCallback?.Invoke(placement));
    }

    internal static void Dismissed(TRPlacement placement, bool done)
    {
        if (done)
        {
            OnReceiveReward?.Invoke(new TRReward { RewardAmount = placement.Payout, PlacementIdentifier = placement.PlacementIdentifier, CurrencyName = placement.CurrencyName });
        }
        OnSurveyWallDismissed?.Invoke(placement);
    }
}

public class TRPlacement
{
    public string PlacementIdentifier { get; internal set; }

    public string CurrencyName { get; internal set; } = "Tokens";

    public bool IsSurveyWallAvailable { get; internal set; }

    /// <summary>What the survey on offer pays, in the app's currency.</summary>
    public int Payout { get; internal set; }

    public void ShowSurveyWall()
    {
        if (!IsSurveyWallAvailable) return;
        var wall = new GameObject("TapResearchSurveyWall");
        wall.AddComponent<Canvas>();
        var offer = new GameObject("OfferText", typeof(Text));
        offer.transform.SetParent(wall.transform, false);
        offer.GetComponent<Text>().text = "A survey of about 10 minutes: " + Payout + " " + CurrencyName;
        Button finish = Child(wall, "FinishSurveyButton"), leave = Child(wall, "LeaveSurveyButton");
        finish.onClick.AddListener(() => Close(wall, true));
        leave.onClick.AddListener(() => Close(wall, false));
    }

    static Button Child(GameObject wall, string name)
    {
        var go = new GameObject(name, typeof(Button));
        go.transform.SetParent(wall.transform, false);
        return go.GetComponent<Button>();
    }

    void Close(GameObject wall, bool done)
    {
        UnityEngine.Object.Destroy(wall);
        IsSurveyWallAvailable = !done;
        TapResearch.Dismissed(this, done);
    }
}

public class TRReward
{
    public int RewardAmount { get; internal set; }

    public string CurrencyName { get; internal set; }

    public string PlacementIdentifier { get; internal set; }
}
