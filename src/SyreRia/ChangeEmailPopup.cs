/*
 * Form for changing the account email, with the password. Update validates the inputs and flashes
 * a three-second error for the first failure; only a full pass reports Change with the typed
 * values. Close and ForgotPassword report without validating. The handler runs before the popup
 * hides.
 */
namespace SyreRia {
	using System.Collections;
	using UnityEngine;
	using UnityEngine.UI;

	public class ChangeEmailPopup : AbstractPopup {

		protected enum ErrorType {
			Email,
			Password
		}

		#region Delegate Messages
		public delegate void Handler(Result result, string email, string password);
		#endregion

		#region Enums
		public enum Result {
			Change,
			Close,
			ForgotPassword
		}
		#endregion

		#region InspectorFields
		public InputField EmailInput;
		public InputField PasswordInput;
		public Button UpdateEmailButton;
		public GameObject EmailError;
		public GameObject PasswordError;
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
		/// The email is checked first, so with both fields invalid only the email error shows. The
		/// password rule needs at least 3 characters ("ab" fails, "abc" passes) and applies only
		/// when a PasswordError object is assigned.
		/// </summary>
		protected bool validate() {
			string email = EmailInput.text;
			string password = PasswordInput.text;

			if (email == null || !ValidationHelper.IsEmail(email)) {
				StartCoroutine (showWarning (ErrorType.Email));
				return false;
			}

			if (PasswordError != null) {
				if (password == null || password.Length < 3) {
					StartCoroutine (showWarning (ErrorType.Password));
					return false;
				}
			}		
			return true;
		}
		#endregion

		#region Private 2
		protected void resolve(Result result, string email = null, string password = null) {
			if(handler != null){
				handler(result, email, password);
			}			
			Hide();
		}
		#endregion

		#region Useful Methods
		protected IEnumerator showWarning(ErrorType error) {
			if (error == ErrorType.Email) {
				EmailError.SetActive (true);
				yield return new WaitForSeconds (3.0f);
				EmailError.SetActive (false);
			} else if (error == ErrorType.Password) {
				PasswordError.SetActive (true);
				yield return new WaitForSeconds (3.0f);
				PasswordError.SetActive (false);
			}
		}
		#endregion

		#region UI Callbacks
		public void OnUpdateButtonClicked() {
			if (validate()) {
				resolve(Result.Change, EmailInput.text, PasswordInput.text);
			}
		}

		public void OnCloseButtonClicked() {
			resolve(Result.Close, email: null, password: null);
		}

		/// <summary>
		/// Passes the typed email without validation, so it may be empty, and no password.
		/// </summary>
		public void OnForgotPasswordButtonClicked() {
			resolve(Result.ForgotPassword, EmailInput.text);
		}
		#endregion
	}
}
