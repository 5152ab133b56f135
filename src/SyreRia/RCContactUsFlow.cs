/*
 * Runs the contact-us sequence: a topic list popup, then a send popup for the chosen topic, then a
 * support request. Closing the send popup returns to the topic list, and closing the topic list
 * ends the flow with Cancel. The send popup's email field is prefilled from a connected non-guest
 * account. Whatever email the user leaves in that field is the one that gets sent.
 */
namespace SyreRia
{
	public class RCContactUsFlow : RCAbstractFlow
	{
		public enum Result
		{
			Success,
			Cancel
		}

		public delegate void Handler(Result result);
		
		private RewardCenterPopup rewardCenter;
		private Handler handler;
		
		private string email;

		public RCContactUsFlow(RewardCenterPopup rewardCenter, Handler handler = null)
		{
			this.rewardCenter = rewardCenter;
			this.handler = handler;

			// The email stays null when there is no session or when the account is a guest.
			if (GALROREL.I.Session.HasSession && !GALROREL.I.Session.ConnectedAccount.IsGuest) email = GALROREL.I.Session.ConnectedAccount.Email;
		}

		public override void Start()
		{
			showContactUsPopup();
		}

		private void showContactUsPopup()
		{
			rewardCenter.ShowContactUsPopup(delegate (RCContactUsPopup popup, RCContactUsPopup.Result result) {
				switch (result)
				{
					case RCContactUsPopup.Result.GeneralQuestions:
						// Each topic passes a display subject and its matching support subject
						// type to the same send popup.
						showSendFeedbackPopup("General Questions or Comments", SupportService.SubjectType.GENERAL_QUESTIONS);
						break;
					case RCContactUsPopup.Result.LostTokensOrRewardPoints:
						showSendFeedbackPopup("Lost Tokens or Reward Points", SupportService.SubjectType.LOST_TOKENS_RP);
						break;
					case RCContactUsPopup.Result.PrizeNotDelivered:
		                showSendFeedbackPopup("Prize Not Delivered", SupportService.SubjectType.PRIZE_NOT_DELIVERED);
						break;
					case RCContactUsPopup.Result.GameCrash:
						showSendFeedbackPopup("Game Crash or Error", SupportService.SubjectType.GAME_CRASH);
						break;
					case RCContactUsPopup.Result.Other:
						showSendFeedbackPopup("Other", SupportService.SubjectType.OTHER);
						break;
					case RCContactUsPopup.Result.Close:
						setResult(Result.Cancel);
						break;
				}
			});
		}

		private void showSendFeedbackPopup(string subject, SupportService.SubjectType subjectType)
		{
			rewardCenter.ShowContactUsSendPopup(subject, subjectType, email, delegate (RCContactUsSendPopup popup, RCContactUsSendPopup.Result result, string newEmail, string details)
			{
				switch (result)
				{
					case RCContactUsSendPopup.Result.Close:
						showContactUsPopup();
						break;
					case RCContactUsSendPopup.Result.Send:
						// Sends the email typed in the popup, not the stored prefilled one.
						sendFeedback(newEmail, subjectType, details);
						break;
				}
			});
		}

		private void sendFeedback(string email, SupportService.SubjectType subject, string details)
		{
			GALROREL.I.Support.Send(email, subject, details, delegate (BooleanResultResponse response) {
				// A failed send also ends the flow, reporting Cancel rather than returning to any
				// popup.
				if (response.IsSuccess)
				{
					setResult(Result.Success);
				}
				else
				{
					setResult(Result.Cancel);
				}		                
			});
		}
		
		private void setResult(Result result)
		{
			if (handler != null)
			{
				handler(result);
			}
		}
	}
}
