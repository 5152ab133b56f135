using System.Collections.Generic;
using UnityEngine;

namespace SyreRia {
	/// <summary>
	/// The ads of the store build: one adapter per ad company; the VAST ads through the VastAdProvider component that
	/// this provider owns.
	/// </summary>
	public class AdProvider : AbstractAdProvider {
		VastAdProvider vastAdProvider;
		Dictionary<AdCompany, BaseAdAdapter> adapters = new Dictionary<AdCompany, BaseAdAdapter>();

		public AdProvider() {
		}

		public override void Initialize() {
			GameObject providerObject = new GameObject("VastAdProvider");
			Object.DontDestroyOnLoad(providerObject);
			vastAdProvider = providerObject.AddComponent<VastAdProvider>();

			addAdapter(new VastAdAdapter(vastAdProvider));
		}

		public override void RequestAd(AdType adType, AdCompany adCompany) {
			BaseAdAdapter adapter;
			if(adapters.TryGetValue(adCompany, out adapter)) {
				adapter.RequestAd(adType);
			} else {
				invokeAdRequestCompleteEvent(false, adCompany, adType);
			}
		}

		public override void ShowAd(AdType adType, AdCompany adCompany) {
			BaseAdAdapter adapter;
			if(adapters.TryGetValue(adCompany, out adapter) && adapter.IsAdReady(adType)) {
				adapter.ShowAd(adType);
			} else {
				invokeAdCompleteEvent(false, adCompany, adType);
			}
		}

		void addAdapter(BaseAdAdapter adapter) {
			adapters[adapter.GetCompany()] = adapter;
			adapter.adRequestCompleteEvent += onAdRequestCompleted;
			adapter.adCompleteEvent += onAdCompleted;
		}

		void onAdRequestCompleted(bool ready, AdCompany adCompany, AdType adType) {
			invokeAdRequestCompleteEvent(ready, adCompany, adType);
		}

		void onAdCompleted(BaseAdAdapter.AdCompleteResult result, AdCompany adCompany, AdType adType) {
			invokeAdCompleteEvent(result == BaseAdAdapter.AdCompleteResult.SUCCESS, adCompany, adType);
		}
	}
}
