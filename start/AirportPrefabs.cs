// The start's airport pieces: the bottom bar of the airport game scene (navigation buttons, the check badge, the flight
// status and assistance items that the nav bar animator alternates, the assistance panel) with its buttons wired to the
// BottomMenu handlers as the scene's inspector does, and the terminal map popup's size: the screen above the bar (a tap
// outside it, on the bar, closes it).
using SyreRia;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class AirportPrefabs
{
    const float BarHeight = 120f;

    public static void Register(Mode mode)
    {
        foreach (string folder in new[] { "Prefabs/Popups/", "Prefabs/PopupsLandscape/" })
            Resources.Register(folder + "TerminalMapPopup", () =>
            {
                GameObject go = Resources.Prefab(folder + "TerminalMapPopup", typeof(TerminalMapPopup));
                ((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height - 2f * BarHeight);
                return go;
            });
    }

    /// <summary>The bottom bar along the lower edge of the canvas.</summary>
    public static BottomMenu BottomMenu(GameObject canvas)
    {
        GameObject bar = Scenes.Child(canvas, "BottomMenu");
        Place(bar, 0f, (BarHeight - Screen.height) / 2f, Screen.width, BarHeight);
        var menu = bar.AddComponent<BottomMenu>();
        Button(bar, "homeButton", menu.OnHomeButtonClicked);
        Button(bar, "internetButton", menu.OnInternetButtonClicked);
        Button(bar, "foodButton", menu.OnFoodButtonClicked);
        Button(bar, "drinksButton", menu.OnDrinksButtonClicked);
        GameObject check = Button(bar, "checkButton", menu.OnCheckButtonClicked);
        GameObject badge = Scenes.Child(check, "checkBadge", false);
        Scenes.Set(menu, "checkBadge", badge.AddComponent<Badge>());

        var animator = Scenes.Child(bar, "NavBarAnimator").AddComponent<NavBarAnimator>();
        GameObject flight = Scenes.Child(animator.gameObject, "flightItem");
        animator.flightButton = flight.AddComponent<CanvasGroup>();
        var status = Scenes.Child(flight, "FlightStatusView").AddComponent<FlightStatusInfoView>();
        Scenes.Set(menu, "NavBarAnimator", animator);
        Scenes.Set(menu, "FlightStatusView", status);
        Scenes.Set(status, "Button", Button(status.gameObject, "chooseFlightButton", menu.OnFlightButtonClicked).GetComponent<Button>());
        GameObject assistance = Button(animator.gameObject, "assistanceButton", menu.OnAssistanceButtonClicked);
        Place(assistance, Screen.width / 2f - 100f, 0f, 200f, BarHeight);
        animator.assistanceButton = assistance.AddComponent<CanvasGroup>();
        Scenes.Set(menu, "assistanceButton", assistance.transform);

        GameObject panel = Scenes.Child(bar, "assistancePanel", false);
        Place(panel, Screen.width / 2f - 200f, 240f, 400f, 360f);
        Button(panel, "callServerButton", menu.OnCallServerButtonClicked);
        Button(panel, "terminalMapButton", menu.OnTerminalMapButtonClicked);
        Button(panel, "giveFeedbackButton", menu.onGiveFeedbackButtonClicked);
        Scenes.Set(menu, "assistancePanel", panel.transform);
        Scenes.Set(menu, "blocker", Scenes.Child(bar, "blocker", false));
        return menu;
    }

    static GameObject Button(GameObject parent, string name, UnityAction onClick)
    {
        GameObject go = Scenes.Child(parent, name);
        go.AddComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    static void Place(GameObject go, float x, float y, float width, float height)
    {
        var rect = (RectTransform)go.transform;
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(width, height);
    }
}
