/*
 * Works out the server environment and terminal name. Saved ConfigInfo from prefs wins, then the
 * ConfigurationData resource, then Production. The constructor loads both sources and sets
 * Config.CurrentUrlConfig. On game scenes the service counts profile-button clicks, or taps in the
 * top-right corner, and ten quick clicks open the config change flow. A successful change applies
 * the new environment, reloads venue info, settings and the game, logs out, and then saves or
 * clears the prefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace SyreRia {
    public class ConfigurationService : AbstractGalrorelService {
        //----------------------------------------
        // Public Interface
        //----------------------------------------
        public ConfigurationData Configuration {
            get{
                return configuration;
            }
            set {
                configuration = value;
            }
        }

        /// <summary>
        /// loadConfiguration runs first so GetEnvironment has a fallback. The prefs service must
        /// already exist at construction time.
        /// </summary>
        public ConfigurationService() {
            loadConfiguration();

            if (GALROREL.I.Prefs.HasConfigInfo())
                configInfo = GALROREL.I.Prefs.GetConfigInfo();
            
            Config.CurrentUrlConfig = GetEnvironment();
        }

        public override void Initialize () {
            GALROREL.I.Screens.SceneStartEvent += onSceneStart;
        }

        public ConfigurationData.ConfigurationType GetAdsConfig() {
            return Configuration.Ads;
        }

        /// <summary>
        /// Precedence is saved configInfo, then the ConfigurationData resource, then Production.
        /// After loadConfiguration, Configuration is non-null unless the setter clears it.
        /// </summary>
        public Config.UrlConfig GetEnvironment() {
            if (configInfo != null) {
                return configInfo.UrlConfig;
            }

            if (Configuration != null) {
                return Configuration.Environment;
            }
            
            return Config.UrlConfig.Production;
        }

        public string GetTerminalName() {
            if (configInfo != null) {
                return configInfo.TerminalName;
            }
            
            if (Configuration != null) {
                return Configuration.TerminalName;
            }
            
            return null;
        }

		/// <summary>
		/// Without saved configInfo, foods and idle stay enabled while demo stays disabled.
		/// </summary>
		public bool IsFoodsEnabled() {
			if (configInfo == null) {
                return true;
            }
			
			return !configInfo.FoodsDisabled;
		}

        public bool IsIdleEnabled() {
            if (configInfo == null) {
                return true;
            }

            return !configInfo.IdleDisable;
        }

        public bool IsDemoEnabled(){
            if(configInfo == null) {
                return false;
            }

            return configInfo.IsDemo;
        }

        //----------------------------------------
        // Private Core
        //----------------------------------------
        private int urlConfigCounter = 0;
        private Coroutine urlConfigResetCoroutine;
        private Coroutine clickCheckCoroutine;
        private ConfigInfo configInfo;
        private ConfigurationData configuration = null;

        /// <summary>
        /// Only the pair of terminal "Default" and Production counts as default, and in that case
        /// game scenes hide the environment info.
        /// </summary>
        private bool isDefaultConfiguration {
            get {
                return GetTerminalName() == "Default" && GetEnvironment() == Config.UrlConfig.Production;
            }
        }
        
        private void loadConfiguration() {
            configuration = Resources.Load<ConfigurationData>("GALRORELConfiguration");

            if(configuration == null) {
                configuration = ConfigurationData.DefaultConfiguration();
            }
        }

        /// <summary>
        /// Game scenes start click counting, and the maintenance scene stops it. Other scenes leave
        /// the current state unchanged.
        /// </summary>
        private void onSceneStart(ScreenService.CommonScene scene) {
            switch (scene) {
                case ScreenService.CommonScene.GameSceneAirport:
                case ScreenService.CommonScene.GameScenePremium:
                case ScreenService.CommonScene.GameScenePortrait:
                case ScreenService.CommonScene.GameSceneLandscape:
                    listenClicks();
                    if (!isDefaultConfiguration)
                        GALROREL.I.Screens.GameSceneView.ShowEnvironmentInfo();
                    else
                        GALROREL.I.Screens.GameSceneView.HideEnvironmentInfo();
                    break;
                case ScreenService.CommonScene.MaintenanceScene:
                    unListenClicks();
                    break;
                default:
                    break;
            }
        }

        private void startConfigChangeFlow() {
            Config.UrlConfig[] environments = new Config.UrlConfig[] {Config.UrlConfig.Production, Config.UrlConfig.Stage, Config.UrlConfig.Development, Config.UrlConfig.Local};

            // The callback parameter configInfo shadows the field, which is why the success branch
            // assigns this.configInfo.
            GALROREL.I.Flow.StartConfigChangeFlow(environments, FloService.Terminals, "galrorel", Config.Instance.ClientVersion, GALROREL.I.Prefs.GetConfigInfo(), (ConfigChangeFlow.Result result, bool save, ConfigInfo configInfo) => {
                switch (result) {
                    case ConfigChangeFlow.Result.Fail:
                        GALROREL.I.Flow.StartWelcomeFlow(null);
                        break;
                    case ConfigChangeFlow.Result.Success:
                        // The new environment and terminal are set before the reload chain starts.
                        // The chain runs venue info, then settings (forced), then the game. It
                        // hides the spinner and logs out even if the game load fails.
                        this.configInfo = configInfo;
                        
                        Config.CurrentUrlConfig = configInfo.UrlConfig;
                        GALROREL.I.Flo.Terminal = configInfo.TerminalName;

                        GALROREL.I.Popups.ShowSpinnerPopup("Loading...");
                        
                        GALROREL.I.Flo.LoadInfo((FloInfo info) => {
                            GALROREL.I.Settings.GetSettings((SettingsResponse settingsResponse) => {
                                GALROREL.I.Games.LoadGame<Game>(GALROREL.I.Games.CurrentGame.Code, (GameResponse<Game> response) => {
                                    if(response.IsSuccess) {
                                        GALROREL.I.Games.CurrentGame = response.Game;
                                    } else {
                                        Debug.LogError(response.Error.ToString());
                                    }
                                    
                                    GALROREL.I.Popups.HideSpinnerPopup();
                                    
                                    GALROREL.I.Session.Logout();
                                });
                            }, forceLoad: true);
                        });
                        
                        // Saving or removing the prefs happens right after the reload chain
                        // starts, not when it finishes.
                        if (save) {
                            GALROREL.I.Prefs.SaveConfigInfo(configInfo);
                        } else {
                            GALROREL.I.Prefs.RemoveConfigInfo();
                        }
                        break;
                }
            });
        }
            
        /// <summary>
        /// Each click restarts the 3-second reset timer, so the ten clicks must each come within 3
        /// s of the previous one. Example: nine quick clicks followed by a 4-second pause reset the
        /// counter to 0. Ten quick clicks open the flow and zero the counter.
        /// </summary>
        private void countClick() {
            if (urlConfigResetCoroutine != null) {
                GALROREL.I.StopCoroutine(urlConfigResetCoroutine);
                urlConfigResetCoroutine = null;
            }
            
            urlConfigResetCoroutine = GALROREL.I.StartCoroutine(resetUrlConfigCounter());
            
            urlConfigCounter++;
            
            if (urlConfigCounter == 10) {
                startConfigChangeFlow();
                urlConfigCounter = 0;
            }
        }

        /// <summary>
        /// Public because it is added as the profile button's onClick listener. The counting itself
        /// happens in countClick.
        /// </summary>
        public void onProfileButtonClicked() {
            if (urlConfigResetCoroutine != null) {
                GALROREL.I.StopCoroutine(urlConfigResetCoroutine);
            }
            
            countClick();
        }

        /// <summary>
        /// Without a profile button, taps are polled instead. The null check on clickCheckCoroutine
        /// keeps at most one poller running.
        /// </summary>
        private void listenClicks() {
            TopToolBar currentTopToolBar = GALROREL.I.Screens.CurrentScreen.TopToolBar;
            if (currentTopToolBar != null && currentTopToolBar.ProfileButton != null) {
                currentTopToolBar.ProfileButton.onClick.AddListener(onProfileButtonClicked);
            } else if (clickCheckCoroutine == null) {
                clickCheckCoroutine = GALROREL.I.StartCoroutine(checkClicks());
            }
        }

        /// <summary>
        /// Removes the button listener and stops the tap poller. A missing current screen skips
        /// only the listener removal.
        /// </summary>
        private void unListenClicks() {
            if (GALROREL.I.Screens.CurrentScreen != null) {
                TopToolBar currentTopToolBar = GALROREL.I.Screens.CurrentScreen.TopToolBar;
                if (currentTopToolBar != null && currentTopToolBar.ProfileButton != null) {
                    currentTopToolBar.ProfileButton.onClick.RemoveListener(onProfileButtonClicked);
                }
            }
            if (clickCheckCoroutine != null) {
                GALROREL.I.StopCoroutine(clickCheckCoroutine);
                clickCheckCoroutine = null;
            }
        }

        /// <summary>
        /// Counter reset for countClick, which cancels and restarts this coroutine on each click.
        /// </summary>
        private IEnumerator resetUrlConfigCounter() {
            yield return new WaitForSeconds(3f);
            urlConfigCounter = 0;
        }

        private IEnumerator checkClicks () {
            while (true) {
                yield return null;
                
                if (Input.GetMouseButtonDown(0)) {
                    Vector2 mousePosition = Input.mousePosition;
                    
                    // Input.mousePosition has its origin at the bottom-left, so this is the
                    // top-right 10% corner. On 1920x1080 that means x ≥ 1728 and y ≥ 972.
                    if (mousePosition.x >= Screen.width * 0.9f && mousePosition.y >= Screen.height * 0.9f) {
                        countClick();
                    }
                }
            }
        }
    }
}
