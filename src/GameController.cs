/*
 * Screen-level controller. When a session starts it loads the current game's info from
 * GameService, initializes the blackjack controller and, outside store mode, the jackpot
 * controller, then creates the first game. It also serves as the balance gateway for
 * BlackJackGameController and relays interstitial ad completion through
 * OnInterstitialAdCompleteEvent. A re-authorization within an existing session and a score reset
 * both tear down with clearGame and reload.
 */
using UnityEngine;

using SyreRia;

public class GameController : AbstractScreen
{
    public delegate void InterstitialAdCompleteDelegate();
    public event InterstitialAdCompleteDelegate OnInterstitialAdCompleteEvent;

    public JackpotGameController JackpotGameController;
    public BlackJackGameController BlackJackGameController;

    /// <summary>
    /// Guards clearGame so teardown runs only after a successful startGame, and at most once per
    /// start.
    /// </summary>
    private bool initialized;

    public void SyncUserBalance()
    {
        GALROREL.I.Account.SyncBalance(BalanceUpdateVisual.Show, 0.3f);
    }

    #region account
    public void AddRewardPoints(float amount, BalanceUpdateVisual visual = BalanceUpdateVisual.ShowAnimated, float time = 0.3f)
    {
        GALROREL.I.Account.AddRewardPoints(amount, visual, time);
    }
    public void AddTokens(int amount, BalanceUpdateVisual visual = BalanceUpdateVisual.ShowAnimated, float time = 0.3f)
    {
        GALROREL.I.Account.AddTokens(amount, visual, time);
    }
    public void SubtractTokens(int amount, BalanceUpdateVisual visual = BalanceUpdateVisual.ShowAnimated, float time = 0.3f)
    {
        GALROREL.I.Account.SubtractTokens(amount, visual, time);
    }
    public void ShowWinRegistrationPopup(int tokens, int rewardPoints, AuthFlow.Handler handler = null)
    {
        showWinRegistrationPopup(tokens, rewardPoints, handler);
    }
    #endregion

    #region unity functions

    void Start()
    {
        StartWelcomeFlow();
    }
    #endregion

    #region Load Info

    private void loadClientGameInfo()
    {
        // On failure the error is only logged, and the game stays uninitialized.
        GameService.I.LoadClientGameInfo<Game>(GameService.I.CurrentGame.Code, response =>
        {
            if (response.IsSuccess)
            {
                startGame(response.ClientGame, response.JackpotInfo);
            }
            else
                Debug.LogError(response.Error.ToString());
        });
    }

    #endregion

    #region startgame/cleargame

    private void startGame(UserGameInfo userGameInfo, JackpotInfo jackpotInfo)
    {
        BlackJackGameController.Initialize((Game)GameService.I.CurrentGame, GameResourceManager.Instance.currentGameResources);

        if (!GALROREL.I.IsStore)
            JackpotGameController.Initialize(GameService.I.CurrentGame, GALROREL.I.Settings.Settings.Jackpot, userGameInfo, jackpotInfo);
        // Runs after the jackpot controller is initialized, because createGame calls
        // UpdateJackpot, which reads the jackpot controller's CurrentSpins outside store mode.
        BlackJackGameController.CreateGame();

        initialized = true;
    }

    private void clearGame()
    {
        if (initialized)
        {
            BlackJackGameController.Clear();
            if (!GALROREL.I.IsStore)
                JackpotGameController.Clear();

            initialized = false;
        }
    }

    #endregion

    private void loadInfo()
    {
        SyncUserBalance();
        loadClientGameInfo();
    }

    #region events receivers

    protected override void onSessionStarted()
    {
        base.onSessionStarted();

        SoundManager.Instance.PlayWelcomeSound();
        loadInfo();

        if (IsPremiumGame)
        {
            ShowLeaderboard(false);
        }
    }

    protected override void onSessionClosed()
    {
        // The game scene is reloaded before the base session-close handling runs.
        GALROREL.I.Screens.LoadGameScene();

        base.onSessionClosed();
    }

    protected override void onUserAuthorized(bool newSession)
    {
        base.onUserAuthorized(newSession);

        // Only a re-authorization within an existing session clears and reloads here.
        if (!newSession)
        {
            clearGame();
            loadInfo();
        }
    }

    protected override void onScoreReset()
    {
        base.onScoreReset();

        clearGame();
        loadInfo();
    }

    protected override void onInterstitialAdCompleted()
    {
        base.onInterstitialAdCompleted();

        // The null check skips the raise when nothing has subscribed.
        if (OnInterstitialAdCompleteEvent != null)
        {
            OnInterstitialAdCompleteEvent();
        }
    }
    #endregion
}
