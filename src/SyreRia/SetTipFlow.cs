/*
 * Verifies the tab PIN, then sends a new tip for the open tab to the server and reports Success,
 * Fail or Cancel. The PIN and check id are copied from the tab info at construction. Start fails
 * at once if no tab is open.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SyreRia
{
	public class SetTipFlow : AbstractFlow
	{
		public enum Result
		{
			Success,
			Fail,
			Cancel
		}

		public delegate void Handler (Result result);

		private SetTipFlow.Handler handler;
		private string pinCode;
		private float tipAmount;
		private string checkName;

		public SetTipFlow (float tipAmount, SetTipFlow.Handler handler)
		{
			this.handler = handler;
			this.tipAmount = tipAmount;
			// TabInfo must exist when the flow is constructed, because the PIN and check id are
			// read here.
			pinCode = GALROREL.I.Orders.TabInfo.PinCode;
			checkName = GALROREL.I.Orders.TabInfo.CheckId;
		}

		public override void Start (bool restore = false)
		{		
			if (GALROREL.I.Orders.IsTabOpened) {
				showEnterPinPopup ();
			} else {
				setResult (Result.Fail);
			}
		}

		public override void Terminate ()
		{
		}

		private void showEnterPinPopup ()
		{
			GALROREL.I.Analytics.TrackEvent ("Pin Code Screen Shown", "type", "set_tip");
			GALROREL.I.Popups.ShowEnterPinPopup (pinCode, EnterPinPopup.Reason.SetTip, (result) => {
				switch (result) {
				case EnterPinPopup.Result.Success:
					// A correct PIN does not finish the flow; the result comes from setTip's
					// server response.
					setTip ();
					GALROREL.I.Analytics.TrackEvent ("Pin Code Entered", "success", true);
					break;
				case EnterPinPopup.Result.NoPin:
					// Like a wrong PIN, NoPin closes the tab and reports Fail.
					closeTab ();
					setResult (Result.Fail);
					GALROREL.I.Analytics.TrackEvent ("Pin Code Screen Closed", "type", "no_pin");
					GALROREL.I.Analytics.TrackEvent ("Tab Closed", "reason", "no_pin");
					break;
				case EnterPinPopup.Result.Fail:
					closeTab ();
					setResult (Result.Fail);
					GALROREL.I.Analytics.TrackEvent ("Pin Code Entered", "success", false);
					GALROREL.I.Analytics.TrackEvent ("Tab Closed", "reason", "incorrect_pin");
					break;
				case EnterPinPopup.Result.Cancel:
					setResult (Result.Cancel);
					GALROREL.I.Analytics.TrackEvent ("Pin Code Screen Closed", "type", "cancel");
					break;
				}
			});
		}

		private void setTip ()
		{
			GALROREL.I.Orders.SetTip (tipAmount, checkName, (response) => {
				if (response.Success) {
					// The local tab tip is updated only after the server accepts it, and then
					// Success is reported; a rejected request changes nothing locally.
					GALROREL.I.Orders.TabInfo.TipAmount = tipAmount;
					setResult (Result.Success);
				} else {
					setResult (Result.Fail);
				}
			});
		}

		private void closeTab ()
		{
			GALROREL.I.Orders.CloseTab ();
		}

		private void setResult (Result result)
		{
			if (handler != null) {
				handler.Invoke (result);
			}
		}
	}
}
