/*
 * Flattens the active hands of a fixed set of tables into one list, ordered by table and then by
 * hand index. It tracks the current player as an index into that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlackJackTurnController
{
    private GameTable[] tables;

    private List<UserCardHand> hands;

    private int currentPlayerIndex;

    public int Count {
        get {
            return hands.Count;
        }
    }

    public BlackJackTurnController(GameTable[] tables)
    {
        this.tables = tables;

        hands = new List<UserCardHand>();
    }

    public void SetCurrentPlayer(int index)
    {
        currentPlayerIndex = index;
    }

    public void Rebuild()
    {
        hands.Clear();

        foreach (GameTable table in tables)
        {
            for (int i = 0; i < table.ActiveHandsCount; i++)
            {
                // A hand that is not a UserCardHand is added as null, so the indices still line up
                // with the tables' hands.
                hands.Add(table.GetActiveHand(i) as UserCardHand);
            }
        }
    }

    public UserCardHand CurrentPlayer()
    {
        // -1 means no current player. Any other index must be below Count for the list as last
        // rebuilt.
        if (currentPlayerIndex != -1)
        {
            return hands[currentPlayerIndex];
        }

        return null;
    }

    public UserCardHand[] ActiveHands()
    {
        // Rebuilds on each call, so the returned array always reflects the tables' current active
        // hands.
        Rebuild();

        return hands.ToArray();
    }
}
