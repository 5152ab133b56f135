/*
 * Runs a login popup. The Login button validates the email and password before reporting them.
 * Forgot Password, Create Account and Close report at once with null credentials. Initialize
 * stores the reward and handler, fills the optional reward view, and clears the email error on
 * each email edit; Start wires the four buttons. Every outcome goes through setResult, which calls
 * the handler if one is set and then hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

using SyreRia;

public class RCLoginPopup : RCAbstractPopup
{
    /// <summary>
    /// Only Login carries the email and password to the handler; the other results pass null.
    /// </summary>
    public enum Result
    {
        Login,
        ForgotPassword,
        Close,
        CreateAccount
    }

    public delegate void Handler(RCLoginPopup popup, Result result, string email, string password);

    [SerializeField]
    private InputField emailInputField;

    [SerializeField]
    private InputField passwordInputField;

    [SerializeField]
    private Button loginButton;

    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private Button forgotButton;

    [SerializeField]
    private Button createAccountButton;

    [SerializeField]
    private RCRewardInfoView rewardInfoView;

    [SerializeField]
    private GameObject emailError;

    [SerializeField]
    private Image emailInputBackground;

    [SerializeField]
    private Image passwordInputBackground;

    [SerializeField]
    private Sprite errorInput;

    [SerializeField]
    private Sprite normalInput;

    private Reward reward;
    private Handler handler;

    public void Initialize(Reward reward, Handler handler = null)
    {
        this.reward = reward;
        this.handler = handler;

        if (rewardInfoView != null)
        {
            rewardInfoView.Initialize(reward, true);
        }

        emailInputField.onValueChanged.AddListener(OnTextEdit);
    }

    /// <summary>
    /// The email is checked first, and a failure stops there, so the password check only runs once
    /// the email is valid.
    /// </summary>
    private bool checkFields()
    {
        bool hasError = !ValidationHelper.IsEmail(emailInputField.text);
        setEmailErrorMessageActive(hasError);
        if (hasError)
        {
            return false;
        }

        // The password only needs to be non-empty; there is no minimum length here, unlike the
        // three-character rule for account creation.
        hasError = string.IsNullOrEmpty(passwordInputField.text);
        setPasswordMessageActive(hasError);
        if (hasError)
        {
            return false;
        }

        return true;
    }

    private void setEmailErrorMessageActive(bool value)
    {
        if (GALROREL.I.IsStore && GALROREL.I.Screens.CurrentOrientation == ScreenService.Orientation.Landscape)
        {
            emailInputBackground.sprite = value ? errorInput : normalInput;
        }
        else
        {
            emailError.SetActive(value);
        }
    }

    /// <summary>
    /// Only has an effect in landscape store mode, where the password field background shows the
    /// error state.
    /// </summary>
    private void setPasswordMessageActive(bool value)
    {
        if (GALROREL.I.IsStore && GALROREL.I.Screens.CurrentOrientation == ScreenService.Orientation.Landscape)
        {
            passwordInputBackground.sprite = value ? errorInput : normalInput;
        }
        else
        {

        }
    }

    /// <summary>
    /// An invalid field leaves the popup open and reports nothing.
    /// </summary>
    private void onLoginButtonClicked()
    {
        if (checkFields())
        {
            setResult(Result.Login, emailInputField.text, passwordInputField.text);
        }
    }

    private void onForgotButtonClicked()
    {
        setResult(Result.ForgotPassword, null, null);
    }

    private void onCloseButtonClicked()
    {
        setResult(Result.Close, null, null);
    }

    private void onCreateAccountButtonClicked()
    {
        setResult(Result.CreateAccount, null, null);
    }

    /// <summary>
    /// The handler is invoked before Hide; with a null handler the popup simply hides.
    /// </summary>
    private void setResult(Result result, string email = null, string password = null)
    {
        if (handler != null)
        {
            handler(this, result, email, password);
        }

        Hide();
    }

    /// <summary>
    /// Attached only to the email field in Initialize, so password edits leave the indicators as
    /// they are.
    /// </summary>
    private void OnTextEdit(string text)
    {
        emailError.SetActive(false);
    }

    /// <summary>
    /// Four buttons are wired here, each leading to one Result value.
    /// </summary>
    void Start()
    {
        loginButton.onClick.AddListener(onLoginButtonClicked);
        closeButton.onClick.AddListener(onCloseButtonClicked);
        forgotButton.onClick.AddListener(onForgotButtonClicked);
        createAccountButton.onClick.AddListener(onCreateAccountButtonClicked);
    }
}
