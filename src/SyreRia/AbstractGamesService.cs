/*
 * Keeps the current game and the user's game and premium pass info, loads game data from the
 * server through GALROREL.I.Connection, and raises OnUserGameInfoUpdate and OnUserPPGameInfoUpdate
 * when that info is replaced. The client info loaders store ClientGame and ClientPPGame from the
 * response before calling the caller's handler, so the handler and any event subscribers see the
 * new GameInfo and PremiumPassGameInfo. LoadGame and GetLeaderboardEntrances only pass their
 * response on. StoreVersionExists, GameLogoUrl and QrCode read CurrentGame without a null check,
 * so it must be set first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SyreRia {
    public class AbstractGamesService : MonoBehaviour, IGalrorelService {

        /// <summary>
        /// Signatures of the two info-update events below.
        /// </summary>
        public delegate void SessionGameInfoUpdateDelegate(UserGameInfo info);
        public delegate void SessionPPGameInfoUpdateDelegate(UserPremiumPassGameInfo info);

        /// <summary>
        /// Callback types for the load methods; T is the game type the response is built with.
        /// </summary>
        public delegate void GameLoadDelegate<T>(GameResponse<T> response) where T : BaseGame;
        public delegate void GamesLoadDelegate<T>(GamesResponse<T> response) where T : BaseGame;
        public delegate void ClientGameInfoLoadDelegate<T>(ClientGameInfoResponse<T> response) where T : BaseGame;
        public delegate void ClientGameFullInfoLoadDelegate<T>(ClientGameFullInfoResponse<T> response) where T : BaseGame;
        public delegate void LeaderboardEntrancesLoadDelegate(LeaderboardEntranceResponse response);

        public event SessionGameInfoUpdateDelegate OnUserGameInfoUpdate;
        public event SessionPPGameInfoUpdateDelegate OnUserPPGameInfoUpdate;

        /// <summary>
        /// Protected so subclasses can set the game directly; like the CurrentGame setter, this
        /// raises no event.
        /// </summary>
        protected BaseGame currentGame;

        private UserGameInfo gameInfo;
        private UserPremiumPassGameInfo premiumPassGameInfo;

        public BaseGame CurrentGame {
            get {
                return currentGame;
            }
            set {
                currentGame = value;
            }
        }

        public UserGameInfo GameInfo {
            get {
                return gameInfo;
            }
        }

        public UserPremiumPassGameInfo PremiumPassGameInfo {
            get {
                return premiumPassGameInfo;
            }
        }

        public virtual bool IsSweepstakes {
            get {
                return false;
            }
        }

        public bool StoreVersionExists
        {
            get {
                return CurrentGame.StoreVersionExists;
			}
        }

        public string GameLogoUrl
        {
            get {
                // Appends "-store" unless the code already contains it, so "abc" gives
                // .../assets/games/abc-store/thumb.png under the CDN root from settings.
                string code = CurrentGame.Code.Contains("-store") ? CurrentGame.Code : CurrentGame.Code + "-store";
                return GALROREL.I.Settings.Settings.Cdn + "/assets/games/" + code + "/thumb.png";
            }
        }

        public string QrCode
        {
            get {
                return CurrentGame.QrCode;
            }
        }

        /// <summary>
        /// Null when no game is set.
        /// </summary>
        public virtual string DefaultGameCode {
            get {
                return this.CurrentGame != null ? this.CurrentGame.Code : null;
            }
        }

        public bool IosStoreVersionExists {
            get {
                if (CurrentGame == null) return false;
                // True when either the phone URL or the tablet URL is non-empty.
                return !string.IsNullOrEmpty(CurrentGame.IosStorePhoneUrl) || !string.IsNullOrEmpty(CurrentGame.IosStoreTabletUrl);
			}
		}

		public bool PlayStoreVersionExists {
			get {
                if (CurrentGame == null) return false;
                return !string.IsNullOrEmpty(CurrentGame.PlayStorePhoneUrl) || !string.IsNullOrEmpty(CurrentGame.PlayStoreTabletUrl);
			}
		}

		#region IGalrorelService

		public virtual void Initialize() {
		}

		public virtual void Clear() {
		}

        #endregion IGalrorelService

        #region Public

        public virtual void LoadGame<T>(string gameCode, GameLoadDelegate<T> handler) where T : BaseGame {
            // The game code goes in the request body here, while the info loaders put it in the
            // path.
            Dictionary<string, object> data = new Dictionary<string, object>() {
				{ "code", gameCode }
			};

            // The handler is optional; the response is dropped when it is null.
            GALROREL.I.Connection.Call<GameResponse<T>>("/client/games/game/code", data, (response) => {
			    if (handler != null) {
			        handler(response);
			    }
            }, true);
		}

		public virtual void LoadClientGameInfo<T>(string gameCode, ClientGameInfoLoadDelegate<T> handler) where T : BaseGame {
		    Dictionary<string, object> data = new Dictionary<string, object>();
		    GALROREL.I.Connection.Call<ClientGameInfoResponse<T>>("/client/game/info/" + gameCode, data, (response) => {
                // Stored and announced before the caller's handler runs.
                this.UpdateUserGame(response.ClientGame);
                this.UpdateUserPPGame(response.ClientPPGame);
		        if (handler != null) {
		            handler(response);
		        }
		    }, true);
        }

        public virtual void LoadClientGameFullInfo<T>(string gameCode, ClientGameFullInfoLoadDelegate<T> handler) where T : BaseGame {
            Dictionary<string, object> data = new Dictionary<string, object>();
            GALROREL.I.Connection.Call<ClientGameFullInfoResponse<T>>("/client/game/info/" + gameCode + "/full", data, (response) => {
                this.UpdateUserGame(response.ClientGame);
                this.UpdateUserPPGame(response.ClientPPGame);
                if (handler != null) {
                    handler(response);
                }
            }, true);
        }

        /// <summary>
        /// Nothing is stored; the premium pass service's response goes straight to the handler.
        /// </summary>
        public void GetLeaderboardEntrances(int score, LeaderboardEntrancesLoadDelegate handler) {
            GALROREL.I.PremiumPass.CheckScore(score, (response) => {
                if (handler != null) {
                    handler(response);
                }
            });
        }

        #endregion Public

        #region Protected

        /// <summary>
        /// Updates the session user, then the game info only when the response carries ClientGame;
        /// the premium pass info is updated only in that case too.
        /// </summary>
        protected void UpdateUserGame(BaseGameStartResponse response) {
            GALROREL.I.Session.UpdateUser(response.Client);

            if(response.ClientGame != null) {
                this.UpdateUserGame(response.ClientGame);
                this.UpdateUserPPGame(response.ClientPPGame);
            }
        }

        /// <summary>
        /// Overwrites even with null and still raises the event with it.
        /// </summary>
        public void UpdateUserGame(UserGameInfo gameInfo) {
            this.gameInfo = gameInfo;
            if (this.OnUserGameInfoUpdate != null) {
                this.OnUserGameInfoUpdate(gameInfo);
            }
        }

        public void UpdateUserPPGame(UserPremiumPassGameInfo gameInfo) {
            this.premiumPassGameInfo = gameInfo;
            if (this.OnUserPPGameInfoUpdate != null) {
                this.OnUserPPGameInfoUpdate(gameInfo);
            }
        }

        #endregion Protected

    }

}
