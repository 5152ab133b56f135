/*
 * Picks a notification panel prefab that matches the current scene's layout, instantiates it under
 * this object and exposes the copy through NotificationPanel. Awake runs that setup and then hides
 * the environment text label. ShowEnvironmentInfo later fills that label with the current URL
 * config and terminal.
 */
using SyreRia;
using UnityEngine;
using UnityEngine.UI;
 
namespace SyreRia
{
public class GameSceneView : MonoBehaviour
{
    private const string EnvFormat = "Env: {0}, Terminal: {1}";
 
    [SerializeField]
    private Text environmentText;
 
    private NotificationPanel notificationPanel;
 
    public NotificationPanel NotificationPanel { get { return notificationPanel; } }
 
    private void initializePrefabs()
    {
        // The landscape game scene gets the landscape prefab, and every other scene gets the
        // default one.
        if (GALROREL.I.Screens.CurrentScene == ScreenService.CommonScene.GameSceneLandscape)
        {
            notificationPanel = Resources.Load<NotificationPanel>("Prefabs/HUD/NotificationsLandscape");
        }
        else
        {
            notificationPanel = Resources.Load<NotificationPanel>("Prefabs/HUD/Notifications");
        }
        // The field is overwritten with the instantiated copy, so NotificationPanel returns the
        // scene object rather than the loaded asset.
        notificationPanel = Instantiate(notificationPanel);
        // Passing false keeps the prefab's local layout relative to this parent instead of its
        // world position.
        notificationPanel.transform.SetParent(transform, false);
    }
 
    public void ShowEnvironmentInfo()
    {
        if (!environmentText.gameObject.activeSelf)
        {
            environmentText.gameObject.SetActive(true);
        }
        // The text is rebuilt on every call, even when the label was already visible.
        environmentText.text = string.Format(EnvFormat, Config.CurrentUrlConfig, GALROREL.I.Flo.Terminal);
    }
 
    public void HideEnvironmentInfo()
    {
        if (environmentText.gameObject.activeSelf)
        {
            environmentText.gameObject.SetActive(false);
        }
    }
 
    private void Awake()
    {
        initializePrefabs();
        HideEnvironmentInfo();
    }
}
}
