/*
 * Wraps a number pad that asks for a PIN. When the pad reports a PIN, the popup passes it to the
 * handler with Result.Success, the only result defined, and hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPinPopup : SyreRia.AbstractPopup
{
    public enum Result { Success };

    public delegate void Handler(Result result, string pin);

    [SerializeField] private FONumPadView fONumPadView;

    private string pin;
    private Handler handler;

    public void Initialize(Handler handler)
    {
        this.handler = handler;
        fONumPadView.Initialize(setPin);
    }

    private void setPin(string pin)
    {
        setResult(Result.Success, pin);
    }

    private void setResult(Result result, string pin = null)
    {
        if (handler != null)
        {
            handler(result, pin);
        }
        Hide();
    }
}
