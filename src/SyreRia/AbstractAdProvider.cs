namespace SyreRia {
	/// <summary>
	/// The ads behind AdsService: requests an ad of a type from a company, shows it and reports how it ended.
	/// </summary>
	public abstract class AbstractAdProvider {
		public delegate void AdRequestCompleteDelegate(bool ready, AdCompany adCompany, AdType adType);
		public delegate void AdCompleteDelegate(bool success, AdCompleteInfo info);

		public event AdRequestCompleteDelegate AdRequestCompleteEvent;
		public event AdCompleteDelegate AdCompleteEvent;

		public virtual void Initialize() {
		}

		public virtual void Clear() {
		}

		/// <summary>Loads an ad; the answer comes through AdRequestCompleteEvent.</summary>
		public abstract void RequestAd(AdType adType, AdCompany adCompany);

		public abstract void ShowAd(AdType adType, AdCompany adCompany);

		protected void invokeAdRequestCompleteEvent(bool ready, AdCompany adCompany, AdType adType) {
			if(AdRequestCompleteEvent != null) {
				AdRequestCompleteEvent(ready, adCompany, adType);
			}
		}

		protected void invokeAdCompleteEvent(bool success, AdCompany adCompany, AdType adType) {
			if(AdCompleteEvent != null) {
				AdCompleteEvent(success, new AdCompleteInfo(adCompany, adType));
			}
		}
	}
}
