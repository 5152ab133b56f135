/*
 * Shows a message popup with a title and one Okay button. Initialize fills the texts and stores an
 * optional callback. Clicking Okay runs that callback, if any, and then hides the popup through
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
	public class FOAlertPopup : FOAbstractPopup
	{
		public delegate void Handler();

		[SerializeField]
		private Text alertText;
		[SerializeField]
		private Text titleText;
		[SerializeField]
		private Button okayButton;

		private Handler handler;

		public void Initialize(string text, Handler handler = null, string title = "Alert")
		{
			this.handler = handler;

			alertText.text = text;
			titleText.text = title;
		}


		private void onOkayButtonClicked()
		{
			setResult();
		}

		/// <summary>
		/// The handler runs before Hide, so it still sees this popup in its shown state; a null
		/// handler just closes the popup.
		/// </summary>
		private void setResult()
		{
			if (handler != null)
			{
				handler();
			}
			Hide();
		}

		void Awake()
		{
			okayButton.onClick.AddListener(onOkayButtonClicked);
		}
	}
}
