/*
 * Finds the popups manager on the object named Facade and picks the welcome popup prefab that
 * matches the current scene's orientation.
 */
using SyreRia;
using UnityEngine;

public class CommonPopupsManager : AbstractPopupsManager
{
    /// <summary>
    /// The lookup runs once and is cached; if no object is named Facade, GameObject.Find returns
    /// null and GetComponent throws.
    /// </summary>
    public static CommonPopupsManager I
    {
        get
        {
            if (instance == null)
                instance = GameObject.Find("Facade").GetComponent<CommonPopupsManager>();
            return instance;
        }
    }

    private static CommonPopupsManager instance;

    private const string WELCOME_POPUP = "WelcomePopup";
    private const string WELCOME_POPUP_LANDSCAPE = "WelcomePopupLandscape";

    /// <summary>
    /// Base prefabs are set up first; the welcome prefab then needs the current game resources
    /// already loaded.
    /// </summary>
    override protected void initializePrefabs(string path)
    {
        base.initializePrefabs(path);

        if (GALROREL.I.Screens.CurrentScene == ScreenService.CommonScene.GameSceneLandscape)
        {
            WelcomePopupPrefab = GameResourceManager.Instance.currentGameResources.GetPrefabByName(WELCOME_POPUP_LANDSCAPE);
        }
        else
        {
            WelcomePopupPrefab = GameResourceManager.Instance.currentGameResources.GetPrefabByName(WELCOME_POPUP);
        }
    }
}
