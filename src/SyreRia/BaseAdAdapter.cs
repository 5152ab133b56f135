namespace SyreRia {
	/// <summary>
	/// One ad company's ads behind a common face: the AdProvider requests, checks and shows ads through it and hears
	/// back through its two events.
	/// </summary>
	public abstract class BaseAdAdapter {
		public enum AdCompleteResult {
			SUCCESS,
			FAIL
		}

		public delegate void AdRequestCompleteDelegate(bool ready, AdCompany adCompany, AdType adType);
		public delegate void AdCompleteDelegate(AdCompleteResult result, AdCompany adCompany, AdType adType);

		public event AdRequestCompleteDelegate adRequestCompleteEvent;
		public event AdCompleteDelegate adCompleteEvent;

		public abstract void RequestAd(AdType adType);

		public abstract void ShowAd(AdType adType);

		public abstract bool IsAdReady(AdType adType);

		public abstract AdCompany GetCompany();

		protected void invokeRequestCompleteEvent(bool ready, AdCompany adCompany, AdType adType) {
			if(adRequestCompleteEvent != null) {
				adRequestCompleteEvent(ready, adCompany, adType);
			}
		}

		protected void invokeCompleteEvent(AdCompleteResult result, AdCompany adCompany, AdType adType) {
			if(adCompleteEvent != null) {
				adCompleteEvent(result, adCompany, adType);
			}
		}
	}
}
