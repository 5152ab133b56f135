/*
 * Adds leaderboard, start-over and more-games buttons to the top toolbar, each opening a dialog on
 * the current screen. Their listeners are added after the inherited ones, and any button left
 * unassigned is skipped.
 */
using SyreRia;
using UnityEngine;
using UnityEngine.UI;
namespace SyreRia
{
public class PremiumTopToolBar : TopToolBar
{
    [SerializeField, Header("Buttons")]
    protected Button leaderboardButton;
 
    [SerializeField]
    protected Button startOverButton;
 
    [SerializeField]
    protected Button moreGamesButton;
 
 
    protected void onLeaderboardButtonClicked()
    {
        // Opens the leaderboard with false, 0 and two null arguments.
        GALROREL.I.Screens.CurrentScreen.ShowLeaderboard(false, 0, null, null);
    }
 
 
    protected void onStartOverButtonClicked()
    {
        GALROREL.I.Screens.CurrentScreen.ShowScoreResetDialog();
    }
 
 
    protected void onMoreGamesButtonClicked()
    {
        GALROREL.I.Screens.CurrentScreen.ShowGameSwitchPopup();
    }
 
 
    protected override void initializeListeners()
    {
        // Calling the base first keeps the inherited buttons wired.
        base.initializeListeners();
 
        if (leaderboardButton != null)
        {
            leaderboardButton.onClick.AddListener(onLeaderboardButtonClicked);
        }
 
        if (startOverButton != null)
        {
            startOverButton.onClick.AddListener(onStartOverButtonClicked);
        }
 
        if (moreGamesButton != null)
        {
            moreGamesButton.onClick.AddListener(onMoreGamesButtonClicked);
        }
    }
}
}
