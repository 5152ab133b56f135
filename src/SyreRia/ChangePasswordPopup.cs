/*
 * Form for changing the password. Update checks the current password, then the new one, then the
 * confirmation, and flashes a three-second error for the first failure. Only a full pass reports
 * Change, and Close reports nulls. The handler runs before the popup hides.
 */
namespace SyreRia {
	using System.Collections;
	using UnityEngine;
	using UnityEngine.UI;

	public class ChangePasswordPopup : AbstractPopup {

		protected enum ErrorType {
			PasswordLength,
			PasswordMatch,
			PasswordOldLength,
		}

		#region Delegate Messages
		public delegate void Handler(Result result, string newPassword, string oldPassword);
		#endregion

		#region Enums
		public enum Result {
			Change,
			Close
		}
		#endregion

		#region InspectorFields
		public InputField CurrentPasswordInput;
		public InputField NewPasswordInput;
		public InputField ConfirmNewPasswordInput;
		public Button UpdatePasswordButton;
		public GameObject PasswordError;
		public GameObject PasswordOldError;
		public GameObject PasswordMatchError;
		#endregion

		#region Fields
		private Handler handler;
		#endregion

		#region Interface
		public void Initialize(Handler handler) {
			this.handler = handler;
		}
		#endregion

		#region Validation
		/// <summary>
		/// Each password needs at least 3 characters. A new "abcd" with confirmation "abce" passes
		/// the length checks but fails the match, so PasswordMatchError shows. An old password of
		/// "ab" stops at the first check whatever the other fields hold.
		/// </summary>
		protected bool validate() {
			string oldPassword = CurrentPasswordInput.text;
			string newPassword = NewPasswordInput.text;
			string newPasswordRepeat = ConfirmNewPasswordInput.text;

			if (oldPassword == null || oldPassword.Length < 3) {
				StartCoroutine (showWarning (ErrorType.PasswordOldLength));
				return false;
			}
			if (newPassword == null || newPasswordRepeat == null || newPassword.Length < 3) {
				StartCoroutine (showWarning (ErrorType.PasswordLength));
				return false;
			}
			if (newPasswordRepeat.Length < 3 || newPassword != newPasswordRepeat) {
				StartCoroutine (showWarning (ErrorType.PasswordMatch));
				return false;
			}
			return true;
		}
		#endregion

		#region Private 2
		/// <summary>
		/// The new password comes first and the old one second, matching the Handler parameter
		/// order.
		/// </summary>
		protected void resolve(Result result, string newPassword = null, string oldPassword = null) {
			if(handler != null){
				handler(result, newPassword, oldPassword);
			}			
			Hide();
		}
		#endregion

		#region UI Callbacks
		public void OnUpdateButtonClicked() {
			if (validate()) {
				resolve(Result.Change, NewPasswordInput.text, CurrentPasswordInput.text);
			}
		}

		public void OnCloseButtonClicked() {
			resolve(Result.Close, null, null);
		}
		#endregion

		#region Useful Methods
		/// <summary>
		/// Any type other than the two length errors shows the match error; each error object stays
		/// visible for 3 s.
		/// </summary>
		protected IEnumerator showWarning(ErrorType error) {
			if (error == ErrorType.PasswordOldLength) {
				PasswordOldError.SetActive (true);
				yield return new WaitForSeconds (3.0f);
				PasswordOldError.SetActive (false);
			} else if (error == ErrorType.PasswordLength) {
				PasswordError.SetActive (true);
				yield return new WaitForSeconds (3.0f);
				PasswordError.SetActive (false);
			} else {
				PasswordMatchError.SetActive (true);
				yield return new WaitForSeconds (3.0f);
				PasswordMatchError.SetActive (false);
			}
		}
		#endregion
	}
}
