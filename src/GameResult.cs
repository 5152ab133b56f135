/*
 * Carries the outcome of one blackjack step: an optional client action type, a result action, the
 * hand actions it produced, and the seat and hand indexes it concerns.
 */
using System;
using SyreRia;
using System.Xml.Serialization;

/**
 * Результат игры блэкджек.
 */

public class GameResult
{
    #region Members

    /// <summary>
    /// Null means no client action; being nullable keeps that distinct from the enum's default
    /// value.
    /// </summary>
    System.Nullable<BJClientActionType> clientAction;
    ResultAction resultAction;
    HandAction[] handActions;

    int seatIndex;
    int handIndex;
    
    #endregion // Members

    #region Public

    #region Data

    public ResultAction ResultAction
    {
        get { return resultAction; }
        set { resultAction = value; }
    }

    public System.Nullable<BJClientActionType> ClientAction
    {
        get { return clientAction; }
        set { clientAction = value; }
    }

    public HandAction[] HandActions
    {
        get { return handActions; }
        set { handActions = value; }
    }

    public int HandIndex
	{
		get { return handIndex; }
		set { handIndex = value; }
	}

	public int SeatIndex
	{
		get { return seatIndex; }
		set { seatIndex = value; }
	}

    #endregion // Data

    #endregion // Public
}
