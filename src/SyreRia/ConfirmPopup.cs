/*
 * Shows a message with caller-chosen OK and Cancel labels and reports through the Handler from
 * Initialize which button, or the close control, was used. Initialize only ever hides the title,
 * so a reused instance keeps it hidden after one call with isTitleShown false.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
public class ConfirmPopup : AbstractPopup {
	public enum Result {
		Ok, Cancel, Close
	}
    public Text OkText;
    public Text CancelText;
    public Text MessageText;
    public GameObject title;  
    private Handler handler;

	public delegate void Handler( Result result );

	public void Initialize(string message, string okMessage, string cancelMessage, Handler handler, bool isTitleShown = true){
		this.handler = handler;
        this.MessageText.text = message;
        this.OkText.text = okMessage;
        this.CancelText.text = cancelMessage;
        if(!isTitleShown)
        {
            this.title.SetActive(false);
        }

	}

    public void OnOkButtonClicked()
    {
		resolve( Result.Ok );

	}

    public void OnCancelButtonClicked()
    {
		resolve( Result.Cancel );

	}

    public void OnCloseButtonClicked()
    {
		resolve( Result.Close );

	}

    protected void resolve(Result result){
		if( handler != null ){
			handler( result );
		}
		Hide();
	}

}
}
