/*
 * View for the dealer hand. It picks the landscape or portrait hand-value prefab from the current
 * scene and anchors the value label to the top-right corner of the last card. It keeps the cards
 * at regular size whatever the state.
 */
using UnityEngine;

using SyreRia;

public class DealerCardHandView : CardHandView
{
    private const string HAND_VALUE_VIEW_PREFAB = "DealerHandValueView";
    private const string HAND_VALUE_VIEW_LANDSCAPE_PREFAB = "DealerHandValueViewLandscape";

    #region Templates and references
    private DealerCardHand dealerCardHand { get { return cardHand as DealerCardHand; } }

    protected override string handValuePrefabName
    {
        get
        {
            if (GALROREL.I.Screens.CurrentScene == SyreRia.ScreenService.CommonScene.GameSceneLandscape)
            {
                return HAND_VALUE_VIEW_LANDSCAPE_PREFAB;
            }
            return HAND_VALUE_VIEW_PREFAB;
        }
    }
    #endregion

    protected override void updateHandValueView()
    {
        // With no cards, the label keeps its previous position.
        if (cardHand.CardsCount > 0)
        {
            handValueRect.position = cardHand.GetCard(cardHand.CardsCount - 1).GetPointInCard(RendererUtils.Pivot.TopRight);

            if (GALROREL.I.Screens.CurrentScene == SyreRia.ScreenService.CommonScene.GameSceneLandscape)
            {
                // In landscape the label is lowered 0.3 world units below the card corner.
                handValueRect.position += Vector3.down * 0.3f;
            }
        }
    }

    /// <summary>
    /// The state is ignored; dealer cards are always kept at CARDS_REGULAR_SIZE.
    /// </summary>
    protected override void setCardsSizeByState(State state)
    {
        setCardsSize(CARDS_REGULAR_SIZE);
    }
}
