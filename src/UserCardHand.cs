/*
 * Player hand that adds a HandBetView to the base card hand. createDependencies instantiates the
 * bet view from a portrait or landscape prefab chosen by the current scene, Initialize sets it up,
 * and its bet changes are raised again as BetChangeEvent carrying this hand. Split, double-down
 * and outcome animations run as coroutines the caller can yield on. The split and double-down
 * flags come from handData and read false while no data is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UserCardHand : CardHand
{
	public event BetChangeDelegate BetChangeEvent;
	public delegate void BetChangeDelegate(UserCardHand hand, int bet);

	protected override string guiHandPrefabName { get { return GUI_HAND_PREFAB; } }
	protected override string cardPrefabName { get { return SyreRia.GALROREL.I.Screens.CurrentScene == SyreRia.ScreenService.CommonScene.GameSceneLandscape ? CARD_LANDSCAPE_PREFAB_NAME : CARD_PREFAB_NAME; } }

	public bool CanSplit { get { return handData == null ? false : handData.AllowSplit; } }
	public bool IsSplited { get { return handData == null ? false : handData.SplitCounter > 0; } }
	public bool AllowDoubleDown { get { return handData == null ? false : handData.AllowDoubleDown; } }
	public int CurrentBet { get { return betView.Bet; } }
	/// <summary>
	/// A blackjack state on a split hand does not count as blackjack.
	/// </summary>
	public override bool IsBlackJack { get { return HandState == BJHandState.BLACKJACK && !IsSplited; } }
	public HandBetView BetView { get { return betView; } }

	public UserGameTable userGameTable { get { return table as UserGameTable; } }

	private UserCardHandView userCardHandView { get { return view as UserCardHandView; } }

	private const string GUI_HAND_PREFAB = "GUIUserHand";
	private const string BET_VALUE_VIEW_PREFAB = "UserBetView";
	private const string BET_VALUE_VIEW_LANDSCAPE_PREFAB = "UserBetViewLandscape";
	private const string CARD_PREFAB_NAME = "Card";
	private const string CARD_LANDSCAPE_PREFAB_NAME = "CardLandscape";

	private HandBetView betView;

	private int betIndex;

	public override void Initialize(Game game, GameResources gameResources, BlackJackGame blackJackGame, GameTable table, int handIndex)
	{
		base.Initialize(game, gameResources, blackJackGame, table, handIndex);
		// betView must already exist here, so createDependencies has to run before this call.
		betView.Initialize(game, gameResources);
		betView.SetBetChangeHandler(onBetChange);
	}

	public override void ActivateHand()
	{
		base.ActivateHand();
	}

	public override void DeactivateHand()
	{
		base.DeactivateHand();
		// Deactivating resets the bet display to the first amount without raising BetChangeEvent.
		SetBetByIndex(0);
	}

	public override void AddCard(BlackJackCard cardData)
	{
		base.AddCard(cardData);
	}

	public override void SetHandData(BlackJackHand data)
	{
		base.SetHandData(data);

		// The base applies the data first, and then the bet display follows data.Bet.
		SetBet(data.Bet);
	}

	public void SetBetByIndex(int betIndex)
	{
		betView.SetBetByIndex(betIndex);
	}

	public void SetBet(int bet)
	{
		betView.SetBet(bet);
	}

	public Coroutine AnimateSplit()
	{
		return StartCoroutine(animateSplit());
	}

	public Coroutine AnimateDoubleDown()
	{
		return StartCoroutine(animateDoubleDown());
	}
	
	public Coroutine AnimateWin(int tokens, int rewardPoints)
	{
		// Win and push count the bet text down toward the HUD, while AnimateLost passes false and
		// only hides and resets it.
		betView.AnimateTokens(true);
		animator.AnimateCoinsFly(tokens, rewardPoints, true);
		return animator.AnimateWin(DoubledDown);
	}

	public Coroutine AnimateLost(int tokens, int rewardPoints)
	{
		betView.AnimateTokens(false);
		animator.AnimateCoinsFly(tokens, rewardPoints, false);
		return animator.AnimateLost(DoubledDown);
	}
	
	public Coroutine AnimatePush(int tokens, int rewardPoints)
	{
		betView.AnimateTokens(true);
		animator.AnimateCoinsFly(tokens, rewardPoints, true);
		return animator.AnimatePush();
	}

	private IEnumerator animateSplit()
	{
		// Cards, hand value and bet view stay hidden for the whole split animation and are shown
		// again afterward.
		setCardsEnabled(false);
		userCardHandView.SetHandValueViewActive(false);
		userCardHandView.SetBetViewActive(false);

		yield return animator.AnimateSplit();

		setCardsEnabled(true);
		userCardHandView.SetHandValueViewActive(true);
		userCardHandView.SetBetViewActive(true);
	}

	private IEnumerator animateDoubleDown()
	{
		// Waits as long as the value returned by the double-down sound call.
		yield return new WaitForSeconds(SoundManager.Instance.PlayRandomDoubleDownSound());
	}

	private void handSplitten()
	{
		view.HandSplitten();
	}

	public Card Split(UserCardHand pair)
	{
		// The card at position 1 leaves this hand and is returned for the caller to move, and both
		// hands get the split notification. When splitting is not allowed, null is returned and
		// nothing changes.
		if(CanSplit)
		{
			Card splitCard = cards[1];
			cards.RemoveAt(1);

			handSplitten();
			pair.handSplitten();

			return splitCard;
		}

		return null;
	}

	private void onBetChange(int bet)
	{
		if (BetChangeEvent != null)
		{
			BetChangeEvent(this, bet);
		}
	}

	protected override void createDependencies()
	{
		base.createDependencies();
		createBetView();
	}

	private void createBetView()
	{
		HandBetView betViewPrefab;

		if(SyreRia.GALROREL.I.Screens.CurrentScene == SyreRia.ScreenService.CommonScene.GameSceneLandscape)
		{
			betViewPrefab = gameResources.GetPrefabByName<HandBetView>(BET_VALUE_VIEW_LANDSCAPE_PREFAB);
		}
		else
		{
			betViewPrefab = gameResources.GetPrefabByName<HandBetView>(BET_VALUE_VIEW_PREFAB);
		}

		betView = Instantiate(betViewPrefab);
		betView.transform.SetParent(guiRoot, false);
	}
}
