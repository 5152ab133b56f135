/*
 * Describes the result of one action: its type, the cards involved, the hands it produced, and the
 * seat and hand indexes it applies to, all as plain settable values.
 */
using System;
using SyreRia;

/**
 * Класс описывает результат одного действия.
 */

public class HandAction
{
    #region Members

    HandActionType action;
    BlackJackCard[] cards;
    /// <summary>
    /// These BlackJackHand objects carry bet, split and double-down data when built from user
    /// hands.
    /// </summary>
    BlackJackHand[] hands;

    int seatIndex;
    int handIndex;

    #endregion // Members

    #region Public

    #region Data

    public HandActionType Action
    {
        get { return action; }
        set { action = value; }
    }

    public BlackJackCard[] Cards
    {
        get { return cards; }
        set { cards = value; }
    }

    public BlackJackHand[] Hands
    {
        get { return hands; }
        set { hands = value; }
    }

    public int SeatIndex
    {
        get { return seatIndex; }
        set { seatIndex = value; }
    }

    public int HandIndex
    {
        get { return handIndex; }
        set { handIndex = value; }
    }

    #endregion // Data

    #endregion // Public
}
