/*
 * Offers a close button and five topic buttons. Each button reports its own Result to the optional
 * handler, and the popup hides itself once the handler has run. The listeners are attached in
 * Start, so the buttons respond only after Unity has started the component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
	public class RCContactUsPopup : RCAbstractPopup 
	{
		/// <summary>
		/// Close is the first member, so a default value of this enum reads as Close.
		/// </summary>
		public enum Result
		{
			Close,
			GeneralQuestions,
			LostTokensOrRewardPoints,
			PrizeNotDelivered,
			GameCrash,
			Other
		}

		public delegate void Handler(RCContactUsPopup popup, Result result);
		
		[SerializeField]
		private Button closeButton;
		[SerializeField]
		private Button generalButton;
		[SerializeField]
		private Button lostButton;
		[SerializeField]
		private Button prizeNotDeliveredButton;
		[SerializeField]
		private Button gameCrashButton;
		[SerializeField]
		private Button otherButton;
		
		private Handler handler;
		
		public void Initialize(Handler handler = null)
		{
			this.handler = handler;
		}
		
		private void OnCloseButtonClicked()
		{
			setResult(Result.Close);
		}

		private void OnGeneralButtonClicked()
		{
			setResult(Result.GeneralQuestions);
		}

		private void OnLostButtonClicked()
		{
			setResult(Result.LostTokensOrRewardPoints);
		}

		private void OnPrizeNotDeliveredButtonClicked()
		{
			setResult(Result.PrizeNotDelivered);
		}

		private void OnGameCrashButtonClicked()
		{
			setResult(Result.GameCrash);
		}

		private void OnOtherButtonClicked()
		{
			setResult(Result.Other);
		}

		/// <summary>
		/// Calls the handler with this popup and the result, then hides. A null handler still hides
		/// the popup.
		/// </summary>
		private void setResult(Result result)
		{
			if (handler != null)
			{
				handler(this, result);
			}
			Hide();
		}
		
		/// <summary>
		/// Each button maps to one handler method. Adding a topic needs a new enum member, a button
		/// field, a method and a listener here.
		/// </summary>
		void Start () 
		{
			closeButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnCloseButtonClicked));
			generalButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnGeneralButtonClicked));
			lostButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnLostButtonClicked));
			prizeNotDeliveredButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnPrizeNotDeliveredButtonClicked));
			gameCrashButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnGameCrashButtonClicked));
			otherButton.onClick.AddListener(new UnityEngine.Events.UnityAction(OnOtherButtonClicked));
		}
	}
}
