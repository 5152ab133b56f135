/*
 * User hand view that also drives the hand's bet widget: it passes game and highlight state on to
 * the widget, shows or hides it along with the hand, and places it again after each UpdateView.
 */
using UnityEngine;
using SyreRia;

public class UserCardHandView : CardHandView
{
	private const string HAND_VALUE_VIEW_PREFAB = "UserHandValueView";
	private const string HAND_VALUE_VIEW_LANDSCAPE_PREFAB = "UserHandValueViewLandscpae";

	protected override string handValuePrefabName { get { return GALROREL.I.Screens.CurrentScene == ScreenService.CommonScene.GameSceneLandscape ? HAND_VALUE_VIEW_LANDSCAPE_PREFAB : HAND_VALUE_VIEW_PREFAB; } }

	private HandBetView betView;
	private RectTransform betRectTr { get { return betView.transform as RectTransform; } }
	private UserCardHand userCardHand { get { return cardHand as UserCardHand; } }

	public override void Initialize(Game game, GameResources gameResources, CardHand cardHand, Transform guiRoot)
	{
		base.Initialize(game, gameResources, cardHand, guiRoot);
		// The bet view is taken from the hand, so the hand must have created it before this runs.
		betView = userCardHand.BetView;
	}

	public override void SetGameState(GameState state)
	{
		base.SetGameState(state);
		betView.SetGameState(state);
		// In Regular the bet view is shown and placed again; in Betting it is deactivated.
		switch(state)
		{
			case GameState.Regular:
				SetBetViewActive(true);
				break;

			case GameState.Betting:
				SetBetViewActive(false);
				break;
		}
	}

	public override void SetState(State state)
	{
		base.SetState(state);
		switch(state)
		{
			case State.Regular:
				betView.SetState(HandBetView.State.Regular);
				break;

			case State.Highlight:
				betView.SetState(HandBetView.State.Highlight);
				break;

			case State.SweepAway:
				SetBetViewActive(false);
				break;
		}
	}

	public override void SetEnabled(bool value)
	{
		base.SetEnabled(value);
		SetBetViewActive(value);
	}

	public override void UpdateView()
	{
		base.UpdateView();
		updateBetViewPosition();
	}

	private void updateBetViewPosition()
	{
		// In Regular the widget sits half a card height below cardsRoot and keeps its position if
		// the hand has no cards. Otherwise it goes below the table's bottom point by 7% of that
		// point's absolute y, so y -4 moves it to -4.28.
		if(gameState == GameState.Regular)
		{
			if(userCardHand.CardsCount > 0)
			{
				float halfCardHeight = userCardHand.GetCard(0).Size.y * 0.5f;
				betRectTr.position = TransformUtils.SetRectTransformToWorldPoint(Camera.main, betRectTr, cardsRoot.position + Vector3.down * halfCardHeight);
			}
		}
		else
		{
			Vector3 pointInTable = userCardHand.CurrentTable.GetPointInTable(RendererUtils.Pivot.Bottom);
			betRectTr.position = TransformUtils.SetRectTransformToWorldPoint(Camera.main, betRectTr, pointInTable + Vector3.down * Mathf.Abs(pointInTable.y * 0.07f));
		}
	}

	public void SetBetViewActive(bool value)
	{
		betView.gameObject.SetActive(value);
		// The position is worked out again only when the view is shown, since a hidden view needs
		// none.
		if(value)
		{
			updateBetViewPosition();
		}
	}
}
