/*
 * Player control panel with one set of hand action buttons per table and a single deal button.
 * Clicks become ActionButton values or deal callbacks, passed to handlers the view sets; with no
 * handler set, a click does nothing. Only one button set, currentButtons, is visible at a time.
 * Start selects the first set, and SetCurrentHand switches to the set at the hand's table index.
 * SetGameState shows either the action buttons or the deal button.
 */
using UnityEngine;
using UnityEngine.UI;

using SyreRia;

public class GameControlPanel : MonoBehaviour
{
    public enum ActionButton
    {
        Stand,
        Hit,
        Double,
        Split
    }

    public delegate void ActionButtonClickDelegate(ActionButton button);
    public delegate void DealButtonClickDelegate();

    /// <summary>
    /// Indexed by the hand's table TableIndex. It needs at least one entry, because Start reads
    /// element 0.
    /// </summary>
    [SerializeField]
    private BlackJackHandButtons[] handButtons;
    [SerializeField]
    private Button dealButton;
    [SerializeField]
    private Image dimmer;
    [SerializeField]
    private Image background;

    private BlackJackGameController blackJackGameController;
    private BlackJackGame blackJackGame;
    private UserCardHand currentHand;
    private GameState state;
    private BlackJackHandButtons currentButtons;
    private Game game;

    /// <summary>
    /// Each handler slot holds a single delegate; setting a new one replaces the old.
    /// </summary>
    private ActionButtonClickDelegate actionButtonClickEvent;
    private DealButtonClickDelegate dealButtonClickEvent;
    
    public void Initialize(Game game, BlackJackGameController blackJackGameController)
    {
        this.game = game;
        this.blackJackGameController = blackJackGameController;
        this.blackJackGame = blackJackGameController.BlackJackGame;

        foreach (BlackJackHandButtons buttons in handButtons)
        {
            buttons.Initialize(game);
        }
    }

    public void Clear()
    {
    }

    public void SetActionButtonHandler(ActionButtonClickDelegate handler)
    {
        this.actionButtonClickEvent = handler;
    }

    public void SetDealButtonHandler(DealButtonClickDelegate handler)
    {
        this.dealButtonClickEvent = handler;
    }

    /// <summary>
    /// Regular shows the background and the action buttons and hides deal; Betting does the
    /// reverse. Any other state is only recorded. currentButtons is used without a null check, so
    /// this relies on Start having run.
    /// </summary>
    public void SetGameState(GameState state)
    {
        this.state = state;

        switch (state)
        {
            case GameState.Regular:
                if (background != null)
                {
                    background.gameObject.SetActive(true);
                }
                currentButtons.Hide(false);
                SetDealButtonEnable(false);
                break;
            case GameState.Betting:
                if (background != null)
                {
                    background.gameObject.SetActive(false);
                }
                currentButtons.Hide(true);
                SetDealButtonEnable(true);
                break;
        }
    }


    /// <summary>
    /// Like SetGameState, this needs the currentButtons set selected in Start.
    /// </summary>
    public void SetActionButtonsActive(bool value)
    {
        currentButtons.Hide(!value);
    }


    public void SetCurrentHand(UserCardHand cardHand)
    {
        this.currentHand = cardHand;
        setCurrentButtons();
    }

    public void UpdateView()
    {
        updateControlButtons();
    }

    /// <summary>
    /// Enabling here means activating the GameObject, so a disabled deal button is hidden entirely.
    /// </summary>
    public void SetDealButtonEnable(bool value)
    {
        dealButton.gameObject.SetActive(value);
    }

    /// <summary>
    /// Hides the previous set first. For example, a hand on table index 2 shows handButtons[2]. A
    /// null hand leaves every set hidden while currentButtons keeps its last value.
    /// </summary>
    private void setCurrentButtons()
    {
        if (currentButtons != null)
        {
            currentButtons.Hide(true);
        }

        if (currentHand != null)
        {
            currentButtons = handButtons[currentHand.CurrentTable.TableIndex];
            currentButtons.SetHand(currentHand);
            currentButtons.Hide(false);
        }
        else if(currentButtons != null)
        {
            currentButtons.Hide(true);
        }
    }

    private void updateControlButtons()
    {
        if (currentButtons != null)
        {
            currentButtons.Update();
        }
    }

    #region Action buttons handlers
    private void onSplitButtonClick()
    {
        invokeActionButtonClickEvent(ActionButton.Split);
    }

    private void onDoubleButtonClick()
    {
        invokeActionButtonClickEvent(ActionButton.Double);
    }

    private void onStandButtonClick()
    {
        invokeActionButtonClickEvent(ActionButton.Stand);
    }

    private void onHitButtonClick()
    {
        invokeActionButtonClickEvent(ActionButton.Hit);
    }

    private void onDealButtonClick()
    {
        invokeDealButtonClickEvent();
    }
    #endregion

    private void onUserBalanceChanged(Currency currency, float amount)
    {
        updateControlButtons();
    }

    private void invokeDealButtonClickEvent()
    {
        if (dealButtonClickEvent != null)
        {
            dealButtonClickEvent();
        }
    }

    private void invokeActionButtonClickEvent(ActionButton button)
    {
        if (actionButtonClickEvent != null)
        {
            actionButtonClickEvent(button);
        }
    }


    /// <summary>
    /// Every button set gets the same four listeners, so clicks do not identify the table; the
    /// handler relies on the current hand. All sets start hidden.
    /// </summary>
    private void Start()
    {
        foreach(BlackJackHandButtons buttons in handButtons)
        {
            buttons.SplitButton.onClick.AddListener(onSplitButtonClick);
            buttons.DoubleButton.onClick.AddListener(onDoubleButtonClick);
            buttons.StandButton.onClick.AddListener(onStandButtonClick);
            buttons.HitButton.onClick.AddListener(onHitButtonClick);

            buttons.Hide(true);
        }

        currentButtons = handButtons[0];
        
        dealButton.onClick.AddListener(onDealButtonClick);
    }
}
