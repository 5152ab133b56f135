/*
 * Bet widget for one hand that tracks a bet amount and that amount's index in
 * game.Config.BetAmounts. The up and down buttons step the index, refresh the amount text, token
 * icon and button states, and only then notify the registered handler, so direct SetBet or
 * SetBetByIndex calls never raise it. GameState toggles the betting controls, State sets
 * interactivity and canvas order, and AnimateTokens plays the payout count-down and resets the
 * widget.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreRia;

public class HandBetView : MonoBehaviour
{

	public delegate void BetChangeDelegate(int bet);

	public enum State
	{
		Regular,
		Highlight
	}

	public int Bet { get { return bet; } private set { bet = value; } }
	public Image TokenIcon { get { return tokenIcon; } }

	private const string BET_AMOUNT_FORMAT = "{0}";
	private const string BET_TOKEN_SPRITE_NAME = "bet-token-icon-";
	/// <summary>
	/// A highlighted hand's canvas sorts above regular ones, 8 against 5.
	/// </summary>
	private const int HIGHLIGHTED_STATE_ORDER = 8;
	private const int REGULAR_STATE_ORDER = 5;

	[SerializeField] private TextAnimator betAmountText;
	[SerializeField] private Button backImage;
	[SerializeField] private Button upBetButton;
	[SerializeField] private Button downBetButton;
	[SerializeField] private Image shadow;
	[SerializeField] private Image border;
	[SerializeField] private Image tokenIcon;
	[SerializeField] private Canvas canvas;

	private Sprite[] tokenSprites;

	private GameState currentGameState;
	private State currentState;
	private Game game;
	private GameResources gameResources;
	private int bet;
	private int betIndex;
	private BetChangeDelegate betChangeEvent;

	public void Initialize(Game game, GameResources gameResources)
	{
		this.game = game;
		this.gameResources = gameResources;

		// Sprites load first because SetBetByIndex ends in updateTokenIcon, which reads
		// tokenSprites.
		loadTokenSprites();

		// init bet index with 0
		SetBetByIndex(0);
	}

	public void SetBetChangeHandler(BetChangeDelegate handler)
	{
		betChangeEvent = handler;
	}

	public void SetBet(int bet)
	{
		this.bet = bet;

		// Every entry is checked, so with duplicate amounts the last match wins, and an amount
		// missing from the list leaves betIndex unchanged. With amounts {1, 2, 5}, SetBet(5) sets
		// betIndex to 2.
		for (int i = 0; i < game.Config.BetAmounts.Length; i++)
		{
			int betAmount = game.Config.BetAmounts[i];

			if (betAmount == Bet)
			{
				betIndex = i;
			}
		}

		updateView();
	}

	public void SetBetByIndex(int betIndex)
	{
		// An index at or past the end is ignored and the view just refreshes. The down button is
		// disabled at 0 and the up button at the last index, which keeps button steps in range.
		if (betIndex < game.Config.BetAmounts.Length)
		{
			SetBet(game.Config.BetAmounts[betIndex]);
		}

		updateView();
	}

	public void SetGameState(GameState state)
	{
		currentGameState = state;
		// Any other game state leaves visibility as it was.
		switch (currentGameState)
		{
			case GameState.Regular:
				SetBetDownButtonVisible(false);
				SetBetUpButtonVisible(false);
				SetShadowVisible(false);
				SetBorderVisible(false);
				break;

			case GameState.Betting:
				SetBetDownButtonVisible(true);
				SetBetUpButtonVisible(true);
				SetShadowVisible(true);
				SetBorderVisible(true);
				break;
		}
	}

	public void SetState(State state)
	{
		currentState = state;
		switch (state)
		{
			case State.Regular:
				backImage.interactable = false;
				if (canvas != null)
				{
					canvas.sortingOrder = REGULAR_STATE_ORDER;
				}
				break;

			case State.Highlight:
				backImage.interactable = true;
				if (canvas != null)
				{
					canvas.sortingOrder = HIGHLIGHTED_STATE_ORDER;
				}
				break;
		}
	}

	public void AnimateTokens(bool toHud)
	{
		// The token count is half the bet clamped to 3..15, and the duration is 0.3 per token
		// clamped to 0.3..2: bet 10 gives 5 tokens and 1.5, and bet 40 gives 15 tokens and 2. Only
		// a payout toward the HUD counts the text down. Both paths then hide the widget and reset
		// it to index 0 without notifying the handler.
		int betTokens = Mathf.Clamp(Bet / 2, 3, 15);
		float duration = Mathf.Clamp(betTokens * 0.3f, 0.3f, 2f);

		if (toHud)
		{
			betAmountText.SetToZero(true, duration);
		}

		disableBetView();
		SetBetByIndex(0);
		updateTokenIcon();
	}

	private void disableBetView()
	{
		gameObject.SetActive(false);
	}

	private void loadTokenSprites()
	{
		tokenSprites = gameResources.GetSpritesStartingWithName(BET_TOKEN_SPRITE_NAME);
	}

	private void showBet()
	{
		// The shown amount is Bet times Config.BaseBet, so bet 4 with a base of 10 shows 40.
		betAmountText.SetValue(Bet * game.Config.BaseBet, BET_AMOUNT_FORMAT);
	}

	private void SetBetDownButtonEnabled(bool enable)
	{
		downBetButton.interactable = enable;
	}

	private void SetBetUpButtonEnabled(bool enable)
	{
		upBetButton.interactable = enable;
	}

	private void SetBetDownButtonVisible(bool visible)
	{
		// SetActive is called only when the state actually changes.
		if (visible != downBetButton.gameObject.activeSelf)
		{
			downBetButton.gameObject.SetActive(visible);
		}
	}

	private void SetBetUpButtonVisible(bool visible)
	{
		if (visible != upBetButton.gameObject.activeSelf)
		{
			upBetButton.gameObject.SetActive(visible);
		}
	}

	private void SetShadowVisible(bool visible)
	{
		if (visible != shadow.gameObject.activeSelf)
		{
			shadow.gameObject.SetActive(visible);
		}
	}

	private void SetBorderVisible(bool visible)
	{
		// A missing border is skipped.
		if (border == null)
		{
			return;
		}

		if (visible != border.gameObject.activeSelf)
		{
			border.gameObject.SetActive(visible);
		}
	}

	private void onBetDown()
	{
		// The handler gets the bet after the step, so it sees the new amount.
		SetBetByIndex(betIndex - 1);
		invokeBetChangeEvent(Bet);

		SoundManager.Instance.PlayBetDownSound();
	}

	private void onBetUp()
	{
		SetBetByIndex(betIndex + 1);
		invokeBetChangeEvent(Bet);

		SoundManager.Instance.PlayBetUpSound();
	}

	private void updateView()
	{
		showBet();
		updateButtons();
		updateTokenIcon();
	}

	private void updateTokenIcon()
	{
		// Index 0 shows no icon. Index i uses sprite i-1, and indices past the sprite count reuse
		// the last sprite, so 3 sprites and index 5 give sprite 2.
		if (betIndex == 0)
		{
			tokenIcon.gameObject.SetActive(false);
		}
		else if (betIndex >= tokenSprites.Length)
		{
			tokenIcon.gameObject.SetActive(true);
			tokenIcon.sprite = tokenSprites[tokenSprites.Length - 1];
		}
		else
		{
			tokenIcon.gameObject.SetActive(true);
			tokenIcon.sprite = tokenSprites[betIndex - 1];
		}
	}

	private void updateButtons()
	{
		if (betIndex == 0)
		{
			SetBetDownButtonEnabled(false);
		}
		else
		{
			SetBetDownButtonEnabled(true);
		}

		if (betIndex < game.Config.BetAmounts.Length - 1)
		{
			SetBetUpButtonEnabled(true);
		}
		else
		{
			SetBetUpButtonEnabled(false);
		}
	}

	private void invokeBetChangeEvent(int bet)
	{
		if (betChangeEvent != null)
		{
			betChangeEvent(bet);
		}
	}

	// Use this for initialization
	void Start()
	{
		// Clicks are wired in Start, so the buttons do nothing before Start runs.
		downBetButton.onClick.AddListener(onBetDown);
		upBetButton.onClick.AddListener(onBetUp);
	}
}
