using System.Collections.Generic;

namespace SyreRia {
	/// <summary>
	/// Asks the companies of a placement for an ad, in the order given, and answers with the first one that has an ad
	/// ready, or with no company when none has.
	/// </summary>
	public class AdRequestBuilder {
		public delegate void Handler(bool success, AdType adType, AdCompany? adCompany);

		AbstractAdProvider adProvider;
		AdType adType;
		Handler handler;
		List<AdCompany> companies = new List<AdCompany>();
		int current = -1;

		public AdRequestBuilder(AbstractAdProvider adProvider, AdType adType, Handler handler) {
			this.adProvider = adProvider;
			this.adType = adType;
			this.handler = handler;
		}

		public void AddRequest(AdCompany adCompany) {
			companies.Add(adCompany);
		}

		public void Request() {
			adProvider.AdRequestCompleteEvent += onAdRequestCompleted;
			requestNext();
		}

		void requestNext() {
			current++;
			if(current < companies.Count) {
				adProvider.RequestAd(adType, companies[current]);
			} else {
				complete(false, null);
			}
		}

		void complete(bool success, AdCompany? adCompany) {
			adProvider.AdRequestCompleteEvent -= onAdRequestCompleted;
			if(handler != null) {
				handler(success, adType, adCompany);
			}
		}

		void onAdRequestCompleted(bool ready, AdCompany adCompany, AdType adType) {
			if(adType != this.adType || current >= companies.Count || adCompany != companies[current]) {
				return;
			}

			if(ready) {
				complete(true, adCompany);
			} else {
				requestNext();
			}
		}
	}
}
