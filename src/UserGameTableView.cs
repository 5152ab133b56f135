/*
 * Lays out the user table's hands: Regular puts every hand at the local origin, Splited uses a
 * fixed offset for each slot, and entering Betting returns to Regular.
 */
using SyreRia;
using DG.Tweening;
using UnityEngine;

public class UserGameTableView : GameTableView
{
	public enum TableHandState
	{
		Regular = 0,
		Splited
	}

	private static Vector3 REGULAR_HAND_POSITION = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Holds one offset per slot index; the layout loop reads HandsCount entries, so the array
	/// needs that many.
	/// </summary>
	private static Vector3[] SPLITED_HAND_POSITION = new Vector3[]
	{
		new Vector3(-1.3f, -0.5f, 0f),
		new Vector3(1.3f, 1f, 0f),
	};

	private UserGameTable userGameTable { get { return gameTable as UserGameTable; } }

	public override void Initialize(Game game, GameResources gameResources, GameTable gameTable)
	{
		base.Initialize(game, gameResources, gameTable);
	}

	public override void SetGameState(GameState state)
	{
		base.SetGameState(state);

		if(state == GameState.Betting)
		{
			SetHandState(TableHandState.Regular);
		}
	}

	public void SetHandState(TableHandState state)
	{
		switch(state)
		{
			case TableHandState.Regular:
				setRegularHandView();
				break;
			
			case TableHandState.Splited:
				setSplitedHandView();
				break;
		}
	}

	private void setRegularHandView()
	{
		for(int i = 0; i < gameTable.HandsCount; i++)
		{
			gameTable.GetHand(i).transform.localPosition = REGULAR_HAND_POSITION;
			// UpdateView runs after the move, so views placed from hand positions, such as the bet
			// view, follow the hand.
			gameTable.GetHand(i).UpdateView();
		}
	}

	private void setSplitedHandView()
	{
		for(int i = 0; i < gameTable.HandsCount; i++)
		{
			gameTable.GetHand(i).transform.localPosition = SPLITED_HAND_POSITION[i];
			gameTable.GetHand(i).UpdateView();
		}
	}
}
