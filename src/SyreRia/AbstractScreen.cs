using System.Collections.Generic;
using UnityEngine;

namespace SyreRia
{
    /// <summary>
    /// The screen of a game scene: its panels, the dialogs it opens through the flows and the hooks that the session
    /// and the ads call.
    /// </summary>
    public abstract class AbstractScreen : MonoBehaviour
    {
        #region Panels
        [SerializeField]
        private TopToolBar topToolBar;
        [SerializeField]
        private BottomMenu bottomMenu;
        [SerializeField]
        private FoodOrderPanel foodOrderPanel;
        [SerializeField]
        private JackpotGameController jackpot;
        [SerializeField]
        private LeaderboardPanel leaderboardPanel;
        [SerializeField]
        private GameObject popupsContainer;
        #endregion

        private bool winRegisterPopupShown;

        #region Properties
        public TopToolBar TopToolBar
        {
            get { return topToolBar; }
        }

        public BottomMenu BottomMenu
        {
            get { return bottomMenu; }
        }

        public FoodOrderPanel FoodOrderPanel
        {
            get { return foodOrderPanel; }
        }

        public JackpotGameController Jackpot
        {
            get { return jackpot; }
        }

        public LeaderboardPanel LeaderboardPanel
        {
            get { return leaderboardPanel; }
        }

        /// <summary>
        /// The notifications panel that the scene's view loads.
        /// </summary>
        public NotificationPanel NotificationPanel
        {
            get { return GALROREL.I.Screens.GameSceneView.NotificationPanel; }
        }

        public GameObject PopupsContainer
        {
            get { return popupsContainer; }
        }

        public bool IsPremiumGame
        {
            get { return GALROREL.I.IsPremium; }
        }

        public bool IsInterstitialReady
        {
            get { return GALROREL.I.Ads.IsInterstitialReady; }
        }

        /// <summary>
        /// A guest's first win offers the registration, once a screen (a session).
        /// </summary>
        public bool IsWinRegisterPopupReady
        {
            get { return !winRegisterPopupShown && GALROREL.I.Session.HasSession && GALROREL.I.Session.ConnectedAccount.IsGuest; }
        }
        #endregion

        #region Dialogs
        public void StartWelcomeFlow()
        {
            if (IsPremiumGame)
            {
                GALROREL.I.Flow.StartPremiumWelcomeFlow();
            }
            else
            {
                GALROREL.I.Flow.StartWelcomeFlow();
            }
        }

        public void ShowGetMoreTokensDialog(bool noFunds)
        {
            GALROREL.I.Flow.StartEarnFlow(noFunds);
        }

        public void ShowRewardsCenterDialog(int rewardId)
        {
            GALROREL.I.Flow.StartRewardCenterFlow(rewardId);
        }

        public void ShowProfileDialog()
        {
            GALROREL.I.Flow.StartProfileFlow();
        }

        public void ShowRegisterDialog()
        {
            GALROREL.I.Flow.StartRegisterFlow();
        }

        public void ShowScoreResetDialog()
        {
            GALROREL.I.Flow.StartScoreResetFlow((ScoreResetFlow.Result result) => {
                if (result == ScoreResetFlow.Result.Reset)
                {
                    onScoreReset();
                }
            });
        }

        public void ShowGameSwitchPopup()
        {
            GALROREL.I.Flow.StartGameSwitchFlow();
        }

        public void ShowLeaderboard(bool submit, int score = 0, List<LeaderboardEntrance> entrances = null, LeaderboardFlow.Handler handler = null)
        {
            GALROREL.I.Flow.StartLeaderboardFlow(submit, score, entrances, handler);
        }

        /// <summary>
        /// Submits the premium pass points to the leaderboards.
        /// </summary>
        public void ShowScoreSubmitView()
        {
            GALROREL.I.Flow.StartScoreSubmitFlow((int)GALROREL.I.Account.CurrentRewardPoints);
        }

        public void ShowInterstitialAd()
        {
            GALROREL.I.Ads.ShowInterstitialAd();
        }

        protected void showWinRegistrationPopup(int tokens, int rewardPoints, AuthFlow.Handler handler)
        {
            winRegisterPopupShown = true;
            GALROREL.I.Flow.StartWinRegistrationFlow(tokens, rewardPoints, handler);
        }
        #endregion

        #region Hooks
        protected virtual void onSessionStarted()
        {
        }

        protected virtual void onSessionClosed()
        {
        }

        protected virtual void onUserAuthorized(bool newSession)
        {
        }

        protected virtual void onScoreReset()
        {
        }

        protected virtual void onInterstitialAdCompleted()
        {
        }

        private void handleSessionStart(AuthResponse response)
        {
            onSessionStarted();
        }
        #endregion

        #region Unity
        protected virtual void Awake()
        {
            GALROREL.I.Screens.CurrentScreen = this;
        }

        protected virtual void OnEnable()
        {
            GALROREL.I.Session.OnSessionStart += handleSessionStart;
            GALROREL.I.Session.OnSessionComplete += onSessionClosed;
            GALROREL.I.Session.OnAuthorized += onUserAuthorized;
            GALROREL.I.Ads.OnInterstitialAdCompleted += onInterstitialAdCompleted;
        }

        protected virtual void OnDisable()
        {
            GALROREL.I.Session.OnSessionStart -= handleSessionStart;
            GALROREL.I.Session.OnSessionComplete -= onSessionClosed;
            GALROREL.I.Session.OnAuthorized -= onUserAuthorized;
            GALROREL.I.Ads.OnInterstitialAdCompleted -= onInterstitialAdCompleted;
        }
        #endregion
    }
}
