/*
 * Asks for the tab PIN before an item is added and reports Success, Fail or Cancel to the caller.
 * A wrong PIN or a NoPin result closes the open tab and reports Fail, while Cancel leaves the tab
 * open. Every outcome is also logged with the purchase type, check total and current tab total.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SyreRia
{
	public class PinAuthFlow : AbstractFlow
	{
		public enum Result
		{
			Success,
			Fail,
			Cancel
		}

		public delegate void Handler (Result result);

		private PinAuthFlow.Handler handler;
		private string pinCode;
		private string productType;
		private float checkTotal;

		public PinAuthFlow (string pinCode, float checkTotal, string productType, PinAuthFlow.Handler handler)
		{
			this.pinCode = pinCode;
			this.handler = handler;
			this.checkTotal = checkTotal;
			this.productType = productType;
		}

		/// <summary>
		/// The restore argument is ignored; the popup is shown on every call to Start.
		/// </summary>
		public override void Start (bool restore = false)
		{		
			showEnterPinPopup ();
		}

		public override void Terminate ()
		{
		}

		private void showEnterPinPopup ()
		{
			// Reads TabInfo.Total for analytics, so TabInfo must be set whenever the popup is
			// shown or answered.
			GALROREL.I.Analytics.TrackEvent ("Pin Code Screen Shown", "type", "enter", "purchase_type", productType, "check_total", checkTotal, "tab_total", GALROREL.I.Orders.TabInfo.Total);
			GALROREL.I.Popups.ShowEnterPinPopup (pinCode, EnterPinPopup.Reason.AddItem, (result) => {
				switch (result) {
				case EnterPinPopup.Result.Success:
					// The handler runs before the analytics event is logged.
					setResult (Result.Success);
					GALROREL.I.Analytics.TrackEvent ("Pin Code Entered", "success", true, "purchase_type", productType, "check_total", checkTotal, "tab_total", GALROREL.I.Orders.TabInfo.Total);
					break;
				// NoPin is handled like a wrong PIN: the tab is closed and Fail is reported.
				case EnterPinPopup.Result.NoPin:
					closeTab ();
					setResult (Result.Fail);
					GALROREL.I.Analytics.TrackEvent ("Pin Code Screen Closed", "type", "no_pin", "purchase_type", productType, "check_total", checkTotal, "tab_total", GALROREL.I.Orders.TabInfo.Total);
					GALROREL.I.Analytics.TrackEvent ("Tab Closed", "reason", "no_pin", "purchase_type", productType, "check_total", checkTotal, "tab_total", GALROREL.I.Orders.TabInfo.Total);
					break;
				case EnterPinPopup.Result.Fail:
					closeTab ();
					setResult (Result.Fail);
					GALROREL.I.Analytics.TrackEvent ("Pin Code Entered", "success", false, "purchase_type", productType, "check_total", checkTotal, "tab_total", GALROREL.I.Orders.TabInfo.Total);
					GALROREL.I.Analytics.TrackEvent ("Tab Closed", "reason", "incorrect_pin", "purchase_type", productType, "check_total", checkTotal, "tab_total", GALROREL.I.Orders.TabInfo.Total);
					break;
				case EnterPinPopup.Result.Cancel:
					setResult (Result.Cancel);
					GALROREL.I.Analytics.TrackEvent ("Pin Code Screen Closed", "type", "cancel", "purchase_type", productType, "check_total", checkTotal, "tab_total", GALROREL.I.Orders.TabInfo.Total);
					break;
				}
			});
		}

		private void closeTab ()
		{
			GALROREL.I.Orders.CloseTab ();
		}

		/// <summary>
		/// A null handler drops the result.
		/// </summary>
		private void setResult (Result result)
		{
			if (handler != null) {
				handler.Invoke (result);
			}
		}
	}
}
