/*
 * Dealer table holding exactly one hand. It picks the landscape hand prefab in the landscape game
 * scene and the portrait one otherwise, and it initializes the base table with index 0.
 */
using UnityEngine;

using SyreRia;

public class DealerGameTable : GameTable
{
    private const string GUI_TABLE_PREFAB = "GUIDealerTable";

    private const string HAND_PREFAB = "DealerHand";
    private const string HAND_LANDSCAPE_PREFAB = "DealerHandLandscape";

    #region Init
    protected override string guiTablePrefabName { get { return GUI_TABLE_PREFAB; } }

    protected override string handPrefabName
    {
        get
        {
            if (GALROREL.I.Screens.CurrentScene == SyreRia.ScreenService.CommonScene.GameSceneLandscape)
                return HAND_LANDSCAPE_PREFAB;

            return HAND_PREFAB;
        }
    }

    /// <summary>
    /// Returns the single hand at index 0, or null if it is not a DealerCardHand.
    /// </summary>
    public DealerCardHand DealerCardHand { get { return cardHands[0] as DealerCardHand; } }
    #endregion

    private const int HANDS_COUNT = 1;

    public override int HandsCount { get { return HANDS_COUNT; } }

    /// <summary>
    /// Passes table index 0 to the base initializer alongside the game, resources and model.
    /// </summary>
    public void Initialize(Game game, GameResources gameResources, BlackJackGame blackJackGame)
    {
        base.Initialize(game, gameResources, blackJackGame, 0);
    }
}
