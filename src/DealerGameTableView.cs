/*
 * Dealer table view that shows the minimum bet and does nothing when asked to mark itself as the
 * current table.
 */
using UnityEngine;

using SyreRia;

public class DealerGameTableView : GameTableView
{
    [SerializeField]
    private TextMesh minimumBetText;

    #region Templates and references
    private DealerGameTable dealerGameTable { get { return gameTable as DealerGameTable; } }
    #endregion

    #region Init
    public override void Initialize(Game game, GameResources gameResources, GameTable gameTable)
    {
        base.Initialize(game, gameResources, gameTable);

        // Minimum bet is BetAmounts[1] × BaseBet; for example, 5 and 10 display "50". BetAmounts
        // needs at least two entries.
        SetMinimumBet(game.Config.BetAmounts[1] * game.Config.BaseBet);
    }
    #endregion

    public override void SetCurrentTable(bool value)
    {
    }

    public void SetMinimumBet(int bet)
    {
        minimumBetText.text = bet.ToString();
    }
}
