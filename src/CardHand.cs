/*
 * Base for a hand placed on a table. It owns the Card objects created under cardsRoot, a GUI root
 * created under the table's GUITable, a CardHandView and a HandAnimator. Rules such as bust,
 * blackjack and the scored value come from the BlackJackHand given to SetHandData. The local*
 * values are recomputed from the cards on screen, so during an animated deal they can differ from
 * the data. Subclasses provide the GUI hand and card prefab names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class CardHand : MonoBehaviour
{
	public bool IsCurrentHand { get; private set; }

	[SerializeField]
	protected CardHandView view;
	[SerializeField]
	protected Transform cardsRoot;
	[SerializeField]
	protected HandAnimator animator;

	protected Game game;
	protected GameResources gameResources;

	protected GameTable table;
	protected List<Card> cards;

	protected Transform guiRoot;

	protected BlackJackHand handData;
	protected BlackJackGame blackJackGame;

	private int handIndex;

	public Card[] AllCards { get { return cards.ToArray(); } }
	public int CardsCount { get { return cards.Count; } }
	public CardHandView View { get { return view; } }
	public GameTable CurrentTable { get { return table;} }

	public BJHandState HandState { get { return handData.State; } }
	/// <summary>
	/// A hand stops being playable once it is bust, a blackjack, or at 21.
	/// </summary>
	public bool IsPlayable { get { return !(IsBust || IsBlackJack || Is21); } }
	public bool IsBust { get { return HandState == BJHandState.BUST; } }
	public virtual bool IsBlackJack { get { return HandState == BJHandState.BLACKJACK; } }
	public bool Is21 { get { return HandState == BJHandState.TWENTY_ONE; } }
	public bool HasAce { get { return handData.HasAce; } }
	/// <summary>
	/// Prefers the high total if it does not exceed 21. For example, with a high value of 25 and a
	/// low value of 15, it returns 15.
	/// </summary>
	public int Value
	{
		get
		{
			if (handData.HighValue <= 21)
			{
				return handData.HighValue;
			}
			return handData.LowValue;
		}
	}
	public int HandIndex { get { return handIndex; } }
	public bool DoubledDown { get { return handData.DoubledDown; } }
	protected abstract string guiHandPrefabName { get; }
	protected abstract string cardPrefabName { get; }

	/// <summary>
	/// Each read builds a new card array and runs GetHandValue again; first is the low total and
	/// second is the high total.
	/// </summary>
	protected int localLowValue { get { return BlackJackUtils.GetHandValue(AllCards).first; } }
	protected int localHighValue { get { return BlackJackUtils.GetHandValue(AllCards).second; } }
	protected int localValue
	{
		get
		{
			if (localHighValue <= 21)
			{
				return localHighValue;
			}
			return localLowValue;
		}
	}

	/// <summary>
	/// createDependencies must run first, since it creates guiRoot, which the view and animator
	/// then receive. The hand starts disabled until ActivateHand.
	/// </summary>
	public virtual void Initialize(Game game, GameResources gameResources, BlackJackGame blackJackGame, GameTable table, int handIndex)
	{
		this.game = game;
		this.gameResources = gameResources;
		this.blackJackGame = blackJackGame;
		this.table = table;

		cards = new List<Card>();
		this.handIndex = handIndex;

		createDependencies();

		view.Initialize(game, gameResources, this, guiRoot);
		view.SetState(CardHandView.State.Regular);

		animator.Initialize(game, gameResources, this, blackJackGame, guiRoot);

		SetEnabled(false);
	}

	public virtual void Clear()
	{
		// Only drops the card references; their GameObjects stay in the scene. DeactivateHand
		// destroys them instead.
		view.Clear();
		cards.Clear();
	}

	public virtual void SetHandData(BlackJackHand data)
	{
		handData = data;
	}

	public virtual void AddCard(BlackJackCard cardData)
	{
	    Card card = createCard();
	    card.Initialize(game, gameResources);
	    card.SetCardData(cardData);
	    cards.Add(card);
	    view.UpdateView();

	    // A single card shows no value label; it appears from the second card on.
	    if(CardsCount >= 2)
	    {
            ShowHandValue();
	    }   
	}

	/// <summary>
	/// With animation the card is added only after the animator's coroutine finishes. Without it
	/// the card is added at once and null is returned, so a caller yielding on the result continues
	/// immediately.
	/// </summary>
	public virtual Coroutine AddCard(BlackJackCard cardData, bool animate)
	{
		if (animate)
		{
			return StartCoroutine(animateAddCard(cardData));
		}

		AddCard(cardData);
		return null;
	}

	public Coroutine AnimateSweepAway()
	{
		// Setting SweepAway first hides the cards and the value label before the animator runs.
		view.SetState(CardHandView.State.SweepAway);
		return animator.AnimateSweepAway();
	}

    public Coroutine AnimateBust()
    {
        return animator.AnimateBust();
    }

    public Coroutine AnimateBlackJack()
    {
        return animator.AnimateBlackJack();
    }

    protected virtual IEnumerator animateAddCard(BlackJackCard cardData)
	{
		yield return animator.AnimateAddCard(cardData);
		AddCard(cardData);
	}

	public virtual void ShowHandValue()
	{
		view.ShowHandValue(cards.ToArray());
	}

	public Coroutine PlayHandSound()
	{
		return StartCoroutine(playHandSound());
	}

	protected virtual IEnumerator playHandSound()
	{
		float time = 0f;
		// For a hand with an ace where both totals are 21 or less, such as 7 and 17, both values
		// are announced. Otherwise only the single chosen value is played. The coroutine then
		// waits for the length the sound manager returns.
		if(HasAce && localLowValue <= 21 && localHighValue <= 21)
		{
			time = SoundManager.Instance.PlayHandValueSound(localLowValue, localHighValue,false);
		}
		else
		{
			time = SoundManager.Instance.PlayHandValueSound(localValue,false);
		}
		yield return new WaitForSeconds(time);
	}

	public virtual void SetCurrentHand(bool value)
	{
		IsCurrentHand = value;
		// Marking the hand current also marks its table as current.
		table.SetCurrentTable(value);
		view.SetCurrentHand(value);
	}

	public virtual void SetGameState(GameState state)
	{
		view.SetGameState(state);

		switch (state)
		{
			case GameState.Regular:
				setCardsEnabled(true);
				break;
			case GameState.Betting:
				setCardsEnabled(false);
				break;
		}
	}

	public virtual void ActivateHand()
	{
		SetEnabled(true);
		animator.Reset();
		view.ActivateHand();
	}

	public virtual void DeactivateHand()
	{
		view.DeactivateHand();

		// Card objects are destroyed before the hand is disabled, so a reactivated hand starts
		// empty.
		cleanupCards();
		SetEnabled(false);
	}

	public Card GetCard(int index)
	{
		return cards[index];
	}

	public void UpdateView()
	{
		view.UpdateView();
	}

	protected void setCardsEnabled(bool value)
	{
		cardsRoot.gameObject.SetActive(value);
	}

	public virtual void SetEnabled(bool value)
	{
		view.SetEnabled(value);

		this.gameObject.SetActive(value);
		// guiRoot sits under the table's GUI, not under this object, so it has to be toggled
		// separately.
		guiRoot.gameObject.SetActive(value);
	}

	protected virtual void createDependencies()
	{
		createGuiHand();
	}

	protected Card createCard()
	{
		Card cardPrefab = gameResources.GetPrefabByName<Card>(cardPrefabName);
		Card card = Instantiate(cardPrefab);
		card.transform.SetParent(cardsRoot, false);

		return card;
	}

	private void createGuiHand()
	{
		Transform guiHandPrefab = gameResources.GetPrefabByName<Transform>(guiHandPrefabName);
		guiRoot = Instantiate(guiHandPrefab);
		// worldPositionStays false keeps the prefab's layout relative to the table's GUI root.
		guiRoot.transform.SetParent(table.GUITable, false);
	}

	private void cleanupCards()
	{
		foreach (Card card in cards)
		{
			Destroy(card.gameObject);
		}

		cards.Clear();
	}

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}
}
