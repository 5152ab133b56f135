/*
 * Abstract base for a table MonoBehaviour that owns a fixed set of hand slots. Initialize
 * instantiates a GUI table prefab under the game's GUI tables root and HandsCount hand prefabs as
 * its own children, then initializes the view and each hand with its slot index; subclasses supply
 * the prefab names and the count. cardHands holds every slot in creation order, while activeHands
 * holds the subset in play in the order it was activated, and HasEmptySlot and CanSplit compare
 * the two counts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SyreRia;
using DG.Tweening;

public abstract class GameTable : MonoBehaviour
{
	/// <summary>
	/// True while some slot is unused, for example 1 of 2 hands active; CanSplit reuses the same
	/// rule.
	/// </summary>
	public bool HasEmptySlot { get { return activeHands.Count < cardHands.Count; } }
	public bool CanSplit { get { return HasEmptySlot; } }
	public Transform GUITable { get { return guiTable; } }
	public int ActiveHandsCount { get { return activeHands.Count; } }

	public GameTableView View { get { return view; } }

	public int TableIndex { get { return tableIndex; } }
	public bool IsCurrentTable { get; private set; }

	[SerializeField] protected GameTableView view;

	protected Game game;
	protected GameResources gameResources;
	protected List<CardHand> cardHands;
	protected List<CardHand> activeHands;
	protected BlackJackGame blackJackGame;
	protected Transform guiTable;
	protected int currentHandIndex;

	private int tableIndex;

	protected abstract string guiTablePrefabName { get; }
	protected abstract string handPrefabName { get; }
	public abstract int HandsCount { get; }

	public virtual void Initialize(Game game, GameResources gameResources, BlackJackGame blackJackGame, int tableIndex)
	{
		this.game = game;
		this.gameResources = gameResources;
		this.blackJackGame = blackJackGame;
		this.cardHands = new List<CardHand>();
		this.activeHands = new List<CardHand>();
		this.tableIndex = tableIndex;

		createGUITable();
		createHands();

		// The view is initialized before the hands, and each hand receives index i, which matches
		// its position in cardHands.
		view.Initialize(game, gameResources, this);

		for(int i = 0; i < cardHands.Count; i++)
		{
			cardHands[i].Initialize(game, gameResources, blackJackGame, this, i);
		}
	}

	public virtual void Clear()
	{
		foreach(CardHand hand in cardHands)
		{
			hand.Clear();
		}
		// After Clear the table has no slots and its GUI table is destroyed; Initialize builds
		// both again.
		cardHands.Clear();

		view.Clear();
		Destroy(guiTable.gameObject);
	}

	public virtual void SetGameState(GameState state)
	{
		view.SetGameState(state);
		foreach(CardHand hand in cardHands)
		{
			hand.SetGameState(state);
		}
	}

	public virtual void SetHandEnabled(int handIndex, bool value)
	{
		cardHands[handIndex].SetEnabled(value);
	}
	
	public virtual void SetHandsEnabled(bool value)
	{
		for(int i = 0; i < cardHands.Count; i++)
		{
			cardHands[i].SetEnabled(value);
		}
	}

	public CardHand GetHand(int index)
	{
		return cardHands[index];
	}

	/// <summary>
	/// This index counts activation order, not slot position.
	/// </summary>
	public CardHand GetActiveHand(int index)
	{
		return activeHands[index];
	}

	public virtual void SetCurrentTable(bool value)
	{
		IsCurrentTable = value;
		view.SetCurrentTable(value);
	}

	public virtual void ActivateHand(CardHand hand)
	{
		// A hand that is not on this table gives -1 and is ignored.
		int index = cardHands.IndexOf(hand);
		if(index != -1)
		{
			ActivateHand(index);
		}
	}

	public virtual void DeactivateHand(CardHand hand)
	{
		int index = cardHands.IndexOf(hand);
		if(index != -1)
		{
			DeactivateHand(index);	
		}
	}

	public virtual void ActivateHand(int index)
	{
		CardHand hand = cardHands[index];
		// The Contains guard makes repeated activation a no-op, so hand.ActivateHand runs once and
		// the hand is appended only once.
		if(!activeHands.Contains(hand))
		{
			activeHands.Add(hand);
			hand.ActivateHand();
		}
	}
	
	public virtual void DeactivateHand(int index)
	{
		CardHand hand = cardHands[index];
		if(activeHands.Contains(hand))
		{
			activeHands.Remove(hand);
			hand.DeactivateHand();
		}
	}

	public Vector3 GetPointInTable(RendererUtils.Pivot pivot)
	{
		return view.GetPointInTable(pivot);
	}

	protected virtual void createGUITable()
	{
		Transform guiTablePrefab = gameResources.GetPrefabByName<Transform>(guiTablePrefabName);
		guiTable = Instantiate(guiTablePrefab);
		// Passing false keeps the prefab's local layout relative to the new parent instead of its
		// world position.
		guiTable.SetParent(blackJackGame.GUITablesRoot, false);
	}

	protected virtual void createHands()
	{
		for(int i = 0; i < HandsCount; i++)
		{
			CardHand handPrefab = gameResources.GetPrefabByName<CardHand>(handPrefabName);
			CardHand hand = Instantiate(handPrefab);
			hand.transform.SetParent(transform, false);
			cardHands.Add(hand);
		}
	}

	protected virtual void Start()
	{

	}

	protected virtual void Update()
	{

	}
}
