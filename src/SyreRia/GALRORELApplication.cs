using UnityEngine;

namespace SyreRia
{
    /// <summary>
    /// The application: a component of the initialize scene that lives on across scenes (GALROREL.I). It creates the
    /// services, initializes them, loads the venue info, the settings and the game, then loads the game scene.
    /// </summary>
    public class GALRORELApplication : MonoBehaviour
    {
        public delegate void InitializeDelegate();

        public event InitializeDelegate OnInitialize;

        #region Mode
        // Set by the scene: store when neither is set.
        [SerializeField]
        private bool isAirport;
        [SerializeField]
        private bool isPremium;
        #endregion

        private bool initialized;
        private bool servicesInitialized;

        private ApplicationService application;
        private PlatformService platform;
        private AbstractGamesService games;
        private ScreenService screens;
        private AbstractPopupsManager popups;

        private PreferencesService prefs;
        private ConfigurationService configuration;
        private AnalyticsService analytics;
        private ConnectionService connection;
        private SettingsService settings;
        private SessionService session;
        private AccountService account;
        private FlowService flow;
        private AssetsCacheService assets;
        private FloService flo;
        private FoodOrderService foods;
        private OrderingService orders;
        private RewardsService rewards;
        private AdsService ads;
        private AppStoreService appStore;
        private IAPService iap;
        private SurveyService surveys;
        private MaintenanceService maintenance;
        private SupportService support;
        private PremiumPassService premiumPass;
        private AnimationService animations;
        private InGameNotificationService inGameNotifications;
        private NotificationService notifications;
        private PromoService promo;

        #region Properties
        public bool IsAirport
        {
            get { return isAirport; }
            set { isAirport = value; }
        }

        public bool IsPremium
        {
            get { return isPremium; }
            set { isPremium = value; }
        }

        public bool IsStore
        {
            get { return !isAirport && !isPremium; }
        }

        public bool Initialized
        {
            get { return initialized; }
        }

        public ApplicationService Application { get { return application; } }
        public PlatformService Platform { get { return platform; } }
        public AbstractGamesService Games { get { return games; } }
        public ScreenService Screens { get { return screens; } }

        public AbstractPopupsManager Popups
        {
            get { return popups; }
            set { popups = value; }
        }

        public PreferencesService Prefs { get { return prefs; } }
        public ConfigurationService Configuration { get { return configuration; } }
        public AnalyticsService Analytics { get { return analytics; } }
        public ConnectionService Connection { get { return connection; } }
        public SettingsService Settings { get { return settings; } }
        public SessionService Session { get { return session; } }
        public AccountService Account { get { return account; } }
        public FlowService Flow { get { return flow; } }
        public AssetsCacheService Assets { get { return assets; } }
        public FloService Flo { get { return flo; } }
        public FoodOrderService Foods { get { return foods; } }
        public OrderingService Orders { get { return orders; } }
        public RewardsService Rewards { get { return rewards; } }
        public AdsService Ads { get { return ads; } }
        public AppStoreService AppStore { get { return appStore; } }
        public IAPService IAP { get { return iap; } }
        public SurveyService Surveys { get { return surveys; } }
        public MaintenanceService Maintenance { get { return maintenance; } }
        public SupportService Support { get { return support; } }
        public PremiumPassService PremiumPass { get { return premiumPass; } }
        public AnimationService Animations { get { return animations; } }
        public NotificationService Notifications { get { return notifications; } }
        #endregion

        #region Initialization
        /// <summary>
        /// Initializes the services (the first time) and loads what the game scene needs, then the game scene. Runs
        /// again when the maintenance mode ends before a first initialization was done.
        /// </summary>
        public void Initialize()
        {
            if (!servicesInitialized)
            {
                initializeServices();
                servicesInitialized = true;
            }

            flo.LoadInfo((FloInfo info) => {
                settings.GetSettings((SettingsResponse settingsResponse) => {
                    if (!settingsResponse.IsSuccess)
                    {
                        Debug.LogError(settingsResponse.Error.ToString());
                        return;
                    }

                    games.LoadGame<Game>(games.DefaultGameCode, (GameResponse<Game> response) => {
                        if (!response.IsSuccess)
                        {
                            Debug.LogError(response.Error.ToString());
                            return;
                        }

                        games.CurrentGame = response.Game;
                        completeInitialization();
                    });
                }, forceLoad: false);
            });
        }

        private void createServices()
        {
            application = findOrAddService<ApplicationService>();
            platform = findOrAddService<PlatformService>();
            screens = findOrAddService<ScreenService>();
            games = GetComponent<AbstractGamesService>();
            if (games == null)
            {
                games = gameObject.AddComponent<GameService>();
            }

            prefs = new PreferencesService();
            configuration = new ConfigurationService();
            analytics = new AnalyticsService();
            connection = new ConnectionService();
            settings = new SettingsService();
            session = isPremium ? new PremiumSessionService() : new SessionService();
            account = isPremium ? new PremiumAccountService() : new AccountService();
            flow = new FlowService();
            assets = new AssetsCacheService();
            flo = new FloService();
            foods = new FoodOrderService();
            orders = new OrderingService();
            rewards = new RewardsService();
            ads = new AdsService();
            appStore = new AppStoreService();
            iap = new IAPService();
            surveys = new SurveyService();
            maintenance = new MaintenanceService();
            support = new SupportService();
            premiumPass = new PremiumPassService();
            animations = new AnimationService();
            inGameNotifications = new InGameNotificationService();
            notifications = new NotificationService();
            promo = new PromoService();
        }

        private void initializeServices()
        {
            IGalrorelService[] services = {
                application, prefs, configuration, platform, analytics, connection, settings, session, account, games,
                screens, flow, flo, assets, maintenance, inGameNotifications, notifications, foods, orders, rewards, ads,
                appStore, iap, surveys, support, premiumPass, animations, promo
            };

            foreach (IGalrorelService service in services)
            {
                service.Initialize();
            }
        }

        private void completeInitialization()
        {
            initialized = true;
            if (OnInitialize != null)
            {
                OnInitialize();
            }

            // The loading scene is left behind when this runs again after the maintenance mode.
            if (FindObjectOfType<InitializeSceneManager>() != null)
            {
                InitializeSceneManager.I.OnInitialized();
            }

            screens.LoadGameScene();
        }

        private T findOrAddService<T>() where T : Component
        {
            T service = GetComponent<T>();
            if (service == null)
            {
                service = gameObject.AddComponent<T>();
            }
            return service;
        }
        #endregion

        #region Unity
        private void Awake()
        {
            GALROREL.I = this;
            DontDestroyOnLoad(gameObject);

            createServices();
        }

        private void Start()
        {
            Initialize();
        }
        #endregion
    }
}
