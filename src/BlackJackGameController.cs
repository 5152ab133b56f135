/*
 * Coordinates a round of blackjack between the table view, the BlackJackGame model, the server
 * GameService, the jackpot mini-game and the shared GameController. Initialize must run before any
 * deal, because takeStake and both response handlers read game.Config. A deal can be diverted
 * through an interstitial ad, whose completion event calls Deal again with the stored bets, or
 * through a win registration popup, whose callback starts the round. Each server response is
 * stored, parsed into action data for BlackJackGame and used to update the jackpot. The model's
 * game end event then builds the next game.
 */
using UnityEngine;

using SyreRia;

/*
 * Main controller for game.
 * Contains logic of the whole game.
 */
public class BlackJackGameController : MonoBehaviour {

    /// <summary>
    /// PlayerPrefs key for the sound setting, stored as 1 for on and 0 for off.
    /// </summary>
    private const string SoundPrefKey = "BlackJack-Sound-Key";

    #region global references
    [SerializeField]
    private Canvas gameCanvas;
    #endregion

    #region Controllers
    [SerializeField]
    private BlackJackGameView blackJackViewController;
    [SerializeField]
    private BlackJackGameBuilder blackJackGameBuilder;
    [SerializeField]
    private BlackJackGame blackJackGame;
    [SerializeField]
    private SyreRia.JackpotGameController jackpotGameController;
    [SerializeField]
    private GameController gameController;
    [SerializeField]
    private ScaleByAspectRatio scaleByAspectRatio;
    #endregion

    /// <summary>
    /// Set by Initialize and nulled by Clear. takeStake and both response handlers dereference
    /// game.Config, so none of them may run outside that window.
    /// </summary>
    private Game game;
    private GameResources gameResources;

    /// <summary>
    /// Last server response. Deal reads it to decide whether the previous round had a winning hand.
    /// The start handler stores it only on success; the action handler stores it before checking
    /// success.
    /// </summary>
    private BaseGameStartResponse response;


    private bool registerPopupShowed;
    private bool isSoundEnabled;

    /// <summary>
    /// Bets of the pending deal, kept so onInterstitialAdCompleted can call Deal again with the
    /// same array once the ad finishes.
    /// </summary>
    private int[] bets;

    public BlackJackGameView BlackJackViewController
    {
        get { return blackJackViewController; }
    }

    public BlackJackGame BlackJackGame
    {
        get { return blackJackGame; }
    }

    public bool IsSoundEnabled
    {
        get { return isSoundEnabled; }
    }

    #region Initialization
    /// <summary>
    /// The sound setting is read before the view is initialized because the view's Initialize reads
    /// IsSoundEnabled to choose the sound sprite. Outside store mode the setting is never read
    /// here, so isSoundEnabled keeps its default of false.
    /// </summary>
    public void Initialize(Game game, GameResources gameResources)
    {
        this.game = game;
        this.gameResources = gameResources;

        if(GALROREL.I.IsStore)
            readSoundSettings();

        blackJackGameBuilder.Initialize(this.game, this.gameResources);
        
        // The scaler is optional and may be left unassigned in the inspector.
        if (scaleByAspectRatio != null)
            scaleByAspectRatio.Initialize();

        blackJackGame.Initialize(this.game, this.gameResources);
        blackJackViewController.Initialize(this.game, this.gameResources);
    }

    /// <summary>
    /// Clears the view before the model, then drops the game references. Initialize must be called
    /// again before any further deal or action.
    /// </summary>
    public void Clear()
    {
        blackJackViewController.Clear();
        blackJackGame.Clear();

        game = null;
        gameResources = null;
    }
    #endregion

    #region Config

    /// <summary>
    /// These account methods pass straight through to GameController with the same default visual
    /// and 0.3 s duration.
    /// </summary>
    public void AddRewardPoints(float amount, BalanceUpdateVisual visual = BalanceUpdateVisual.ShowAnimated, float time = 0.3f)
    {
        gameController.AddRewardPoints(amount, visual, time);
    }
    public void AddTokens(int amount, BalanceUpdateVisual visual = BalanceUpdateVisual.ShowAnimated, float time = 0.3f)
    {
        gameController.AddTokens(amount, visual, time);
    }
    public void SubtractTokens(int amount, BalanceUpdateVisual visual = BalanceUpdateVisual.ShowAnimated, float time = 0.3f)
    {
        gameController.SubtractTokens(amount, visual, time);
    }
    #endregion

    #region game actions

    /// <summary>
    /// Deal has three outcomes. If an interstitial is ready, the buttons are disabled and the ad is
    /// shown, and no round starts yet. If the registration popup is ready and the last response had
    /// a winning hand, the round starts from the popup callback. Otherwise the round starts
    /// immediately.
    /// </summary>
    public void Deal(int[] bets)
    {
        this.bets = bets;
        if (gameController.IsInterstitialReady)
        {
            blackJackViewController.SetDealButtonEnable(false);
            blackJackGame.SetHandButtonsEnable(false);
            gameController.ShowInterstitialAd();
        }
        else if (gameController.IsWinRegisterPopupReady && response != null && hasWon(response))
        {
            // The callback captures the bets parameter, and the buttons are disabled only when the
            // callback runs. The account's reward points are truncated to int for the popup.
            gameController.ShowWinRegistrationPopup(GALROREL.I.Session.ConnectedAccount.Tokens, (int)GALROREL.I.Session.ConnectedAccount.RewardPoints, (AuthFlowInfo flow) => {
                blackJackViewController.SetDealButtonEnable(false);
                blackJackGame.SetHandButtonsEnable(false);
                gameStartAction(bets);
            });
            registerPopupShowed = true;
        }
        else
        {
            blackJackViewController.SetDealButtonEnable(false);
            blackJackGame.SetHandButtonsEnable(false);
            gameStartAction(bets);
        }
    }

    /// <summary>
    /// Sends the split request, then charges the extra stake. bet is in bet units: for example, bet
    /// 2 with Config.BaseBet 10 subtracts 20 in takeStake.
    /// </summary>
    public void Split(int seat, int hand, int bet)
    {
        clientAction(BJClientActionType.SPLIT, seat, hand);
        takeStake(bet, "split");

        GALROREL.I.Analytics.TrackEvent("Split", "Bet", bet);
    }

    /// <summary>
    /// Doubling is charged the same way as a split: the request is sent first, then bet × BaseBet
    /// is subtracted.
    /// </summary>
    public void Double(int seat, int hand, int bet)
    {
        clientAction(BJClientActionType.DOUBLE_DOWN, seat, hand);
        takeStake(bet, "double");

        GALROREL.I.Analytics.TrackEvent("Double", "Bet", bet);
    }

    /// <summary>
    /// Stand and Hit only send the action; they take no stake.
    /// </summary>
    public void Stand(int seat, int hand)
    {
        clientAction(BJClientActionType.STAND, seat, hand);
    }

    public void Hit(int seat, int hand)
    {
        clientAction(BJClientActionType.HIT, seat, hand);
    }


    /// <summary>
    /// Public entry point that GameController.startGame calls after initialization.
    /// </summary>
    public void CreateGame()
    {
        createGame();
    }
    #endregion

    #region Sound switch
    /// <summary>
    /// Mutes or unmutes all audio through AudioListener.volume, and saves the choice to PlayerPrefs
    /// immediately.
    /// </summary>
    public void SetSoundEnabled(bool value)
    {
        isSoundEnabled = value;

        AudioListener.volume = value ? 1.0f : 0.0f;
        PlayerPrefs.SetInt(SoundPrefKey, value ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// When the key is missing, the default of 1 turns sound on. Any stored value other than 1
    /// turns it off.
    /// </summary>
    private void readSoundSettings()
    {
        var soundSetting = PlayerPrefs.GetInt(SoundPrefKey, 1);
        SetSoundEnabled(soundSetting == 1 ? true : false);
    }
    #endregion

    /// <summary>
    /// Returns true as soon as any hand in any seat has OverState WIN. Response types other than
    /// the two blackjack ones return false. For those two types, Result and its Game are
    /// dereferenced without null checks.
    /// </summary>
    private bool hasWon(BaseGameStartResponse response)
    {
        BJResult result = null;

        if (response is BlackJackGameResponse)
            result = (response as BlackJackGameResponse).Result;
        else if (response is BlackJackActionResponse)
            result = (response as BlackJackActionResponse).Result;
        else
            return false;

        foreach (BJSeat seat in result.Game.Seats)
            foreach (BJUserHand hand in seat.Hands)
                if (hand.OverState == BJHandOverState.WIN)
                    return true;

        return false;
    }

    /// <summary>
    /// Syncs the balance before resetting the model, then recomputes jackpot progress from the new
    /// model's total bet.
    /// </summary>
    private void createGame()
    {
        gameController.SyncUserBalance();

        blackJackGame.CreateGame();
        UpdateJackpot();
    }

    #region Events receivers

    /// <summary>
    /// Outside store mode the jackpot mini-game is made unplayable for the length of the round;
    /// onGameEnd makes it playable again.
    /// </summary>
    private void onGameStart()
    { 
        if(!GALROREL.I.IsStore)
            setJackpotGameActive(false);
    }

    /// <summary>
    /// Re-enables the jackpot, builds the next game and, for premium games, shows the score
    /// submission view.
    /// </summary>
    private void onGameEnd()
    { 
        if (!GALROREL.I.IsStore)
            setJackpotGameActive(true);
        
        createGame();

        if (gameController.IsPremiumGame)
        {
            gameController.ShowScoreSubmitView();
        }
    }

    /// <summary>
    /// The stake is taken right after the start request is issued, without waiting for its
    /// response. The amount comes from blackJackGame.TotalBet(), not from the bets array.
    /// </summary>
    private void gameStartAction(int[] bets)
    {
        GameService.I.StartGame(bets, onGameStartResponseReceiver);

        takeStake(blackJackGame.TotalBet(), "start_game");

        GALROREL.I.Analytics.TrackEvent("Start Game", "Bet", blackJackGame.TotalBet());
        GALROREL.I.Analytics.StartGame();
    }

    /// <summary>
    /// Takes the stake of a bet in the game's soft currency and logs it as spent.
    /// </summary>
    private void takeStake(int bet, string source)
    {
        // When the current soft currency is CREDITS, credits are subtracted directly from the
        // account. Otherwise tokens are subtracted through GameController. Either way the balance
        // drops by bet × BaseBet, while analytics logs the raw bet units.
        if (GALROREL.I.Account.CurrentSoftCurrency == Currency.CREDITS)
        {
            GALROREL.I.Account.SubtractCredits(bet * game.Config.BaseBet, BalanceUpdateVisual.ShowAnimated);
            GALROREL.I.Analytics.CreditsSpent(bet, source);
        }
        else
        {
            SubtractTokens(bet * game.Config.BaseBet);
            GALROREL.I.Analytics.TokensSpent(bet, source);
        }
    }

    /// <summary>
    /// Every in-round action goes through this method, and its reply is handled by
    /// onGameActionResponseReceiver.
    /// </summary>
    private void clientAction(BJClientActionType action, int seat, int hand)
    {
        GameService.I.ClientAction(action, seat, hand, onGameActionResponseReceiver);
    }

    /// <summary>
    /// The true flag marks this data as a game start; the action handler passes false. On failure
    /// the error is logged and a new game is created, so a fresh round can be built.
    /// </summary>
    private void onGameStartResponseReceiver(BlackJackGameResponse response)
    {
        if (response.IsSuccess)
        {
            this.response = response;
            blackJackGame.SetGameActionData(BJActionBuilder.ParseGameStartResponse(response, game.Config), true);
            updateJackpotByResult(response);
        }
        else
        {
            Debug.LogError(response.Error.Message);
            createGame();
        }
    }

    private void onGameActionResponseReceiver(BlackJackActionResponse response)
    {
        this.response = response;

        if (response.IsSuccess)
        {
            // Unlike a failed start, a failed action only logs its error; no new game is created.
            blackJackGame.SetGameActionData(BJActionBuilder.ParseGameActionResponse(response, game.Config), false);
            updateJackpotByResult(response);
        }
        else
            Debug.LogError(response.Error.Message);
    }
    #endregion

    #region Regular jackpot
    private void setJackpotGameActive(bool active)
    {
        jackpotGameController.SetGamePlayable(active);
    }

    /// <summary>
    /// Outside store mode, sets progress from the jackpot controller's own CurrentSpins and the
    /// model's current total bet. It runs after createGame and after the jackpot mini-game ends.
    /// </summary>
    public void UpdateJackpot()
    {
        if(!GALROREL.I.IsStore)
            jackpotGameController.SetProgress(jackpotGameController.CurrentSpins, blackJackGame.TotalBet());
    }

    /// <summary>
    /// The prize is updated whenever JackpotInfo is present, including in store mode. For action
    /// responses, progress is skipped if any hand doubled down or has SplitCounter above 0; for
    /// example, a single hand with SplitCounter 1 returns before SetProgress. Start responses
    /// always update progress.
    /// </summary>
    private void updateJackpotByResult(BaseGameStartResponse response)
    {
        if (response.JackpotInfo != null)
        { 
            jackpotGameController.SetPrize((int)response.JackpotInfo.CurrentTotal);
        }

        if (response is BlackJackActionResponse)
        {
            var actionResponse = response as BlackJackActionResponse;

            foreach (BJSeat seat in actionResponse.Result.Game.Seats)
                foreach (BJUserHand hand in seat.Hands)
                    if (hand.DoubledDown || hand.SplitCounter > 0)
                        return;
        }

        // Progress comes from the server's ClientGame.JackpotProgress rather than from the local
        // spin count.
        jackpotGameController.SetProgress(response.ClientGame.JackpotProgress, blackJackGame.TotalBet());
    }

    private void onJackpotGameActivated()
    {
        SoundManager.Instance.PlaySpinForRewardSound();
    }

    /// <summary>
    /// The cash-in sound plays only while the rewards center popup is the one shown.
    /// </summary>
    private void onPopupShown()
    {
        if (GALROREL.I.Popups.IsRewardsCenterShown)
        {
            SoundManager.Instance.PlayCashInSound();
        }
    }

    private void onJackpotSpinEnd(double winAmount)
    {
        SoundManager.Instance.PlayJackpotEndSound(winAmount);
    }

    /// <summary>
    /// Recomputes the progress bar after the jackpot mini-game finishes.
    /// </summary>
    private void onJackpotGameEnd(double winAmount)
    {
        UpdateJackpot();
    }
    #endregion

    #region Interstitial ad
    /// <summary>
    /// Re-enters Deal with the bets stored before the ad was shown.
    /// </summary>
    private void onInterstitialAdCompleted()
    {
        Deal(bets);
    }
    #endregion

    /// <summary>
    /// All event handlers are wired in Start, so events raised before Start runs reach none of
    /// them.
    /// </summary>
    private void Start()
    {
        blackJackGame.GameStartEvent += onGameStart;
        blackJackGame.GameEndEvent += onGameEnd;

        jackpotGameController.GameActivateEvent += onJackpotGameActivated;
        jackpotGameController.SpinEndEvent += onJackpotSpinEnd;
        jackpotGameController.GameEndEvent += onJackpotGameEnd;

        gameController.OnInterstitialAdCompleteEvent += onInterstitialAdCompleted;

        GALROREL.I.Popups.PopupShowEvent += onPopupShown;
    }

    void Update()
    {

    }
}
