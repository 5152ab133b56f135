/*
 * Lays out the cards of one hand and positions its value label. A State value drives card scale,
 * card tint and the label's look, and it changes with the current hand and with the game state.
 * UpdateView spaces the cards through HorizontalGroup and pins the label to the top-right corner
 * of the last card. Initialize needs guiRoot, since the value label is created under it.
 */
using UnityEngine;

public abstract class CardHandView : MonoBehaviour
{
    public enum State
	{
		Regular,
		Highlight,
		SweepAway
	}

	/// <summary>
	/// Cards overlap by this fraction of their width. For a card 1.2 wide the group offset is -0.9.
	/// </summary>
	private const float WIDTH_MULTIPLIER = 0.75f;

	/// <summary>
	/// Regular cards are scaled to about 0.862, which is 1/1.16 of the highlighted size.
	/// </summary>
	protected static readonly Vector3 CARDS_REGULAR_SIZE = Vector3.one / 1.16f;
	protected static readonly Vector3 CARDS_HIGHLIGHT_SIZE = Vector3.one;

	[SerializeField]
	protected HorizontalGroup horizontalGroup;
	[SerializeField]
	protected Transform cardsRoot;

	protected Game game;
	protected GameResources gameResources;

	protected CardHand cardHand;

	protected HandValueView handValueView;

	protected Transform guiRoot;

	protected GameState gameState;

	protected CardHandView.State state;

	protected RectTransform handValueRect { get { return handValueView.transform as RectTransform; } }

	protected abstract string handValuePrefabName { get; }

	public virtual void Initialize(Game game, GameResources gameResources, CardHand cardHand, Transform guiRoot)
	{
		this.game = game;
		this.gameResources = gameResources;
		this.cardHand = cardHand;
		this.guiRoot = guiRoot;

		createHandValueView();
	}

	public virtual void Clear()
	{
	}

	public virtual void SetEnabled(bool value)
	{
		if (value)
		{
			UpdateView();
		}
	}

	public virtual void SetCurrentHand(bool value)
	{
		if (value)
		{
			this.SetState(State.Highlight);
		}
		else
		{
			this.SetState(State.Regular);
		}
	}

	public virtual void SetGameState(GameState state)
	{
		gameState = state;

		switch (gameState)
		{
			case GameState.Regular:
				SetState(State.Regular);
				break;
			// During betting the cards are shown at full size and the value label is hidden.
			case GameState.Betting:
				SetState(State.Highlight);
				SetHandValueViewActive(false);
				break;
		}
	}

	public virtual void SetState(State state)
	{
		this.state = state;

		setCardsSizeByState(state);

		switch (state)
		{
			case State.Regular:
				handValueView.SetState(HandValueView.State.Regular);
				setCardsState(Card.State.Regular);
				break;
			case State.Highlight:
				handValueView.SetState(HandValueView.State.Highlight);
				setCardsState(Card.State.Highlight);
				break;
			// SweepAway has no case in setCardsSizeByState, so the cards keep their current scale
			// while being hidden.
			case State.SweepAway:
				setCardsEnabled(false);
				SetHandValueViewActive(false);
				break;
		}
	}

	protected virtual void setCardsSizeByState(State state)
	{
		switch(state)
		{
			case State.Regular:
				setCardsSize(CARDS_REGULAR_SIZE);
				break;
			case State.Highlight:
				setCardsSize(CARDS_HIGHLIGHT_SIZE);
				break;
		}
	}

	protected void setCardsSize(Vector3 size)
	{
		cardsRoot.localScale = size;
	}

	private void setCardsState(Card.State state)
	{
		foreach (Card card in cardHand.AllCards)
		{
			card.SetState(state);
		}
	}

	protected void setCardsEnabled(bool value)
	{
		cardsRoot.gameObject.SetActive(value);
	}

	public virtual void ShowHandValue(Card[] cards)
	{
		handValueView.ShowValue(cards);
	}

	public virtual void ActivateHand()
	{

	}

	public virtual void DeactivateHand()
	{

	}

	public virtual void HandSplitten()
	{
		UpdateView();
	}

	public virtual void UpdateView()
	{
		updateCardsView();
		updateHandValueView();
	}

	protected virtual void updateCardsView()
	{
		if (cardHand.CardsCount > 0)
		{
			// The width is taken from the first card and used for every card in the group. An
			// empty hand skips the layout entirely.
			horizontalGroup.Width = cardHand.GetCard(0).Size.x;
			horizontalGroup.ZOffset = -1f;
			horizontalGroup.Offset = -horizontalGroup.Width * WIDTH_MULTIPLIER;
			horizontalGroup.UpdateGroup();
		}
	}

	protected virtual void updateHandValueView()
	{
		if (cardHand.CardsCount > 0)
		{
			// Attaches the label to the top-right corner of the most recently added card.
			handValueRect.position = cardHand.GetCard(cardHand.CardsCount - 1).GetPointInCard(RendererUtils.Pivot.TopRight);
		}
        if(SyreRia.GALROREL.I.Screens.CurrentScene == SyreRia.ScreenService.CommonScene.GameSceneLandscape && (cardHand as UserCardHand).IsSplited)
        {
            // In landscape, a hand that has been split has its label moved 0.7 units further down.
            handValueRect.position += Vector3.down * 0.7f;
        }
	}

	public void SetHandValueViewActive(bool value)
	{
		handValueView.SetActive(value);
	}

	protected virtual void createHandValueView()
	{
		// The prefab name comes from the subclass, and the instance is parented under guiRoot.
		HandValueView handValuePrefab = gameResources.GetPrefabByName<HandValueView>(handValuePrefabName);
		handValueView = Instantiate(handValuePrefab);
		handValueView.transform.SetParent(guiRoot, false);
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}
}
