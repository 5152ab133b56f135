/*
 * Shows the order-complete page and reports either Send with the entered email or Cancel when the
 * user skips. An invalid email shows an error alert and returns false instead of finishing the
 * flow.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SyreRia
{
	public class FOOrderCompleteFlow : FOAbstractFlow
	{		
		public enum Result
		{
			Send,
			Cancel
		}

		public delegate void Handler (Result result, string email);

		private FOOrderCompleteFlow.Handler handler;
		private bool tabOpened;
		private bool creditCardPin;

		public FOOrderCompleteFlow (FoodOrderPanel panel, bool tabOpened, bool creditCardPin, FOOrderCompleteFlow.Handler handler) : base (panel)
		{	
			this.tabOpened = tabOpened;
			this.creditCardPin = creditCardPin;
			this.handler = handler;
		}

		public override void Start ()
		{		
			showPopup ();
		}

		private void showPopup ()
		{
			panel.ShowOrderCompletePage (tabOpened, creditCardPin, false, (result, email) => {
				switch (result) {
				case FOOrderCompletePage.Result.Send:
					setResult (Result.Send, email);
					return true;
				case FOOrderCompletePage.Result.Skip:
					setResult (Result.Cancel);
					return true;
				case FOOrderCompletePage.Result.WrongEmail:
					panel.ShowAlertPopup ("Email is not in valid format", null, "Error");
					return false;
				}
				return true;
			});
		}

		/// <summary>
		/// With a null handler the result is dropped; Cancel passes a null email.
		/// </summary>
		private void setResult (Result result, string email = null)
		{
			if (handler != null) {
				handler.Invoke (result, email);
			}
		}

	}
}
