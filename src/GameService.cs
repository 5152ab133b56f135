using System.Collections.Generic;

using SyreRia;

/*
 * The blackjack game's service: the platform's games service (GALROREL.I.Games) plus the round's calls.
 * The server deals and plays; every response carries the whole game state.
 */
public class GameService : AbstractGamesService
{
    public delegate void GameStartDelegate(BlackJackGameResponse response);
    public delegate void ClientActionDelegate(BlackJackActionResponse response);

    private const string GAME_CODE = "blackjack";
    // The premium pass game's code (BaseGame.CodeClear takes it off).
    private const string PREMIUM_SUFFIX = "-pp";

    private long resultId;

    public static GameService I
    {
        get { return GALROREL.I.Games as GameService; }
    }

    public override string DefaultGameCode
    {
        get { return base.DefaultGameCode ?? (GALROREL.I.IsPremium ? GAME_CODE + PREMIUM_SUFFIX : GAME_CODE); }
    }

    /// <summary>
    /// Loads the game; the game's resources are loaded with it.
    /// </summary>
    public override void LoadGame<T>(string gameCode, GameLoadDelegate<T> handler)
    {
        base.LoadGame<T>(gameCode, (response) => {
            if (response.IsSuccess) {
                GameResourceManager.Instance.SetCurrentGame(response.Game);
            }

            if (handler != null) {
                handler(response);
            }
        });
    }

    #region Round

    public void StartGame(int[] bets, GameStartDelegate handler)
    {
        Dictionary<string, object> data = new Dictionary<string, object>() {
            { "code", CurrentGame.Code },
            { "bets", string.Join(",", bets) }
        };

        GALROREL.I.Connection.Call<BlackJackGameResponse>("/client/game/blackjack/start", data, (response) => {
            if (response.IsSuccess) {
                resultId = response.ResultId;
                UpdateUserGame(response);
            }

            if (handler != null) {
                handler(response);
            }
        }, true);
    }

    public void ClientAction(BJClientActionType type, int seatIndex, int handIndex, ClientActionDelegate handler)
    {
        Dictionary<string, object> data = new Dictionary<string, object>() {
            { "code", CurrentGame.Code },
            { "resultId", resultId },
            { "type", type },
            { "seatIndex", seatIndex },
            { "handIndex", handIndex }
        };

        GALROREL.I.Connection.Call<BlackJackActionResponse>("/client/game/blackjack/action", data, (response) => {
            if (response.IsSuccess) {
                UpdateUserGame(response);
            }

            if (handler != null) {
                handler(response);
            }
        }, true);
    }

    #endregion
}
