/*
 * Yes/no confirmation popup with caller-supplied message, title and button labels. Both buttons go
 * through setResult, which passes Result.Ok or Result.No to the optional handler and then hides
 * the popup through the panel, so every answer closes it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
	public class FOConfirmPopup : FOAbstractPopup
	{
		public delegate void Handler(Result result);
		public enum Result
		{
			Ok,
			No
		}

		[SerializeField]
		private Text messageText;
		[SerializeField]
		private Text titleText;
		[SerializeField]
		private Button okayButton;
		[SerializeField]
		private Button noButton;
        [SerializeField]
        private Text okButtonText;
        [SerializeField]
        private Text noButtonText;

		private Handler handler;

        /// <summary>
        /// Only the message and title have defaults; okText and noText are always written to the
        /// button labels, so the caller must supply both.
        /// </summary>
        public void Initialize(string text, string okText, string noText, Handler handler = null, string title = "Confirmation")
		{
			this.handler = handler;

			messageText.text = text;
			titleText.text = title;
            okButtonText.text = okText;
            noButtonText.text = noText;
        }

		private void onOkayButtonClicked()
		{
			setResult(Result.Ok);
		}

		private void onNoButtonClicked()
		{
			setResult(Result.No);
		}

		/// <summary>
		/// The handler is called before Hide, and Hide runs whether or not a handler was given.
		/// </summary>
		private void setResult(Result result)
		{
			if (handler != null)
			{
				handler(result);
			}
			Hide();
		}

		/// <summary>
		/// Listeners are added in Awake, which Unity runs once per instance, so each button gets
		/// exactly one listener however many times Initialize is called.
		/// </summary>
		void Awake()
		{
			okayButton.onClick.AddListener(onOkayButtonClicked);
			noButton.onClick.AddListener(onNoButtonClicked);
		}
	}
}
