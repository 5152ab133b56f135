/*
 * Two-slot user table that picks portrait or landscape hand prefabs by scene. Split moves a hand's
 * second card into the next free slot, applies the new data and bets to both hands, and switches
 * the view to the split layout.
 */
using SyreRia;
using DG.Tweening;
using UnityEngine;

public class UserGameTable : GameTable
{
	private const int HANDS_COUNT = 2;
	private const string GUI_TABLE_PREFAB = "GUIUserTable";
	private const string HAND_PREFAB = "UserHand";
	private const string HAND_LANDSCAPE_PREFAB = "UserHandLandscape";

	public UserCardHand mainCardHand { get { return cardHands[0] as UserCardHand; } }

	protected override string guiTablePrefabName { get { return GUI_TABLE_PREFAB; } }
	protected override string handPrefabName { get { return SyreRia.GALROREL.I.Screens.CurrentScene == SyreRia.ScreenService.CommonScene.GameSceneLandscape ? HAND_LANDSCAPE_PREFAB : HAND_PREFAB; } }
	public override int HandsCount { get { return HANDS_COUNT; } }

	public int SeatIndex { get { return seatIndex; } set { seatIndex = value; } }

	private UserGameTableView userGameTableView { get { return view as UserGameTableView; } }

	private int seatIndex;


	public override void Initialize(Game game, GameResources gameResources, BlackJackGame blackJackGame, int tableIndex)
	{
		base.Initialize(game, gameResources, blackJackGame, tableIndex);

		DeactivateHand(0);
		DeactivateHand(1);
	}

	public UserCardHand Split(UserCardHand hand, BlackJackHand firstHandData, BlackJackHand secondHandData)
	{
		if(hand.CanSplit)
		{
			// The next free slot is at index ActiveHandsCount, so it is slot 1 when one hand is
			// active. The method returns null when the hand cannot split.
			UserCardHand secondHand = cardHands[ActiveHandsCount] as UserCardHand;

			hand.SetBet(firstHandData.Bet);
			secondHand.SetBet(secondHandData.Bet);

			ActivateHand(secondHand);	// adds hand to activeHands
			Card card = hand.Split(secondHand);

			hand.SetHandData(firstHandData);
			secondHand.SetHandData(secondHandData);

			// Only the card's data is added to the second hand, and the moved Card object is then
			// destroyed.
			secondHand.AddCard(card.Data);
			secondHand.View.SetState(CardHandView.State.Regular);

			Destroy(card.gameObject);

			// get hand positions to splited state
			userGameTableView.SetHandState(UserGameTableView.TableHandState.Splited);

			return secondHand;
		}

		return null;
	}
}
