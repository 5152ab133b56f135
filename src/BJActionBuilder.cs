using System.Collections.Generic;

/*
 * Turns the server's game state, and the player's action it answers, into the steps that BlackJackGame plays.
 * The state has no turn of its own: the turn goes through the seats and their hands in order, staying on a hand
 * that is still ACTIVE after a hit and leaving it on stand and double down (split aces that may not be hit
 * leave both hands at once).
 */
public static class BJActionBuilder
{
    private const int DEALT_CARDS = 2;

    #region Public

    public static GameResult ParseGameStartResponse(BlackJackGameResponse response, GameConfig config)
    {
        BJGame game = response.Result.Game;
        List<HandAction> actions = new List<HandAction>();

        // one card at a time: a card to every seat, then to the dealer (the first is the hole card), twice
        for (int card = 0; card < DEALT_CARDS; card++)
        {
            for (int seat = 0; seat < game.Seats.Length; seat++)
            {
                BJUserHand hand = game.Seats[seat].Hands[0];
                actions.Add(createAction(HandActionType.DEAL, seat, 0, new BlackJackCard[] { hand.GameCards[card] }, new BlackJackHand(hand, config)));
            }
            actions.Add(createAction(HandActionType.DEALER_DEAL, -1, 0, new BlackJackCard[] { game.DealerHand.GameCards[card] }, new BlackJackHand(game.DealerHand, config)));
        }

        return createResult(game, null, actions, config, 0, 0);
    }

    public static GameResult ParseGameActionResponse(BlackJackActionResponse response, GameConfig config)
    {
        BJGame game = response.Result.Game;
        BJClientAction clientAction = response.Result.ClientAction;
        int seat = clientAction.SeatIndex;
        int handIndex = clientAction.HandIndex;
        BJUserHand hand = game.Seats[seat].Hands[handIndex];
        BlackJackCard lastCard = hand.GameCards[hand.GameCards.Length - 1];
        List<HandAction> actions = new List<HandAction>();
        int nextHandIndex = handIndex + 1;

        switch (clientAction.Type)
        {
            case BJClientActionType.HIT:
                actions.Add(createAction(HandActionType.HIT, seat, handIndex, new BlackJackCard[] { lastCard }, new BlackJackHand(hand, config)));
                nextHandIndex = handIndex;
                break;
            case BJClientActionType.STAND:
                actions.Add(createAction(HandActionType.STAND, seat, handIndex, new BlackJackCard[0], new BlackJackHand(hand, config)));
                break;
            case BJClientActionType.DOUBLE_DOWN:
                actions.Add(createAction(HandActionType.DOUBLE_DOWN, seat, handIndex, new BlackJackCard[] { lastCard }, new BlackJackHand(hand, config)));
                break;
            case BJClientActionType.SPLIT:
                BJUserHand secondHand = game.Seats[seat].Hands[handIndex + 1];
                actions.Add(createAction(HandActionType.SPLIT, seat, handIndex,
                    new BlackJackCard[] { hand.GameCards[1], secondHand.GameCards[1] },
                    new BlackJackHand(hand, config), new BlackJackHand(secondHand, config)));
                nextHandIndex = hand.GameCards[0].IsAce && !config.HitSplitAces ? handIndex + 2 : handIndex;
                break;
        }

        return createResult(game, clientAction.Type, actions, config, seat, nextHandIndex);
    }

    #endregion

    #region Private

    /// <summary>
    /// Ends the steps: the turn goes to the first ACTIVE hand from (seat, hand) on, or, when the round is over,
    /// the dealer turns the hole card, draws, and every hand is settled.
    /// </summary>
    private static GameResult createResult(BJGame game, BJClientActionType? clientAction, List<HandAction> actions, GameConfig config, int seat, int handIndex)
    {
        GameResult result = new GameResult();
        result.ClientAction = clientAction;
        result.SeatIndex = -1;
        result.HandIndex = -1;

        if (game.State == BJGameState.FINISHED)
        {
            BlackJackCard[] dealerCards = game.DealerHand.GameCards;
            actions.Add(createAction(HandActionType.HOLE_CARD, -1, 0, new BlackJackCard[] { dealerCards[0] }, new BlackJackHand(game.DealerHand, config)));

            if (dealerCards.Length > DEALT_CARDS)
            {
                BlackJackCard[] drawn = new BlackJackCard[dealerCards.Length - DEALT_CARDS];
                System.Array.Copy(dealerCards, DEALT_CARDS, drawn, 0, drawn.Length);
                actions.Add(createAction(HandActionType.DEALER_HIT, -1, 0, drawn, new BlackJackHand(game.DealerHand, config)));
            }

            for (int s = 0; s < game.Seats.Length; s++)
            {
                for (int h = 0; h < game.Seats[s].Hands.Length; h++)
                {
                    BJUserHand hand = game.Seats[s].Hands[h];
                    if (hand.OverState.HasValue)
                        actions.Add(createAction(getResultActionType(hand.OverState.Value), s, h, new BlackJackCard[0], new BlackJackHand(hand, config)));
                }
            }

            result.ResultAction = ResultAction.END_GAME;
        }
        else
        {
            for (int s = seat; s < game.Seats.Length && result.SeatIndex == -1; s++)
            {
                for (int h = s == seat ? handIndex : 0; h < game.Seats[s].Hands.Length; h++)
                {
                    if (game.Seats[s].Hands[h].State == BJHandState.ACTIVE)
                    {
                        result.SeatIndex = s;
                        result.HandIndex = h;
                        break;
                    }
                }
            }

            result.ResultAction = ResultAction.NEXT_HAND;
        }

        result.HandActions = actions.ToArray();
        return result;
    }

    private static HandActionType getResultActionType(BJHandOverState overState)
    {
        switch (overState)
        {
            case BJHandOverState.WIN:
                return HandActionType.WIN;
            case BJHandOverState.PUSH:
                return HandActionType.PUSH;
            default:
                return HandActionType.LOSE;
        }
    }

    private static HandAction createAction(HandActionType type, int seat, int handIndex, BlackJackCard[] cards, params BlackJackHand[] hands)
    {
        HandAction action = new HandAction();
        action.Action = type;
        action.SeatIndex = seat;
        action.HandIndex = handIndex;
        action.Cards = cards;
        action.Hands = hands;
        return action;
    }

    #endregion
}
