/*
 * Popup that shows the tokens and reward points earned and asks for an email address. Unlike the
 * order-complete page, it only displays the amounts and credits nothing to the account. Its
 * handler returns nothing, so Send, Skip and WrongEmail all close the popup after the handler
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
	public class FOOrderCompletePopup : FOAbstractPopup
	{
		public delegate void Handler(Result result, string email);
		public enum Result
		{
			Send,
			Skip,
			WrongEmail
		}

		[SerializeField]
		private EarnView earnView;
		[SerializeField]
		private Button skipButton;
		[SerializeField]
		private Button sendButton;
		[SerializeField]
		private InputField emailInputField;

		private Handler handler;

		public void Initialize(int earnTokens, int earnRps, string email, Handler handler)
		{
			this.handler = handler;

			earnView.SetEarns(earnTokens, earnRps);

            // Pre-fills the field only for a non-empty address; otherwise the field keeps its
            // current text.
            if (!string.IsNullOrEmpty(email))
            {
                emailInputField.text = email;
            }
		}

		protected bool validate()
		{
			string email = emailInputField.text;
			if (email == null || !ValidationHelper.IsEmail(email))
			{
				return false;
			}

			return true;
		}


		private void onSkipButtonClicked()
		{
			setResult(Result.Skip);
		}

		private void onSendButtonClicked()
		{
			if (validate())
			{
				setResult(Result.Send, emailInputField.text);
			}
			else
			{
				// A failed check reports WrongEmail with a null email, and the popup still hides
				// afterwards.
				setResult(Result.WrongEmail);
			}
		}

		private void setResult(Result result, string email = null)
		{
			if (handler != null)
			{
				handler(result, email);
			}
			Hide();
		}

		void Start()
		{
			skipButton.onClick.AddListener(onSkipButtonClicked);
			sendButton.onClick.AddListener(onSendButtonClicked);
		}
	}
}
