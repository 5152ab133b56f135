/*
 * Runs a sign-up popup. Initialize stores the reward and the result handler. It also makes any
 * edit in the three input fields clear the error indicators, and fills the optional reward view.
 * Start wires the buttons. Create-account checks email, password and confirmation in order and
 * stops at the first failure, while login and close report at once. Every outcome goes through
 * setResult, which calls the handler if one is set and then hides the popup. Errors show as
 * swapped input background sprites when IsStore is set in landscape orientation, and as separate
 * error objects otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

using SyreRia;

public class RCCreateAccountPopup : RCAbstractPopup
{

    /// <summary>
    /// Outcome passed to the handler. Only CreateAccount carries the email and password; Login and
    /// Close pass null for both.
    /// </summary>
    public enum Result
    {
        Close,
        CreateAccount,
        Login
    }

    /// <summary>
    /// Callback fired once per closing action, before the popup hides.
    /// </summary>
    public delegate void Handler(
        RCCreateAccountPopup popup,
        Result result,
        string email,
        string password
        );

    [SerializeField]
    private InputField emailInputField;

    [SerializeField]
    private InputField passwordInputField;

    [SerializeField]
    private InputField passwordConfirmInputField;

    [SerializeField]
    private Button createAccountButton;

    [SerializeField]
    private Button loginButton;

    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private RCRewardInfoView rewardInfoView;

    [SerializeField]
    private GameObject passwordMatchError;

    [SerializeField]
    private GameObject emailError;

    [SerializeField]
    private GameObject passwordError;

    [SerializeField]
    private Image emailInputBackground;

    [SerializeField]
    private Image passwordInputBackground;

    [SerializeField]
    private Image confirmPasswordInputBackground;

    /// <summary>
    /// Background sprite used for a field that fails validation in the landscape store layout;
    /// normalInput restores the field.
    /// </summary>
    [SerializeField]
    private Sprite errorInput;

    [SerializeField]
    private Sprite normalInput;

    private Reward reward;
    private Handler handler;

    /// <summary>
    /// Must run before the user types, since it attaches the edit listeners. The handler may be
    /// null, in which case each result only hides the popup.
    /// </summary>
    public void Initialize(Reward reward, Handler handler = null)
    {
        this.reward = reward;
        this.handler = handler;

        emailInputField.onValueChanged.AddListener(OnTextEdit);
        passwordInputField.onValueChanged.AddListener(OnTextEdit);
        passwordConfirmInputField.onValueChanged.AddListener(OnTextEdit);

        // The reward view is optional in the prefab, so it is only filled when assigned.
        if (rewardInfoView != null)
        {
            rewardInfoView.Initialize(reward, true);
        }
    }

    /// <summary>
    /// Returns false at the first failing check, so only one error shows at a time. For example, a
    /// bad email with mismatched passwords shows only the email error. Each check that passes
    /// clears its own indicator before the next check runs.
    /// </summary>
    private bool checkFields()
    {
        bool hasError = !ValidationHelper.IsEmail(emailInputField.text);
        setEmailErrorMessageActive(hasError);
        if (hasError)
        {
            return false;
        }

        // The password needs at least three characters: "ab" fails and "abc" passes.
        hasError = (string.IsNullOrEmpty(passwordInputField.text)) || passwordInputField.text.Length < 3;
        setPasswordErrorMessageActive(hasError);
        if (hasError)
        {
            return false;
        }

        // The confirmation must be non-empty and match the password exactly, including case.
        hasError = (string.IsNullOrEmpty(passwordConfirmInputField.text)) || passwordInputField.text != passwordConfirmInputField.text;
        setConfirmPasswordErrorMessageActive(hasError);
        if (hasError)
        {
            return false;
        }

        return true;
    }

    private void setEmailErrorMessageActive(bool value)
    {
        // In landscape store mode the field background marks the error; otherwise a separate error
        // object is toggled. The other two setters use the same layout test.
        if (GALROREL.I.IsStore && GALROREL.I.Screens.CurrentOrientation == ScreenService.Orientation.Landscape)
        {
            emailInputBackground.sprite = value ? errorInput : normalInput;
        }
        else
        {
            emailError.SetActive(value);
        }
    }

    private void setPasswordErrorMessageActive(bool value)
    {
        if (GALROREL.I.IsStore && GALROREL.I.Screens.CurrentOrientation == ScreenService.Orientation.Landscape)
        {
            passwordInputBackground.sprite = value ? errorInput : normalInput;
        }
        else
        {
            passwordError.SetActive(value);
        }
    }

    private void setConfirmPasswordErrorMessageActive(bool value)
    {
        if (GALROREL.I.IsStore && GALROREL.I.Screens.CurrentOrientation == ScreenService.Orientation.Landscape)
        {
            confirmPasswordInputBackground.sprite = value ? errorInput : normalInput;
        }
        else
        {
            passwordMatchError.SetActive(value);
        }
    }

    /// <summary>
    /// An edit in any of the three fields clears all error indicators, not only the edited field's.
    /// The text argument is not used.
    /// </summary>
    private void OnTextEdit(string text)
    {
        if (GALROREL.I.IsStore && GALROREL.I.Screens.CurrentOrientation == ScreenService.Orientation.Landscape)
        {
            emailInputBackground.sprite = normalInput;
            passwordInputBackground.sprite = normalInput;
            confirmPasswordInputBackground.sprite = normalInput;
        }
        else
        {
            passwordMatchError.SetActive(false);
            emailError.SetActive(false);
            passwordError.SetActive(false);
        }
    }

    /// <summary>
    /// While validation fails, nothing is reported and the popup stays open.
    /// </summary>
    private void onCreateAccountButtonClicked()
    {
        if (checkFields())
        {
            setResult(Result.CreateAccount, emailInputField.text, passwordInputField.text);
        }
    }

    private void onLoginButtonClicked()
    {
        setResult(Result.Login, null, null);
    }

    private void onCloseButtonClicked()
    {
        setResult(Result.Close, null, null);
    }

    /// <summary>
    /// The handler runs before Hide, so the field values are still intact when it reads them.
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
    /// Buttons are wired here rather than in Initialize. Without a handler, a click only hides the
    /// popup.
    /// </summary>
    void Start()
    {
        createAccountButton.onClick.AddListener(onCreateAccountButtonClicked);
        loginButton.onClick.AddListener(onLoginButtonClicked);
        closeButton.onClick.AddListener(onCloseButtonClicked);
    }
}
