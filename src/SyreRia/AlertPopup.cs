/*
 * Message popup with a configurable button label. Both OK and close call the optional handler once
 * and then hide the popup.
 */
namespace SyreRia {
	using UnityEngine;
	using UnityEngine.UI;

	public class AlertPopup : AbstractPopup {
		#region Delegate Messages
		public delegate void Handler();
		#endregion

		#region InspectorFields
		public Text AlertText;
		public Text ButtonText;
		#endregion

		#region Fields
		private Handler handler;
		#endregion

		#region Lifecycle
		protected override void Awake() {
			base.Awake();
		}
		#endregion

		#region Interface
		public void Initialize(string message, string okMessage, Handler handler) {
			this.handler = handler;
			AlertText.text = message;
			ButtonText.text = okMessage;
		}
		#endregion

		#region UI Callbacks
		public void OnOKButtonClicked() {
			resolve();
		} 

		public void OnCloseButtonClicked() {
			resolve();
		}
		#endregion

		#region Private 2
		/// <summary>
		/// The handler runs before Hide, so the popup has not been hidden yet when the callback
		/// fires.
		/// </summary>
		protected void resolve() {
			if (handler != null) {
				handler();
			}
			Hide();
		}
		#endregion
	}
}
