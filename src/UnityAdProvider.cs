using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdProvider : MonoBehaviour {
	public delegate void AdRequestCompleteDelegate(bool ready, string adId);
	
	public delegate void AdCompleteDelegate(bool success, string adId);
	
	[SerializeField] string iosGameId;
	[SerializeField] string androidGameId;
    [SerializeField] bool testMode;

    public event AdRequestCompleteDelegate adRequestCompleteEvent;
	public event AdCompleteDelegate adCompleteEvent;

	public void RequestAd(string adId) {
		if(adRequestCompleteEvent != null) {
			adRequestCompleteEvent(Advertisement.IsReady(adId), adId);
		}
	}

    public bool IsAdReady(string adId) {
        return Advertisement.IsReady(adId);
    }

    public void ShowAd(string adId) {
		Advertisement.Show(adId, new ShowOptions {
			resultCallback = result => {
				bool success = false;
				switch(result) {
				case ShowResult.Finished:
					success = true;
					break;
					
				case ShowResult.Skipped:
					success = false;
					break;
					
				case ShowResult.Failed:
					success = false;
					break;
				}
				if(adCompleteEvent != null) {
					adCompleteEvent(success, adId);
				}
			}
		});
	}
	
	void Awake () {
		#if UNITY_IOS
        Advertisement.Initialize(iosGameId, testMode);
        #else
        Advertisement.Initialize(androidGameId, testMode);
        #endif
	}
}
