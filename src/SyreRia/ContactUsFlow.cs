/*
 * Runs the contact-us dialogue: a subject menu popup, then a send popup for the chosen subject,
 * then a support request, reporting Success or Cancel to an optional handler. Closing the send
 * popup returns to the subject menu rather than ending the flow. So the caller hears back only
 * after a send attempt or after closing the menu. The email used to prefill the form is read once,
 * at construction.
 */
namespace SyreRia
{
	using SubjectType = SyreRia.SupportService.SubjectType;

	public class ContactUsFlow : AbstractFlow
	{
		public delegate void Handler( Result result );

		public enum Result
		{
			Success,
			Cancel
		}

		private Handler handler;
		private string email;


		// Constructors.
		public ContactUsFlow( Handler handler = null )
		{
			this.handler = handler;

			// Without a session, or for a guest account, email stays null and the send popup gets
			// no prefill. Because it is read only here, an account change after construction is
			// not picked up.
			if ( GALROREL.I.Session.HasSession && GALROREL.I.Session.ConnectedAccount.IsGuest == false )
				this.email = GALROREL.I.Session.ConnectedAccount.Email;
		}

		// Public methods.
		public override void Start( bool restore )
		{
			showContactUsPopup();
		}

		public override void Terminate() {}

		// Private methods.
		private void showContactUsPopup()
		{
			GALROREL.I.Popups.ShowContactUsPopup( delegate( ContactUsPopup.Result result )
			{
				switch ( result )
				{
					case ContactUsPopup.Result.GeneralQuestions:			showSendFeedbackPopup( "General Questions or Comments", SubjectType.GENERAL_QUESTIONS ); 		break;
					case ContactUsPopup.Result.LostTokensOrRewardPoints:	showSendFeedbackPopup( "Lost Tokens or Reward Points", SubjectType.LOST_TOKENS_RP ); 			break;
					case ContactUsPopup.Result.PrizeNotDelivered:			showSendFeedbackPopup( "Prize Not Delivered", SubjectType.PRIZE_NOT_DELIVERED ); 				break;
					case ContactUsPopup.Result.GameCrash:					showSendFeedbackPopup( "Game Crash or Error", SubjectType.GAME_CRASH ); 						break;
					case ContactUsPopup.Result.Other:						showSendFeedbackPopup( "Other", SubjectType.OTHER ); 											break;

					case ContactUsPopup.Result.Close: 						setResult( Result.Cancel );													break;
				}
			} );
		}

		private void showSendFeedbackPopup( string subject, SubjectType subjectType )
		{
			GALROREL.I.Popups.ShowContactUsSendPopup( subject, subjectType, this.email, delegate( ContactUsSendPopup.Result result, string newEmail, string details )
			{
				switch ( result )
				{
					case ContactUsSendPopup.Result.Close:		showContactUsPopup();								break;
					// The email typed into the send popup is what gets sent, not the stored field.
					// The field is not updated, so reopening the form after a close shows the
					// original prefill again.
					case ContactUsSendPopup.Result.Send:		sendFeedback( newEmail, subjectType, details );		break;
				}
			} );
		}

		private void sendFeedback( string email, SubjectType subject, string details )
		{
			GALROREL.I.Support.Send( email, subject, details, delegate( BooleanResultResponse response )
			{
				// A failed send reports Cancel, the same result as closing the menu, so the
				// handler cannot tell the two apart.
				if ( response.IsSuccess )
					setResult( Result.Success );
				else
					setResult( Result.Cancel );
			} );
		}

		private void setResult( Result result )
		{
			if ( handler != null )
				handler( result );
		}
	}
}
