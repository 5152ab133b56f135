/*
 * On-screen card that pairs a BlackJackCard with a sprite renderer. It shows either the front
 * sprite, looked up by the card's Code, or one shared back sprite, and it tints and re-sorts
 * itself when highlighted. Initialize must run before SetCardData or SetSide, since every sprite
 * lookup goes through gameResources.
 */
using UnityEngine;

public class Card : MonoBehaviour
{
    public enum CardSide
    {
        Front,
        Back
    }

    public enum State
    {
        Regular,
        Highlight
    }

    private const string CARD_BACK_SPRITE_NAME = "card-back";
    /// <summary>
    /// A sorting order of 6 draws a highlighted card above regular cards at order 1.
    /// </summary>
    private const int HIGHLIGHTED_STATE_ORDER = 6;
    private const int REGULAR_STATE_ORDER = 1;

    [SerializeField]
    private SpriteRenderer cardSpriteRenderer;

    private Game game;
    private GameResources gameResources;

    private BlackJackCard cardData;
    private CardSide currentSide;

    public BlackJackCard Data { get { return cardData; } }

    public CardSide CurrentCardSide { get { return currentSide;}}

    public Vector2 Size { get { return cardSpriteRenderer.bounds.size; } }

    public virtual void Initialize(Game game, GameResources gameResources)
    {
        this.game = game;
        this.gameResources = gameResources;
    }

    /// <summary>
    /// This always shows the front sprite and leaves currentSide unchanged, so a card turned to the
    /// back must be set to that side again after new data arrives.
    /// </summary>
    public virtual void SetCardData(BlackJackCard cardData)
    {
        this.cardData = cardData;
        setCardFrontSprite();
    }

    public void SetSide(CardSide side)
    {
        currentSide = side;
        switch (side)
        {
            case CardSide.Back:
                setCardBackSprite();
                break;
            case CardSide.Front:
                setCardFrontSprite();
                break;
        }
    }

    public void SetState(State state)
    {
        switch (state)
        {
            case State.Regular:
                // Regular cards are dimmed to gray, and highlighted ones are drawn in full white.
                cardSpriteRenderer.color = Color.gray;
                cardSpriteRenderer.sortingOrder = REGULAR_STATE_ORDER;
                break;
            case State.Highlight:
                cardSpriteRenderer.color = Color.white;
                cardSpriteRenderer.sortingOrder = HIGHLIGHTED_STATE_ORDER;
                break;
        }
    }

    public Vector3 GetPointInCard(RendererUtils.Pivot pivot)
    {
        return RendererUtils.GetSpritePosition(cardSpriteRenderer, pivot);
    }

    private void setCardBackSprite()
    {
        setSprite(gameResources.GetSpriteByName(CARD_BACK_SPRITE_NAME));
    }

    private void setCardFrontSprite()
    {
        setSprite(gameResources.GetSpriteByName(cardData.Code));
    }

    private void setSprite(Sprite sprite)
    {
        cardSpriteRenderer.sprite = sprite;
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }
}
