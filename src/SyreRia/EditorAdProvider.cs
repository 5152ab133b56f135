using System.Collections;
using UnityEngine;

namespace SyreRia {
	/// <summary>
	/// The ads of the editor configuration: every company has an ad ready, and showing one plays it for a second and
	/// reports it watched, from the EDITOR company.
	/// </summary>
	public class EditorAdProvider : AbstractAdProvider {
		const float AD_DURATION = 1f;

		public EditorAdProvider() {
		}

		public override void RequestAd(AdType adType, AdCompany adCompany) {
			invokeAdRequestCompleteEvent(true, adCompany, adType);
		}

		public override void ShowAd(AdType adType, AdCompany adCompany) {
			GALROREL.I.StartCoroutine(showAd(adType));
		}

		IEnumerator showAd(AdType adType) {
			yield return new WaitForSeconds(AD_DURATION);
			invokeAdCompleteEvent(true, AdCompany.EDITOR, adType);
		}
	}
}
