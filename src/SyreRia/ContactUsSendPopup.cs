/*
 * Collects an email address and free-text details for a support request under a given subject,
 * then reports Send or Close to the caller. Send goes ahead only when both checks pass, email
 * first. A failed check starts a coroutine that shows its error marker for a few seconds and keeps
 * the popup open. On success it records an analytics event with the subject text before passing
 * the email and details to the handler. Close also passes the current field contents.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace SyreRia
{
public class ContactUsSendPopup : AbstractPopup {
	public delegate void Handler( Result result, string email, string details );

	public enum Result{
		Close,
		Send
	}

	protected enum ErrorType {
		Email,
		Detail
	}
	

	[SerializeField] Button closeButton;
	[SerializeField] Button sendButton;
	
	[SerializeField] Text subjectText;
    [SerializeField] Text prizeDeliveryInfoText;
	[SerializeField] InputField emailInputField;
	[SerializeField] InputField detailInputField;

	[SerializeField] GameObject emailError;
	[SerializeField] GameObject detailError;

	Handler handler;
	string subject;
	

	public void Initialize(string subject, SupportService.SubjectType subjectType, string email = null, Handler handler = null) {
		this.handler = handler;
		this.subject = subject;
		subjectText.text = subject;
        // The prize delivery note appears only for the PRIZE_NOT_DELIVERED subject type.
        prizeDeliveryInfoText.gameObject.SetActive(subjectType == SupportService.SubjectType.PRIZE_NOT_DELIVERED);
        if (!string.IsNullOrEmpty(email))
        {
            emailInputField.text = email;
        }
	}

	bool validateEmail(){
		var input = emailInputField.text;
		if( input == null || ! ValidationHelper.IsEmail(input) ){
			StartCoroutine( showWarning(ErrorType.Email) );
			return false;
		}
		return true;		
	}
	bool validateDetail(){
		var input = detailInputField.text;
		// Details under 10 characters fail, e.g. "help me" (7). When detailError is not assigned
		// this check is skipped and any length passes.
		if( input.Length < 10 && detailError != null ) {
			StartCoroutine( showWarning(ErrorType.Detail) );
			return false;
		}
		return true;		
	}

	protected IEnumerator showWarning( ErrorType error ){
		switch(error){
		case(ErrorType.Email):
			emailError.SetActive(true);
			yield return new WaitForSeconds(3f);
			emailError.SetActive(false);
			break;
		case(ErrorType.Detail):
			detailError.SetActive(true);
			yield return new WaitForSeconds(1.5f);
			detailError.SetActive(false);
			break;
		}
	}

	void OnCloseButtonClicked(){
		setResult( Result.Close, emailInputField.text, detailInputField.text );
	}
	void OnSendButtonClicked(){ 
		// && short-circuits, so a bad email shows only the email warning and the detail check does
		// not run.
		if( validateEmail()&& validateDetail() ){
			GALROREL.I.Analytics.TrackEvent( "Contact Us Submission",
				"type", subjectText.text
			);
			setResult( Result.Send, emailInputField.text, detailInputField.text );
		}
	}

	void setResult( Result result, string email, string details ) {
		if( handler != null ) {
			handler( result, email, details );
		}
		Hide();
	}

	void Start(){
		closeButton.onClick.AddListener(OnCloseButtonClicked);
		sendButton.onClick.AddListener(OnSendButtonClicked);
	}
}
}
