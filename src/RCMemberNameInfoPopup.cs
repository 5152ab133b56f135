/*
 * Asks only for a winner's name in a reward detail popup, prefilled from the connected account,
 * and reports Close, or Claim with the name, through the handler. Claim is refused while the name
 * is empty; the error shows as an input sprite in the store landscape layout, otherwise as a
 * message object.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreRia;

public class RCMemberNameInfoPopup : RCRewardDetailPopup
{
    public enum Result
    {
        Close,
        Claim,
    }

    /// <summary>
    /// Close always passes an empty string; Claim passes the entered name.
    /// </summary>
    public delegate void Handler(RCMemberNameInfoPopup popup, Result result, string name="");

    [SerializeField]
    Button closeButton;
    [SerializeField]
    Button claimButton;

    [SerializeField]
    InputField nameField;

    [SerializeField]
    GameObject errorMessage;

    [SerializeField]
    Image inputBackground;
    [SerializeField]
    Sprite errorInput;
    [SerializeField]
    Sprite normalInput;

    Handler handler;

    public RCMemberNameInfoPopup()
    {
    }

    public void Initialize(Reward reward, Handler handler = null)
    {
        this.Initialize(reward, true);
        this.handler = handler;

        this.fillFields();
    }

    private void fillFields()
    {
        User user = GALROREL.I.Session.ConnectedAccount;
        if (user == null)
        {
            return;
        }

        // A null FullName becomes an empty string, so the field is cleared rather than keeping its
        // previous text.
        this.nameField.text = user.FullName != null ? user.FullName : string.Empty;
    }

    private bool checkFields()
    {
        bool hasError = false;

        if (string.IsNullOrEmpty(this.nameField.text))
        {
            hasError = true;
        }

        return !hasError;
    }

    private void setErrorMessageActive(bool value)
    {
        if (GALROREL.I.IsStore && GALROREL.I.Screens.CurrentOrientation == ScreenService.Orientation.Landscape)//landscape
        {
            this.inputBackground.sprite = value ? this.errorInput : this.normalInput;
        }
        else
        {
            this.errorMessage.SetActive(value);
        }
    }

    private void onCloseButtonClicked()
    {
        this.setResult(Result.Close, string.Empty);
    }

    /// <summary>
    /// The error is only ever switched on here. It stays visible while the user edits, and a valid
    /// claim hides the popup instead of clearing it.
    /// </summary>
    private void onClaimButtonClicked()
    {
        bool isValid = this.checkFields();
        if (isValid)
        {
            this.setResult(Result.Claim, this.nameField.text);
        }
        else
        {
            this.setErrorMessageActive(true);
        }
    }

    private void setResult(Result result, string name = "")
    {
        if (this.handler != null)
        {
            this.handler(this, result, name);
        }

        this.Hide();
    }

    private void Start()
    {
        this.closeButton.onClick.AddListener(this.onCloseButtonClicked);
        this.claimButton.onClick.AddListener(this.onClaimButtonClicked);
    }
}
