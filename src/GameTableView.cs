/*
 * Base table view that stores its game, resources and owning table, swaps the table sprite between
 * active and disabled art, and returns points on that sprite through RendererUtils.
 */
using SyreRia;
using DG.Tweening;
using UnityEngine;

public abstract class GameTableView : MonoBehaviour
{
	[SerializeField] protected SpriteRenderer tableSpriteRenderer;
	[SerializeField] protected Sprite disableStateSprite;
	[SerializeField] protected Sprite activeStateSprite;

	protected GameTable gameTable;
	private Game game;
	private GameResources gameResources;

	public virtual void Initialize(Game game, GameResources gameResources, GameTable gameTable)
	{
		this.game = game;
		this.gameResources = gameResources;
		this.gameTable = gameTable;
	}

	public virtual void Clear()
	{

	}

	public virtual void SetGameState(GameState state)
	{
	}

	public virtual void SetCurrentTable(bool value)
	{
		// The current table shows the active sprite and every other table shows the disabled one.
		if(value)
		{
			tableSpriteRenderer.sprite = activeStateSprite;
		}
		else
		{
			tableSpriteRenderer.sprite = disableStateSprite;
		}
	}

	public Vector3 GetPointInTable(RendererUtils.Pivot pivot)
	{
		return RendererUtils.GetSpritePosition(tableSpriteRenderer, pivot);
	}
}
