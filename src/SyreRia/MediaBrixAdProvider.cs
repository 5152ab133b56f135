/*
 * Tracks ad readiness and reward claims per target string. The plugin's callbacks OnAdReady,
 * OnAdUnavailable, OnAdRewardConfirmation and OnAdClosed feed that state. Results are reported
 * through the two events, while RequestAd and ShowAd themselves only raise a failure for the given
 * ad.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SyreRia {
    public class MediaBrixAdProvider : MonoBehaviour {
        public delegate void AdRequestCompleteDelegate(bool ready, string ad);

        public delegate void AdCompleteDelegate(bool success, string ad);

        [SerializeField] string serverURL;
        [SerializeField] string appID;

        /// <summary>
        /// A target is added when its reward is confirmed and removed when its ad closes, so claims
        /// spans a single showing.
        /// </summary>
        Dictionary<string, bool> claims = new Dictionary<string, bool>();
        Dictionary<string, bool> readyAds = new Dictionary<string, bool>();

        public event AdRequestCompleteDelegate adRequestCompleteEvent;
        public event AdCompleteDelegate adCompleteEvent;

        public void RequestAd(string ad) {
            if(adRequestCompleteEvent != null) {
                adRequestCompleteEvent(false, ad);
            }
        }

        public void ShowAd(string ad) {
            if (adCompleteEvent != null) {
                adCompleteEvent(false, ad);
            }
        }
        
        /// <summary>
        /// An ad with no recorded result counts as not ready.
        /// </summary>
        public bool IsAdready(string ad) {
            if (readyAds.ContainsKey(ad)) {
                return readyAds[ad];
            }
            return false;
        }

        void onAdRequestCompleted(bool ready, string ad) {
            readyAds[ad] = ready;
        }

        public void OnStarted(string status) {
            Debug.Log("MediabrixPlugin: OnStarted " + status);
        }


        public void OnAdReady(string target) {
            Debug.Log("MediabrixPlugin: OnAdReady " + target);
            
            if (adRequestCompleteEvent != null) {
                adRequestCompleteEvent(true, target);
            }
        }
        
        public void OnAdUnavailable(string target) {
            Debug.Log("MediabrixPlugin: OnAdUnavailable " + target);
            
            if (adRequestCompleteEvent != null) {
                adRequestCompleteEvent(false, target);
            }
        }
        
        public void OnAdShown(string target) {
            Debug.Log("MediabrixPlugin: OnAdShown " + target);
            GALROREL.I.Analytics.TrackEvent("MediaBrix Ad Shown", "target", target);
        }

        public void OnAdClosed(string target) {
            Debug.Log("MediabrixPlugin: OnAdClosed: " + target);
            // Remove returns true only if a reward confirmation arrived first; it also clears the
            // entry, so a second close for the same target reports failure.
            bool claimed = claims.Remove(target);
            
            if (adCompleteEvent != null) {
                adCompleteEvent(claimed, target);
            }
        }
        
        public void OnAdRewardConfirmation(string target) {
            Debug.Log("MediabrixPlugin: OnAdRewardConfirmation " + target);
            claims[target] = true;

            GALROREL.I.Analytics.TrackEvent("MediaBrix Reward Paid", "ad-id", target);
        }

        void Awake() {
            // Keeps this object, and the callbacks addressed to it, alive across scene loads.
            DontDestroyOnLoad(gameObject);
        }
    }
}
