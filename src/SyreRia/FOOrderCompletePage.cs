/*
 * Order-complete page that grants and shows the order reward and then asks for an email address.
 * Initialize picks one of three reward paths. Premium accounts get nothing and see zeros. Accounts
 * using credits as soft currency receive credits and reward points. Others receive tokens and
 * reward points. It then sets the tab and address texts, pre-fills the email and starts the
 * particle animation a frame later. Skip and Send go to a handler whose boolean return decides
 * whether the page hides.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace SyreRia
{
	public class FOOrderCompletePage : FOAbstractPage
	{
		public delegate bool Handler(Result result, string email);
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
		[SerializeField]
		private GameObject keepPlaying;
		[SerializeField]
		private GameObject tabStarted;
		[SerializeField]
		private GameObject pinCode;
		[SerializeField]
		private GameObject addressRequest;
		[SerializeField]
		private GameObject addressRequestForTab;
		[SerializeField]
		private GameObject creditView;
		[SerializeField]
		private Text earnCredits;

		private Handler handler;

		public void Initialize(int earnTokens, int earnCredits, int earnRps, string email, bool tabOpened, bool creditCardPin, Handler handler)
		{
			this.handler = handler;

			// Premium accounts are credited nothing; all three amounts are set to zero so the
			// later particle animation has nothing to show either.
			if (GALROREL.I.IsPremium)
			{
				keepPlaying.SetActive(false);
				earnView.SetEarns(0, 0);
				earnTokens = earnCredits = earnRps = 0;
			}
			else if(GALROREL.I.Account.CurrentSoftCurrency == Currency.CREDITS)
			{
				// Credits branch: credits and reward points go to the account, the earn view shows
				// only the reward points, and the credit amount is shown separately with comma
				// formatting.
				GALROREL.I.Account.AddCredits(earnCredits, BalanceUpdateVisual.ShowAnimated, 0.3f);
				GALROREL.I.Account.AddRewardPoints(earnRps, BalanceUpdateVisual.ShowAnimated, 0.3f);

				creditView.SetActive(true);
				this.earnCredits.text = TextUtils.FormatValueWithCommas(earnCredits, true);
				earnView.SetEarns(0, earnRps);
			}
			else
			{
				// Token branch: the earn view shows tokens and reward points, and both are added
				// to the account.
				keepPlaying.SetActive(true);
				earnView.SetEarns(earnTokens, earnRps);

				GALROREL.I.Account.AddTokens(earnTokens, BalanceUpdateVisual.ShowAnimated, 0.3f);
				GALROREL.I.Account.AddRewardPoints(earnRps, BalanceUpdateVisual.ShowAnimated, 0.3f);
			}

			setTexts(tabOpened, creditCardPin);

            if (!string.IsNullOrEmpty(email))
            {
                emailInputField.text = email;
            }

			// Gets the amounts as adjusted by the branch above, so premium accounts animate zeros.
			StartCoroutine(animateParticles(earnTokens, earnRps, earnCredits));
		}

		/// <summary>
		/// Waits until the end of the frame before reading the earn view's icon positions for the
		/// particle targets.
		/// </summary>
		private IEnumerator animateParticles(int earnTokens, int earnRps, int earnCredits)
		{
			yield return new WaitForEndOfFrame();
			GALROREL.I.Animations.MoveParticles(earnTokens, earnRps, earnCredits,
				transform, earnView.TokenIconPosition, earnView.RpIconPosition, earnView.CreditIconPosition);
		}

		/// <summary>
		/// An open tab shows the tab-started and tab-address texts, and the PIN text only when
		/// creditCardPin is also true; a closed tab shows only the plain address request.
		/// </summary>
		private void setTexts(bool tabOpened, bool creditCardPin)
		{
			tabStarted.SetActive(tabOpened);
			pinCode.SetActive(tabOpened && creditCardPin);
			addressRequest.SetActive(!tabOpened);
			addressRequestForTab.SetActive(tabOpened);
		}

		/// <summary>
		/// Rejects a null field value and anything ValidationHelper.IsEmail refuses.
		/// </summary>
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
				// An invalid address is reported as WrongEmail with a null email, and the handler
				// can return false to keep the page open for another try.
				setResult(Result.WrongEmail);
			}
		}

		/// <summary>
		/// Without a handler the page always hides; otherwise the handler's return value decides.
		/// </summary>
		private void setResult(Result result, string email = null)
		{
			bool hide = true;
			if (handler != null)
			{
				hide = handler(result, email);
			}

			if (hide)
			{
				Hide();
			}
		}

		void Start()
		{
			skipButton.onClick.AddListener(onSkipButtonClicked);
			sendButton.onClick.AddListener(onSendButtonClicked);
		}
	}
}
