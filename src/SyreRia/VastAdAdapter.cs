/*
 * Adapts a VastAdProvider to BaseAdAdapter. The constructor subscribes to the provider's two
 * events, and calls are forwarded to the provider. Results come back through the base class's
 * invoke methods, tagged with AdCompany.TORRENTIAL.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace SyreRia {
	public class VastAdAdapter : BaseAdAdapter {
		VastAdProvider adProvider;

		public VastAdAdapter(VastAdProvider adProvider) {
			this.adProvider = adProvider;
			adProvider.adRequestCompleteEvent += onAdRequestCompleted;
			adProvider.adCompleteEvent += onAdCompleted;
		}

		public override void RequestAd(AdType adType) {
			adProvider.RequestAd(adType);
		}

		public override void ShowAd(AdType adType) {
			// The analytics event is logged before the provider is asked to show, so it is
			// recorded even if the show fails.
			GALROREL.I.Analytics.TrackEvent("Video Ad Started", "type", adType.ToString());
			adProvider.ShowAd(adType);
		}

		public override bool IsAdReady(AdType adType) {
			return adProvider.IsAdReady(adType);
		}

		public override AdCompany GetCompany() {
			return AdCompany.TORRENTIAL;
		}

		void onAdRequestCompleted(bool ready, AdType adType) {
			invokeRequestCompleteEvent(ready, GetCompany(), adType);
		}

		void onAdCompleted(AdViewInfo adViewInfo) {			
			// IsSuccess maps to SUCCESS or FAIL only, keeping the ad type from the provider's
			// result.
			invokeCompleteEvent(adViewInfo.IsSuccess ? BaseAdAdapter.AdCompleteResult.SUCCESS : BaseAdAdapter.AdCompleteResult.FAIL, GetCompany(), adViewInfo.AdType);
		}
	}
}
