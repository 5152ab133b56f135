/*
 * An alert popup with an extra close button that dismisses it the same way the confirm button
 * does.
 */
using UnityEngine;
using UnityEngine.UI;

public class RCAlertStoreLandscapePopup : RCAlertPopup
{
    [SerializeField]
    private Button closeButton;

    private Handler handler;

    public override void Initialize(string message, Handler handler = null, string title = "", string okMessage = "OK")
    {
        base.Initialize(message, handler, title, okMessage);
        // A null or empty title hides the whole title object instead of leaving an empty row.
        setTitleTextActive(!string.IsNullOrEmpty(title));
    }

    private void onCloseButtonClicked()
    {
        setResult();
    }

    protected override void Start()
    {
        base.Start();
        closeButton.onClick.AddListener(new UnityEngine.Events.UnityAction(onCloseButtonClicked));
    }
}
