/*
 * Shows a message with a title and one confirm button. Initialize fills the three texts and keeps
 * an optional callback. A click on the button runs that callback and then asks the reward center
 * to hide the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreRia;

public class RCAlertPopup : RCAbstractPopup
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text alertText;
    [SerializeField]
    private Text okayButtonText;
    [SerializeField]
    private Button okayButton;

    public delegate void Handler();
    private Handler handler;

    public virtual void Initialize(string message, Handler handler = null, string title = "", string okMessage = "OK")
    {
        this.handler = handler;
        titleText.text = title;
        alertText.text = message;
        okayButtonText.text = okMessage;
    }

    private void onOkayButtonClicked()
    {
        setResult();
    }

    protected void setTitleTextActive(bool isActive)
    {
        titleText.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Subclasses use this for any button that dismisses the popup. It runs the stored callback if
    /// there is one, then hides, so a popup with a null handler still closes.
    /// </summary>
    protected void setResult()
    {
        if (handler != null)
        {
            handler();
        }
        Hide();
    }

    protected virtual void Start()
    {
        okayButton.onClick.AddListener(new UnityEngine.Events.UnityAction(onOkayButtonClicked));
    }
}
