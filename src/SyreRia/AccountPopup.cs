/*
 * Account menu popup. It shows a shortened login email and, when a bonus applies, an app store
 * bonus panel, then reports the chosen action through one handler call before hiding itself.
 */
using System;

namespace SyreRia {
	using UnityEngine;
	using UnityEngine.UI;

	public class AccountPopup : AbstractPopup {
		#region Delegate Messages
		public delegate void Handler(Result result);
		#endregion

		#region Enums
		public enum Result{
			ClaimPrizeStatus,
			ChangeEmail,
			ChangePassword,
			LogOut,
			Close,
			AppStoreBonus
		}
		#endregion

		#region InspectorFields
		[SerializeField] private Text LoggedInAsText;
        [SerializeField] private AppStoreBonusPanel AppStoreBonusPanel;
		#endregion

		#region Fields
		private Handler handler;
		#endregion

		#region Interface
		/// <summary>
		/// The bonus panel is activated only when bonusCode is non-empty and the settings grant
		/// more than zero reward points or tokens; otherwise it keeps its scene state.
		/// </summary>
		public void Initialize(User user, string bonusCode, Handler handler){
			this.handler = handler;
			LoggedInAsText.text = "Logged in as: " + processEmail(user.Email);
            if (!string.IsNullOrEmpty (bonusCode)) {
                if (GALROREL.I.Settings.Settings.AppBonus.RewardPoints > 0 || GALROREL.I.Settings.Settings.AppBonus.Tokens > 0) {
                    AppStoreBonusPanel.gameObject.SetActive (true);
					AppStoreBonusPanel.Initialize (bonusCode, onAppStoreBonusButtonClicked);
                }
            }
		}
		#endregion

		#region Private
		private string processEmail(string email){
			if (email.Length > 26) {
				string[] emailParts = email.Split (new [] { '@' });

				string localPart = emailParts [0];
				string domain = emailParts [1];

				if (domain.Length < 22) {
					localPart = localPart.Substring (0, 22 - domain.Length) + "...";
					email = localPart + "@" + domain;
				} else {
					email = email.Substring (0, 22) + "...";
				}
			}
			return email;
		}
		#endregion

		#region UI Callbacks
		public void OnPrizeClaimStatusButtonClick(){
			resolve(Result.ClaimPrizeStatus);
		}

		public void OnChangeEmailButtonClick(){
			resolve(Result.ChangeEmail);
		}

		public void OnChangePasswordButtonClick(){
			resolve(Result.ChangePassword);
		}

		public void OnLogOutButtonClick(){
			resolve(Result.LogOut);
		}

		public void OnCloseButtonClick(){
			resolve(Result.Close);
		}

        private void onAppStoreBonusButtonClicked(){
            resolve(Result.AppStoreBonus);
        }
		#endregion

		#region Private 2
		/// <summary>
		/// The handler is optional, and the popup hides after it whatever the result.
		/// </summary>
		protected void resolve(Result result){
			if(handler != null){
				handler(result);
			}
			Hide();
		}
		#endregion

		#region Lifecycle
		protected override void Awake() {
			base.Awake();
		}
		#endregion
	}
}
