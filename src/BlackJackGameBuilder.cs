/*
 * Builds the blackjack table layout when Initialize is called. It reads the current scene once to
 * pick a set of world positions, then creates one dealer table and UserGameTables user tables from
 * prefabs supplied by GameResources. Each table is parented under TablesRoot and registered with
 * BlackJackGame. The landscape scene gets the landscape prefabs. Every other scene gets the plain
 * prefabs, with either the portrait positions or the default set. The serialized references must
 * already be assigned, because build uses blackJackGame and TablesRoot straight away.
 */
using UnityEngine;

public class BlackJackGameBuilder : MonoBehaviour
{
	/// <summary>
	/// Used as the loop bound over each user-position array, and each of those arrays holds exactly
	/// two entries. Raising this without adding positions makes the loop index past the end of the
	/// array.
	/// </summary>
	private const int UserGameTables = 2;
	private const string DealerTablePrefab = "DealerTable";
	private const string DealerTableLandscapePrefab = "DealerTableLandscape";
	private const string UserTablePrefab = "UserTable";
	private const string UserTableLandscapePrefab = "UserTableLandscape";

	/// <summary>
	/// These are world positions: they are assigned to transform.position after the table is
	/// parented, so they do not depend on where TablesRoot sits.
	/// </summary>
	private static readonly Vector3 DealerTablePositionLandscape = new Vector3(0.0f, 4.5f, 0.0f);
	private static readonly Vector3[] UserTablePositionsLandscape = new Vector3[]
	{
		new Vector3(7.0f, -0.7f, 0.0f),
		new Vector3(-7.0f, -0.7f, 0.0f)
	};

	private static readonly Vector3 DealerTablePositionPortrait = new Vector3(0.0f, 7, 0.0f);
	private static readonly Vector3[] UserTablePositionsPortrait = new Vector3[]
	{
		new Vector3(4.0f, 1f, 0.0f),
		new Vector3(-4.0f, 1f, 0.0f)
	};
	private static readonly Vector3 DealerTablePositionAirport = new Vector3(0.0f, 7f, 0.0f);
	private static readonly Vector3[] UserTablePositionsAirport = new Vector3[]
	{
		new Vector3(4.0f, 2f, 0.0f),
		new Vector3(-4.0f, 2f, 0.0f)
	};

	[SerializeField]
	private BlackJackGameView blackJackViewController;
	[SerializeField]
	private BlackJackGameController blackJackGameController;
	[SerializeField]
	private BlackJackGame blackJackGame;
	[SerializeField]
	private Transform TablesRoot;
	[SerializeField]
	private Transform GuiTablesRoot;

	private Game game;
	private GameResources gameResources;

	/// <summary>
	/// gameResources must be stored before build runs, because both create methods look up prefabs
	/// through it. Each call builds and registers a further full set of tables.
	/// </summary>
	public void Initialize(Game game, GameResources gameResources)
	{
		this.game = game;
		this.gameResources = gameResources;

		build();
	}

	private void build()
	{
		switch (SyreRia.GALROREL.I.Screens.CurrentScene)
		{
			case SyreRia.ScreenService.CommonScene.GameSceneLandscape:
                DealerGameTable dealerTable = createDealerTable(DealerTablePositionLandscape);
				blackJackGame.SetDealerTable(dealerTable);

				for (int i = 0; i < UserGameTables; i++)
				{
                    UserGameTable userTable = createUserTable(UserTablePositionsLandscape[i]);
					blackJackGame.AddUserTable(userTable);
				}
				break;
			case SyreRia.ScreenService.CommonScene.GameScenePortrait:
                DealerGameTable portraitDealerTable = createDealerTable(DealerTablePositionPortrait);
				blackJackGame.SetDealerTable(portraitDealerTable);

				for (int i = 0; i < UserGameTables; i++)
				{
                    UserGameTable userTable = createUserTable(UserTablePositionsPortrait[i]);
					blackJackGame.AddUserTable(userTable);
				}
				break;
			// Any scene other than the landscape or portrait game scene lands here and uses the
			// default positions.
			default:
                DealerGameTable airportDealerTable = createDealerTable(DealerTablePositionAirport);
				blackJackGame.SetDealerTable(airportDealerTable);

				for (int i = 0; i < UserGameTables; i++)
				{
                    UserGameTable userTable = createUserTable(UserTablePositionsAirport[i]);
					blackJackGame.AddUserTable(userTable);
				}
				break;
		}
	}

    private DealerGameTable createDealerTable(Vector3 position)
	{
        DealerGameTable prefab;
		// The scene is checked again here, apart from the switch in build. Only landscape gets the
		// landscape prefab, so the portrait and default layouts share the same dealer prefab and
		// differ only in position.
		if (SyreRia.GALROREL.I.Screens.CurrentScene == SyreRia.ScreenService.CommonScene.GameSceneLandscape)
		{
			prefab = gameResources.GetPrefabByName<DealerGameTable>(DealerTableLandscapePrefab);
		}
		else
		{
			prefab = gameResources.GetPrefabByName<DealerGameTable>(DealerTablePrefab);
		}
        DealerGameTable dealerTable = Instantiate(prefab);
		// With worldPositionStays false the prefab keeps its local transform relative to
		// TablesRoot. The next line then overwrites its world position anyway.
		dealerTable.transform.SetParent(TablesRoot, false);
		dealerTable.transform.position = position;

		return dealerTable;
	}

    private UserGameTable createUserTable(Vector3 position)
	{
        UserGameTable prefab;
		// Mirrors the dealer prefab choice: only the landscape scene uses the landscape user
		// table.
		if (SyreRia.GALROREL.I.Screens.CurrentScene == SyreRia.ScreenService.CommonScene.GameSceneLandscape)
		{
			prefab = gameResources.GetPrefabByName<UserGameTable>(UserTableLandscapePrefab);
		}
		else
		{
			prefab = gameResources.GetPrefabByName<UserGameTable>(UserTablePrefab);
		}
        UserGameTable userTable = Instantiate(prefab);
		userTable.transform.SetParent(TablesRoot, false);
		userTable.transform.position = position;

		return userTable;
	}

	private void Start()
	{
	}
}
