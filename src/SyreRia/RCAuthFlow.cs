/*
 * Leads the user through account creation, login and password reset for a reward, one popup at a
 * time. Each popup's callback picks the next step: a service call, another popup, or the end of
 * the flow. A failed service call shows an alert, and confirming it returns to the popup that made
 * the call. The flow ends with Success only after a registration or login succeeds, and with
 * Cancel only when the create-account popup is closed.
 */
namespace SyreRia
{
	using System;
	using UnityEngine;

	public class RCAuthFlow : RCAbstractFlow
	{
		public enum Result
		{
			Success,
			Cancel
		}

		public delegate void Handler(Result result);
		
		private RewardCenterPopup rewardCenter;
		private Reward reward;
		private Handler handler;

		public RCAuthFlow(RewardCenterPopup rewardCenter, Reward reward, Handler handler = null)
		{
			this.rewardCenter = rewardCenter;
			this.handler = handler;
			this.reward = reward;
		}

		public override void Start()
		{
			showCreateAccountPopup();
		}

		private void showCreateAccountPopup()
		{
			rewardCenter.ShowCreateAccountPopup(reward, delegate(RCCreateAccountPopup popup, RCCreateAccountPopup.Result result, string email, string password)
			{
				switch (result)
				{
					case RCCreateAccountPopup.Result.CreateAccount:
						createAccount(email, password);
						break;
					case RCCreateAccountPopup.Result.Login:
						showLoginPopup();
						break;
					// Closing the create-account popup is the only way this flow ends without
					// signing in.
					case RCCreateAccountPopup.Result.Close:
						setResult(Result.Cancel);
						break;
				}
			});
		}

		private void showLoginPopup()
		{
			rewardCenter.ShowLoginPopup(reward, delegate(RCLoginPopup popup, RCLoginPopup.Result result, string email, string password)
			{
				switch (result)
				{
					case RCLoginPopup.Result.Login:
						login(email, password);
						break;
					case RCLoginPopup.Result.ForgotPassword:
						showPasswordForgotPopup();
						break;
					case RCLoginPopup.Result.CreateAccount:
						showCreateAccountPopup();
						break;
					// Closing the login popup falls back to the create-account popup rather than
					// ending the flow.
					case RCLoginPopup.Result.Close:
						showCreateAccountPopup();
						break;

				}
			});
		}

		/// <summary>
		/// Shows an alert with no title and an OK button; the given handler runs when the alert is
		/// dismissed.
		/// </summary>
		private void showErrorPopup(string message, RCAlertPopup.Handler handler)
		{
			rewardCenter.ShowAlertPopup(message, handler, String.Empty, "OK");
		}

		private void showPasswordForgotPopup()
		{
			rewardCenter.ShowForgotPasswordPopup (delegate(RCForgotPasswordPopup.Result result, string email) {
				switch (result) {
				case RCForgotPasswordPopup.Result.Submit:
					resetPassword(email);
					break;
				case RCForgotPasswordPopup.Result.Close:
					showLoginPopup();
					break;
				}
			});
		}

		private void createAccount(string email, string password)
		{
			GALROREL.I.Session.Register (email, password, delegate(AuthResponse response) {
				// Logs the attempt with error 0 on success and 1 on failure before branching.
				GALROREL.I.Analytics.TrackEvent("Create Account Attempt", new object[] { "error", response.IsSuccess ? 0 : 1, "source", "reward_center" });
				if (response.IsSuccess)
				{
					// Syncs the account balance before reporting success to the caller.
					GALROREL.I.Account.SyncBalance(BalanceUpdateVisual.ShowAnimated, 0.3f);
					setResult(Result.Success);
				}
				else
				{
					showErrorPopup(response.Error.Message, delegate
					{
						showCreateAccountPopup();
					});
				}
			});
		}

		private void login(string email, string password)
		{
			GALROREL.I.Session.Login (email, password, delegate(AuthResponse response) {
				if (response.IsSuccess)
				{
					GALROREL.I.Account.SyncBalance(BalanceUpdateVisual.ShowAnimated, 0.3f);
					setResult(Result.Success);
				}
				else
				{
					showErrorPopup(response.Error.Message, delegate
					{
						showLoginPopup();
					});
				}
			});
		}

		private void resetPassword(string email)
		{
			GALROREL.I.Account.ResetPassword (email, delegate(BooleanResultResponse response) {
				GALROREL.I.Analytics.TrackEvent("Reset Password Attempt", new object[] { "Error", response.IsSuccess ? 0 : 1 });
				if (response.IsSuccess) {
					// A successful reset also goes through the alert popup, with instructions, and
					// then returns to login.
					showErrorPopup("Please check your email for instructions on\nhow to reset your password.", delegate {
						showLoginPopup();
					});
				} else {
					showErrorPopup(response.Error.Message, delegate {
						showPasswordForgotPopup();
					});
				}
			});
		}

		/// <summary>
		/// With no handler, the result is dropped and the flow simply stops.
		/// </summary>
		private void setResult(Result result)
		{
			if (handler != null)
			{
				handler(result);
			}
		}
	}
}
