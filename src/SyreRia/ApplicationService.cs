/*
 * Relays Unity's application pause callback: it records the paused state in IsAppPaused and raises
 * PauseEvent for subscribers such as the asset cache. IsIos always returns false, and Initialize
 * and Clear do nothing.
 */
using UnityEngine;

namespace SyreRia {
    public class ApplicationService : MonoBehaviour, IGalrorelService {
        //----------------------------------------
        // Public Interface
        //----------------------------------------
        public delegate void PauseDelegate(bool paused);
        public event PauseDelegate PauseEvent;

        private bool isAppPaused;
        public bool IsAppPaused {
            get {return isAppPaused;}
            set {isAppPaused = value;}
        }

        public bool IsIos {
            get {return false;}
        }

        //----------------------------------------
        // IGalrorelService Implementation
        //----------------------------------------
        public void Initialize () {
        }
        
        public void Clear () {
        }

        //------------------------------------------------------------------------------
        // Private Core
        //------------------------------------------------------------------------------

        private void OnApplicationPause(bool pauseStatus) {
            // Unity calls OnApplicationPause by name. The flag is set before the event fires, so
            // handlers already see the new IsAppPaused, and the null check covers the case of no
            // subscribers.
            IsAppPaused = pauseStatus;
            if(PauseEvent != null) PauseEvent(pauseStatus);
        }
    }
}
