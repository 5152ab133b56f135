/*
 * Thin view layer for the blackjack table. It forwards game state, current hand and button
 * handlers to GameControlPanel, and it manages the table rules popup and the sound toggle. It also
 * blocks input while the jackpot mini-game runs. Start hides the rules and sound buttons, and
 * Initialize shows them again and reads the controller's sound setting to pick the sprite. Jackpot
 * events switch clickBlocker's raycast target together with the deal button.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreRia;

/*
 * Main class for the game view.
 */
public class BlackJackGameView : MonoBehaviour
{
    #region Templates and references
    [SerializeField]
    private BlackJackGameController blackJackGameController;

    [SerializeField]
    private SyreRia.JackpotGameController jackpotGameController;

    [SerializeField]
    private GameControlPanel gameControlPanel;
    [SerializeField]
    private Transform gamePopupsContainer;
    [SerializeField]
    private GamePopupsManager gamePopupsManager;
    [SerializeField]
    private Button rulesButton;
    [SerializeField]
    private Image clickBlocker;

    [SerializeField, Header("Sound Button")]
    private Button soundButton;
    [SerializeField]
    private Sprite sound_on;
    [SerializeField]
    private Sprite sound_off;
    #endregion

    /// <summary>
    /// Game data variables
    /// </summary>
    private Game game;
    private GameResources gameResources;
    private CardHand currentHand;

    #region Initialization

    /// <summary>
    /// Expects the controller to have set its sound state already, because IsSoundEnabled is read
    /// below.
    /// </summary>
    public void Initialize(Game game, GameResources gameResources)
    {
        this.game = game;
        this.gameResources = gameResources;

        gamePopupsManager.Initialize(gamePopupsContainer, gameResources);
        gameControlPanel.Initialize(game, blackJackGameController);

        rulesButton.gameObject.SetActive(true);

        // The sound button is optional; without it, sound can only be changed through the
        // controller.
        if (soundButton != null)
        {
            soundButton.gameObject.SetActive(true);
            // The argument means muted, so it is the inverse of IsSoundEnabled.
            setSoundButtonState(!blackJackGameController.IsSoundEnabled);
        }
    }

    public void Clear()
    {
        gamePopupsManager.Clear();
        gameControlPanel.Clear();
    }

    #endregion

    #region Actions

    public void SetGameState(GameState state)
    {
        gameControlPanel.SetGameState(state);
    }

    /// <summary>
    /// Besides storing the hand, the panel switches to the button set belonging to the hand's
    /// table.
    /// </summary>
    public void SetActionButtonsForHand(UserCardHand hand)
    {
        currentHand = hand;
        gameControlPanel.SetCurrentHand(hand);
    }

    public void SetActionButtonsActive(bool value)
    {
        gameControlPanel.SetActionButtonsActive(value);
    }

    public void SetDealButtonEnable(bool value)
    {
        gameControlPanel.SetDealButtonEnable(value);
    }

    public void SetActionButtonHandler(GameControlPanel.ActionButtonClickDelegate handler)
    {
        gameControlPanel.SetActionButtonHandler(handler);
    }

    public void SetDealButtonHandler(GameControlPanel.DealButtonClickDelegate handler)
    {
        gameControlPanel.SetDealButtonHandler(handler);
    }

    public void UpdateView()
    {
        gameControlPanel.UpdateView();
    }

    /// <summary>
    /// The rules button is hidden while the popup is open. It is shown again only when the popup
    /// reports Close.
    /// </summary>
    private void onTableRulesButtonClick()
    {
        rulesButton.gameObject.SetActive(false);
        gamePopupsManager.ShowTableRulesPopup((TableRulesPopup.Result result) =>
        {
            if (result == TableRulesPopup.Result.Close)
            {
                rulesButton.gameObject.SetActive(true);
            }
        });
    }

    /// <summary>
    /// The toggle goes through the controller, which persists it. The new value is then read back
    /// to pick the sprite.
    /// </summary>
    private void onSoundButtonClick()
    {
        blackJackGameController.SetSoundEnabled(!blackJackGameController.IsSoundEnabled);

        setSoundButtonState(!blackJackGameController.IsSoundEnabled);
    }

    private void setSoundButtonState(bool isMuted)
    {
        if (isMuted)
        {
            soundButton.image.sprite = sound_off;
        }
        else
        {
            soundButton.image.sprite = sound_on;
        }
    }


    #endregion

    #region jackpot events
    /// <summary>
    /// Only hit testing changes; the blocker image is neither activated nor deactivated.
    /// </summary>
    private void setBlockerActive(bool value)
    {
        clickBlocker.raycastTarget = value;
    }
    /// <summary>
    /// While the jackpot mini-game is active, table input is blocked and the deal button is hidden.
    /// </summary>
    private void onJackpotGameActivates()
    {
        setBlockerActive(true);
        SetDealButtonEnable(false);
    }

    /// <summary>
    /// When the jackpot game ends, input is unblocked and the deal button returns.
    /// </summary>
    private void onJackpotGameEnd(double winAmount)
    {
        setBlockerActive(false);
        SetDealButtonEnable(true);
    }

    /// <summary>
    /// When the jackpot game starts, input is unblocked but the deal button stays hidden.
    /// </summary>
    private void onJackpotGameStart()
    {
        setBlockerActive(false);
        SetDealButtonEnable(false);
    }
    #endregion

    #region unity functions

    void Start()
    {
        rulesButton.onClick.AddListener(onTableRulesButtonClick);
        rulesButton.gameObject.SetActive(false);

        if (soundButton != null)
        {
            soundButton.onClick.AddListener(onSoundButtonClick);
            soundButton.gameObject.SetActive(false);
        }

        jackpotGameController.GameActivateEvent += onJackpotGameActivates;
        jackpotGameController.GameEndEvent += onJackpotGameEnd;

        // The jackpot start event is subscribed only in the landscape game scene.
        if (GALROREL.I.Screens.CurrentScene == SyreRia.ScreenService.CommonScene.GameSceneLandscape)
            jackpotGameController.GameStartEvent += onJackpotGameStart;
    }

    void Update()
    {

    }
    #endregion
}
