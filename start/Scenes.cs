// The start's scenes: what the Unity editor's scenes hold, built in code (the engine stand-in fills the references a
// builder leaves null: stubs/UnityEngine/Serialization.cs).
using System;
using System.Reflection;
using SyreRia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public enum Mode { Store, Airport, Premium }

public static class Scenes
{
    public const string Initialize = "InitializeScene";
    public const string TerminalName = "StandIn";

    static Mode mode;

    /// <summary>Registers the scenes and prefabs of a mode and points the settings at the server.</summary>
    public static void Setup(Mode mode, bool landscape, string serverUrl)
    {
        Scenes.mode = mode;
        Screen.width = landscape ? 1920 : 1080;
        Screen.height = landscape ? 1080 : 1920;
        Config.LocalServerUrl = serverUrl;
        FloService.Terminals[TerminalName] = serverUrl + "/";
        FloService.Terminals[TerminalName + " B"] = serverUrl + "/";
        SceneManager.Register(Initialize, BuildInitialize);
        foreach (string scene in new[] { "GameScenePortrait", "GameSceneLandscape", "GameSceneAirport", "GameScenePremium" })
            SceneManager.Register(scene, BuildGame);
        SceneManager.Register("MaintenanceScene", BuildMaintenance);
        Prefabs.Register(mode);
    }

    public static void Load() { SceneManager.LoadScene(Initialize); }

    #region Builders

    static void BuildInitialize()
    {
        var app = new GameObject("GALROREL").AddComponent<GALRORELApplication>();
        app.IsAirport = mode == Mode.Airport;
        app.IsPremium = mode == Mode.Premium;
        GameObject canvas = Canvas("Canvas");
        canvas.AddComponent<InitializeSceneManager>();
        InitializeView view = canvas.AddComponent<InitializeView>();
        Set(view, "orientation", Child(canvas, "OrientationAlert", false));
        Player.LeaveEmpty(view, "bottomMenu");
    }

    static void BuildGame()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("Facade").AddComponent<CommonPopupsManager>();
        GameObject canvas = Canvas("GameCanvas");

        var table = new GameObject("BlackJack");
        var controller = table.AddComponent<BlackJackGameController>();
        var builder = table.AddComponent<BlackJackGameBuilder>();
        var game = table.AddComponent<BlackJackGame>();
        var scale = table.AddComponent<ScaleByAspectRatio>();
        GameObject tablesRoot = Child(table, "TablesRoot");

        var view = Child(canvas, "BlackJackGameView").AddComponent<BlackJackGameView>();
        GameObject guiTables = Child(canvas, "GuiTablesRoot");
        var panel = Child(view.gameObject, "GameControlPanel").AddComponent<GameControlPanel>();
        Set(panel, "handButtons", new[] { HandButtons(panel, 1), HandButtons(panel, 2) });
        Player.LeaveEmpty(panel, "background");

        var screen = Child(canvas, "GameController").AddComponent<GameController>();
        var jackpot = Child(canvas, "Jackpot").AddComponent<JackpotGameController>();
        jackpot.gameObject.SetActive(mode != Mode.Store);
        var jackpotPanel = Child(jackpot.gameObject, "JackpotPanel").AddComponent<JackpotPanel>();
        jackpotPanel.jackpotGameController = jackpot;
        GameObject dimmer = Child(jackpotPanel.gameObject, "dimmer");
        dimmer.AddComponent<Image>();
        jackpotPanel.dimmer = dimmer.AddComponent<TransitionAlpha>();
        Set(jackpot, "jackpotPanel", jackpotPanel);
        PremiumPrefabs.Wheel(jackpot);
        screen.JackpotGameController = jackpot;
        screen.BlackJackGameController = controller;
        Set(screen, "jackpot", jackpot);
        Set(screen, "topToolBar", mode == Mode.Premium
            ? Child(canvas, "TopToolBar").AddComponent<PremiumTopToolBar>() : Child(canvas, "TopToolBar").AddComponent<TopToolBar>());
        GameObject popups = Child(canvas, "PopupsContainer");
        popups.AddComponent<Image>();
        Set(screen, "popupsContainer", popups);
        if (mode == Mode.Airport)
        {
            Set(screen, "bottomMenu", AirportPrefabs.BottomMenu(canvas));
            Set(screen, "foodOrderPanel", Child(canvas, "FoodOrderPanel").AddComponent<FoodOrderPanel>());
        }
        else
        {
            // The store scene holds the airport's bottom menu hidden (the ads lock it with the top bar).
            Set(screen, "bottomMenu", Child(canvas, "BottomMenu", false).AddComponent<BottomMenu>());
            Player.LeaveEmpty(screen, "foodOrderPanel");
        }
        if (mode == Mode.Premium) Set(screen, "leaderboardPanel", PremiumPrefabs.Leaderboard(canvas));
        else Player.LeaveEmpty(screen, "leaderboardPanel");
        Child(canvas, "GameSceneView").AddComponent<GameSceneView>();

        Set(controller, "blackJackViewController", view);
        Set(controller, "blackJackGameBuilder", builder);
        Set(controller, "blackJackGame", game);
        Set(controller, "jackpotGameController", jackpot);
        Set(controller, "gameController", screen);
        Set(controller, "scaleByAspectRatio", scale);
        Set(builder, "blackJackViewController", view);
        Set(builder, "blackJackGameController", controller);
        Set(builder, "blackJackGame", game);
        Set(builder, "TablesRoot", tablesRoot.transform);
        Set(builder, "GuiTablesRoot", guiTables.transform);
        Set(view, "blackJackGameController", controller);
        Set(view, "jackpotGameController", jackpot);
        Set(view, "gameControlPanel", panel);
        Set(game, "blackJackGameController", controller);
        Set(game, "blackJackGameView", view);
        Set(game, "guiTablesRoot", guiTables.transform);
    }

    /// <summary>A seat's hit, stand, double and split buttons in their container.</summary>
    static BlackJackHandButtons HandButtons(GameControlPanel panel, int seat)
    {
        var buttons = new BlackJackHandButtons();
        GameObject container = Child(panel.gameObject, "HandButtons" + seat);
        Set(buttons, "container", container.transform);
        Set(buttons, "side", seat == 1 ? BlackJackHandButtons.Side.Left : BlackJackHandButtons.Side.Right);
        foreach (string button in new[] { "hitButton", "standButton", "doubleButton", "splitButton" })
            Set(buttons, button, Child(container, button).AddComponent<Button>());
        return buttons;
    }

    static void BuildMaintenance()
    {
        var view = Canvas("Canvas").AddComponent<MaintenanceView>();
        Text message = Child(view.gameObject, "messageText").AddComponent<Text>();
        message.text = "The game is down for maintenance. It will be back shortly.";
        Set(view, "messageText", message);
    }

    #endregion

    #region Helpers

    static GameObject Canvas(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<Canvas>();
        return go;
    }

    public static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>Sets a serialized field, as the scene file holds it.</summary>
    public static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f == null) continue;
            f.SetValue(target, value);
            return;
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    #endregion
}
