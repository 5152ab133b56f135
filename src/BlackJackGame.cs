using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using SyreRia;

/*
 * The blackjack round on the tables the builder made: the seats' bets, the deal, the player's turns and the
 * end of the round. The server plays the game; the steps BJActionBuilder makes of its answers are played here.
 */
public class BlackJackGame : MonoBehaviour
{
    public delegate void GameStartDelegate();
    public delegate void GameEndDelegate();

    public event GameStartDelegate GameStartEvent;
    public event GameEndDelegate GameEndEvent;

    #region Templates and references
    [SerializeField]
    private BlackJackGameController blackJackGameController;
    [SerializeField]
    private BlackJackGameView blackJackGameView;
    [SerializeField]
    private Transform guiTablesRoot;
    #endregion

    private Game game;
    private GameResources gameResources;

    private DealerGameTable dealerTable;
    private List<UserGameTable> userTables = new List<UserGameTable>();
    private BlackJackTurnController turnController;

    private int[] bets;
    private bool isPlaying;

    public Transform GUITablesRoot
    {
        get { return guiTablesRoot; }
    }

    public BlackJackGameController Controller
    {
        get { return blackJackGameController; }
    }

    #region Initialization

    public void SetDealerTable(DealerGameTable dealerTable)
    {
        this.dealerTable = dealerTable;
    }

    public void AddUserTable(UserGameTable userTable)
    {
        userTables.Add(userTable);
    }

    public void Initialize(Game game, GameResources gameResources)
    {
        this.game = game;
        this.gameResources = gameResources;

        dealerTable.Initialize(game, gameResources, this);
        for (int i = 0; i < userTables.Count; i++)
        {
            userTables[i].Initialize(game, gameResources, this, i);
            userTables[i].mainCardHand.BetChangeEvent += onBetChange;
        }

        turnController = new BlackJackTurnController(userTables.ToArray());
        turnController.SetCurrentPlayer(-1);

        blackJackGameView.SetDealButtonHandler(onDealButtonClick);
        blackJackGameView.SetActionButtonHandler(onActionButtonClick);
    }

    public void Clear()
    {
        StopAllCoroutines();
        isPlaying = false;

        foreach (UserGameTable table in userTables)
        {
            table.mainCardHand.BetChangeEvent -= onBetChange;
            table.Clear();
            Destroy(table.gameObject);
        }
        userTables.Clear();

        if (dealerTable != null)
        {
            dealerTable.Clear();
            Destroy(dealerTable.gameObject);
            dealerTable = null;
        }

        turnController = null;
        game = null;
        gameResources = null;
    }

    #endregion

    #region Bets

    public void CreateGame()
    {
        blackJackGameView.SetGameState(GameState.Betting);
        dealerTable.SetGameState(GameState.Betting);

        foreach (UserGameTable table in userTables)
        {
            table.SetGameState(GameState.Betting);
            table.ActivateHand(0);
        }

        updateDealButton();
    }

    public int TotalBet()
    {
        int total = 0;
        foreach (UserGameTable table in userTables)
        {
            total += table.mainCardHand.CurrentBet;
        }
        return total;
    }

    public void SetHandButtonsEnable(bool value)
    {
        blackJackGameView.SetActionButtonsActive(value);
    }

    private int[] getBets()
    {
        int[] result = new int[userTables.Count];
        for (int i = 0; i < userTables.Count; i++)
        {
            result[i] = userTables[i].mainCardHand.CurrentBet;
        }
        return result;
    }

    private void updateDealButton()
    {
        blackJackGameView.SetDealButtonEnable(TotalBet() > 0);
    }

    #endregion

    #region Round

    public void SetGameActionData(GameResult result, bool isStart)
    {
        StartCoroutine(playResult(result, isStart));
    }

    private IEnumerator playResult(GameResult result, bool isStart)
    {
        isPlaying = true;

        if (isStart)
        {
            startRound();
        }

        foreach (HandAction action in result.HandActions)
        {
            yield return playHandAction(action);
        }

        switch (result.ResultAction)
        {
            case ResultAction.NEXT_HAND:
                setCurrentHand(getUserHand(result.SeatIndex, result.HandIndex));
                break;
            case ResultAction.END_GAME:
                yield return endRound();
                break;
        }

        isPlaying = false;
    }

    /// <summary>
    /// The tables with a bet get the server's seats in order; the others sit the round out.
    /// </summary>
    private void startRound()
    {
        int seatIndex = 0;
        for (int i = 0; i < userTables.Count; i++)
        {
            if (bets[i] > 0)
            {
                userTables[i].SeatIndex = seatIndex++;
            }
            else
            {
                userTables[i].SeatIndex = -1;
                userTables[i].DeactivateHand(0);
            }
        }

        blackJackGameView.SetGameState(GameState.Regular);
        SetHandButtonsEnable(false);

        dealerTable.SetGameState(GameState.Regular);
        dealerTable.ActivateHand(0);
        foreach (UserGameTable table in userTables)
        {
            table.SetGameState(GameState.Regular);
        }

        if (GameStartEvent != null)
        {
            GameStartEvent();
        }
    }

    private IEnumerator playHandAction(HandAction action)
    {
        DealerCardHand dealerHand = dealerTable.DealerCardHand;
        UserCardHand hand = action.SeatIndex >= 0 ? getUserHand(action.SeatIndex, action.HandIndex) : null;
        BlackJackHand data = action.Hands[0];

        switch (action.Action)
        {
            case HandActionType.DEAL:
                hand.SetHandData(data);
                yield return hand.AddCard(action.Cards[0], true);
                if (hand.CardsCount == 2 && hand.IsBlackJack)
                {
                    yield return hand.AnimateBlackJack();
                }
                break;

            case HandActionType.DEALER_DEAL:
                dealerHand.SetHandData(data);
                yield return dealerHand.AddCard(action.Cards[0], true);
                break;

            case HandActionType.HIT:
                hand.SetHandData(data);
                yield return hand.AddCard(action.Cards[0], true);
                yield return afterCard(hand);
                break;

            case HandActionType.DOUBLE_DOWN:
                hand.SetHandData(data);
                yield return hand.AnimateDoubleDown();
                yield return hand.AddCard(action.Cards[0], true);
                yield return afterCard(hand);
                break;

            case HandActionType.SPLIT:
                UserCardHand secondHand = hand.userGameTable.Split(hand, data, action.Hands[1]);
                yield return hand.AnimateSplit();
                yield return hand.AddCard(action.Cards[0], true);
                yield return secondHand.AddCard(action.Cards[1], true);
                break;

            case HandActionType.STAND:
                hand.SetHandData(data);
                break;

            case HandActionType.HOLE_CARD:
                setCurrentHand(null);
                dealerHand.SetHandData(data);
                yield return dealerHand.ShowHoleCard();
                yield return dealerHand.PlayHandSound();
                break;

            case HandActionType.DEALER_HIT:
                dealerHand.SetHandData(data);
                for (int i = 0; i < action.Cards.Length; i++)
                {
                    if (i < action.Cards.Length - 1)
                        yield return dealerHand.AnimateDealerPick(action.Cards[i]);
                    else
                        yield return dealerHand.AnimateDealerGetsHand(action.Cards[i]);
                }
                break;

            case HandActionType.WIN:
                hand.SetHandData(data);
                yield return hand.AnimateWin(data.TokensWon, data.RewardPointsWon);
                break;

            case HandActionType.LOSE:
                hand.SetHandData(data);
                yield return hand.AnimateLost(data.TokensWon, data.RewardPointsWon);
                break;

            case HandActionType.PUSH:
                hand.SetHandData(data);
                yield return hand.AnimatePush(data.TokensWon, data.RewardPointsWon);
                break;
        }
    }

    private IEnumerator afterCard(UserCardHand hand)
    {
        yield return hand.PlayHandSound();

        if (hand.IsBust)
        {
            yield return hand.AnimateBust();
        }
    }

    /// <summary>
    /// Sweeps the cards away, clears the table and hands the game back to the bets.
    /// </summary>
    private IEnumerator endRound()
    {
        setCurrentHand(null);

        List<Coroutine> sweeps = new List<Coroutine>();
        foreach (UserCardHand hand in turnController.ActiveHands())
        {
            sweeps.Add(hand.AnimateSweepAway());
        }
        sweeps.Add(dealerTable.DealerCardHand.AnimateSweepAway());

        foreach (Coroutine sweep in sweeps)
        {
            yield return sweep;
        }

        dealerTable.DeactivateHand(0);
        foreach (UserGameTable table in userTables)
        {
            for (int i = 0; i < table.HandsCount; i++)
            {
                table.DeactivateHand(i);
            }
        }

        if (GameEndEvent != null)
        {
            GameEndEvent();
        }
    }

    /// <summary>
    /// Gives the turn to the hand (none: nobody's turn): it is highlighted, its table's buttons shown.
    /// </summary>
    private void setCurrentHand(UserCardHand hand)
    {
        UserCardHand previous = turnController.CurrentPlayer();
        UserCardHand[] hands = turnController.ActiveHands();

        foreach (UserCardHand activeHand in hands)
        {
            activeHand.SetCurrentHand(false);
        }

        turnController.SetCurrentPlayer(System.Array.IndexOf(hands, hand));

        if (hand != null)
        {
            hand.SetCurrentHand(true);
            if (hand != previous)
            {
                hand.PlayHandSound();
            }
        }

        blackJackGameView.SetActionButtonsForHand(hand);
    }

    private UserCardHand getUserHand(int seatIndex, int handIndex)
    {
        foreach (UserGameTable table in userTables)
        {
            if (table.SeatIndex == seatIndex)
            {
                return table.GetHand(handIndex) as UserCardHand;
            }
        }
        return null;
    }

    #endregion

    #region Controls

    private void onDealButtonClick()
    {
        if (TotalBet() == 0 || !checkEnough(TotalBet() * game.Config.BaseBet))
        {
            return;
        }

        bets = getBets();
        blackJackGameController.Deal(bets);
    }

    /// <summary>
    /// Whether the account holds the stake in the game's soft currency; the not-enough popup of that currency
    /// when it doesn't.
    /// </summary>
    private bool checkEnough(int stake)
    {
        return GALROREL.I.Account.CurrentSoftCurrency == Currency.CREDITS
            ? GALROREL.I.Account.CheckEnoughCredits(stake)
            : GALROREL.I.Account.CheckEnoughTokens(stake);
    }

    private void onActionButtonClick(GameControlPanel.ActionButton button)
    {
        UserCardHand hand = turnController.CurrentPlayer();
        if (isPlaying || hand == null)
        {
            return;
        }

        int seat = hand.userGameTable.SeatIndex;

        switch (button)
        {
            case GameControlPanel.ActionButton.Hit:
                SetHandButtonsEnable(false);
                blackJackGameController.Hit(seat, hand.HandIndex);
                break;
            case GameControlPanel.ActionButton.Stand:
                SetHandButtonsEnable(false);
                blackJackGameController.Stand(seat, hand.HandIndex);
                break;
            case GameControlPanel.ActionButton.Double:
                if (checkEnough(hand.CurrentBet * game.Config.BaseBet))
                {
                    SetHandButtonsEnable(false);
                    blackJackGameController.Double(seat, hand.HandIndex, hand.CurrentBet);
                }
                break;
            case GameControlPanel.ActionButton.Split:
                if (checkEnough(hand.CurrentBet * game.Config.BaseBet))
                {
                    SetHandButtonsEnable(false);
                    blackJackGameController.Split(seat, hand.HandIndex, hand.CurrentBet);
                }
                break;
        }
    }

    private void onBetChange(UserCardHand hand, int bet)
    {
        updateDealButton();
        blackJackGameController.UpdateJackpot();
    }

    #endregion
}
