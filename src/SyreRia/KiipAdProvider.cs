/*
 * Wraps the static Kiip plugin class as a Unity component. Awake adds the Kiip component and
 * initialises it with the token credentials, and Start subscribes to the plugin's static events.
 * RequestAd saves a moment, and the outcome returns through onSaveMomentFinishedEvent or
 * onSaveMomentFailedEvent, which raise adRequestCompleteEvent. The provider listens to that same
 * event to keep isAdReady. ShowAd opens a poptart, and onContentEvent records the reward content.
 * onDismissPoptartEvent then reports success with the content's quantity, or failure with zero.
 */
using UnityEngine;

namespace SyreRia {
    public class KiipAdProvider : MonoBehaviour {

        public delegate void AdRequestCompleteDelegate(bool ready);

        public delegate void AdCompleteDelegate(bool success, int rewardAmount);

        [Header("Tokens")]
        [SerializeField] string iOSAppTokenKey;
        [SerializeField] string iOSAppTokenSecret;
        [SerializeField] string androidAppTokenKey;
        [SerializeField] string androidAppTokenSecret;

        [SerializeField]
        [Header("Reward Points")]
        string iOSAppRpKey;
        [SerializeField] string iOSAppRpSecret;
        [SerializeField] string androidAppRpKey;
        [SerializeField] string androidAppRpSecret;

        /// <summary>
        /// Active credential pairs read by SetCurrency and Awake, copied in Awake from the android
        /// serialized fields.
        /// </summary>
        string appTokenKey;
        string appTokenSecret;
        string appRpKey;
        string appRpSecret;        

        public event AdRequestCompleteDelegate adRequestCompleteEvent;
        public event AdCompleteDelegate adCompleteEvent;

        /// <summary>
        /// Awake sets this to TOKENS right after its own Init, so a later SetCurrency(TOKENS)
        /// returns early without initialising the plugin again.
        /// </summary>
        Currency? currentCurrency = null;
        /// <summary>
        /// Holds the reward from the last onContentEvent; ShowAd clears it, so a dismissal with no
        /// new content reports failure rather than an old reward.
        /// </summary>
        Kiip.Content content = null;

        bool isAdReady = false;
        public bool IsAdReady {
            get {
                return isAdReady;
            }
        }


        public void RequestAd(string momentId) {
            // Readiness stays false until the save-moment result reaches onAdRequestCompleted
            // through adRequestCompleteEvent.
            isAdReady = false;
            Kiip.saveMoment(momentId);            
        }

        public void ShowAd() {
            isAdReady = false;
            content = null;
            Kiip.showPoptart();
        }

        public void Reset() {
            
        }

        public void SetCurrency(Currency currency) {
            // Skipping a repeat avoids re-initialising the plugin; for example, moving from TOKENS
            // to REWARD_POINTS calls Init with the reward-point pair, and a second REWARD_POINTS
            // call does nothing.
            if(currency == currentCurrency) {
                return;
            }

            switch(currency) {
                    
                case Currency.TOKENS:
                    Kiip.Init(appTokenKey, appTokenSecret);
                    break;
                    
                case Currency.REWARD_POINTS:
                    Kiip.Init(appRpKey, appRpSecret);
                    break;
                    
                // Any other currency falls back to the token pair, but currentCurrency still
                // records the value passed in, so repeating that value skips Init.
                default:
                    Kiip.Init(appTokenKey, appTokenSecret);
                    break;
            }
            currentCurrency = currency;
        }

        private void onAdRequestCompleted(bool ready) {
            isAdReady = ready;
        }

        void onSaveMomentFinishedEvent(bool ready) {
            Debug.Log("Kiip: onSaveMomentFinishedEvent ---- " + ready);
            if(adRequestCompleteEvent != null) {
                adRequestCompleteEvent(ready);
            }
        }

        void onDismissPoptartEvent() {
            Debug.Log("Kiip: onDismissPoptartEvent");
            if(adCompleteEvent != null) {
                // A dismissal without content, such as one that was never filled, reports failure
                // with a zero amount.
                if(content != null) {
                    adCompleteEvent(true, content.quantity);
                }
                else {
                    adCompleteEvent(false, 0);
                }
            }
        }

        void onContentEvent(Kiip.Content content) {
            Debug.Log("Kiip: onContentEvent: " + content);
            // The parameter shadows the field, so the this qualifier is needed to store it.
            this.content = content;
        }

	    void sessionStartedEvent() {
		    Debug.Log( "Kiip: sessionStartedEvent" );
	    }

	    void onSaveMomentFailedEvent(string param) {
		    Debug.Log( "Kiip: onSaveMomentFailedEvent: " + param );
            if(adRequestCompleteEvent != null) {
                adRequestCompleteEvent(false);
            }
	    }

        void onDismissModalEvent() {
		    Debug.Log( "Kiip: onDismissModalEvent");
	    }

	    void sessionFailedToStartEvent(string param) {
		    Debug.Log( "Kiip: sessionFailedToStartEvent: " + param );
	    }

        void onShowNotificationEvent() {
		    Debug.Log( "Kiip: onShowNotificationEvent" );
	    }

	    void onClickNotificationEvent() {
		    Debug.Log( "Kiip: onClickNotificationEvent" );
	    }

	    void onDismissNotificationEvent() {
		    Debug.Log( "Kiip: onDismissNotificationEvent" );
	    }

        void onShowModalEvent() {
		    Debug.Log( "Kiip: onShowModalEvent" );
	    }

	    void onShowPoptartEvent() {
		    Debug.Log( "Kiip: onShowPoptartEvent" );
	    }

	    void onVideoShowEvent() {
		    Debug.Log( "Kiip: onVideoShowEvent" );
	    }

	    void onVideoDismissEvent() {
		    Debug.Log( "Kiip: onVideoDismissEvent" );
	    }

        /// <summary>
        /// The Kiip component is added and initialised here, before Start subscribes to its events.
        /// </summary>
        void Awake () {
            gameObject.AddComponent<Kiip>();
            
            appTokenKey = androidAppTokenKey;
            appTokenSecret = androidAppTokenSecret;
            appRpKey = androidAppRpKey;
            appRpSecret = androidAppRpSecret;
            
            Kiip.Init( appTokenKey, appTokenSecret );
            currentCurrency = Currency.TOKENS;
        }

	    void Start () {
		    Kiip.sessionStartedEvent += sessionStartedEvent;
		    Kiip.onSaveMomentFailedEvent += onSaveMomentFailedEvent;
		    Kiip.onSaveMomentFinishedEvent += onSaveMomentFinishedEvent;
            Kiip.onDismissModalEvent += onDismissModalEvent;
            Kiip.onDismissPoptartEvent += onDismissPoptartEvent;
            Kiip.onContentEvent += onContentEvent;
            Kiip.sessionFailedToStartEvent += sessionFailedToStartEvent;
            Kiip.onShowNotificationEvent += onShowNotificationEvent;
            Kiip.onClickNotificationEvent += onClickNotificationEvent;
            Kiip.onDismissNotificationEvent += onDismissNotificationEvent;
            Kiip.onShowModalEvent += onShowModalEvent;
            Kiip.onShowPoptartEvent += onShowPoptartEvent;
            Kiip.onVideoShowEvent += onVideoShowEvent;
            Kiip.onVideoDismissEvent += onVideoDismissEvent;

            // This self-subscription keeps isAdReady in step with request results; it is added in
            // Start, so results raised before Start do not update it.
            adRequestCompleteEvent += onAdRequestCompleted;
	    }
    }
}
