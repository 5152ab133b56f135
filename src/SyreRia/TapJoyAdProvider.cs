/*
 * Offers the same request, readiness and show calls as the other providers but only ever reports
 * failure. RequestAd and ShowAd raise their events with false for the given id at once, and
 * IsAdReady returns false.
 */
using UnityEngine;

namespace SyreRia {
    public class TapJoyAdProvider : MonoBehaviour {
        public delegate void AdRequestCompleteDelegate(bool ready, string adId);

        public delegate void AdCompleteDelegate(bool success, string adId);

        public event AdRequestCompleteDelegate adRequestCompleteEvent;
        public event AdCompleteDelegate adCompleteEvent;

        public void RequestAd(string adId) {
            if(adRequestCompleteEvent != null) {
                adRequestCompleteEvent(false, adId);
            }
        }

        public bool IsAdReady(string adId) {
            return false;
        }

        public void ShowAd(string adId) {
            if (adCompleteEvent != null) {
                adCompleteEvent(false, adId);
            }
        }
    }
}
