/*
 * Collects a reward winner's details (name, address lines, city, zip, state, country, phone) in a
 * popup built on the reward detail popup, and hands them to a caller-supplied callback. Initialize
 * stores three require flags that gate every later step: createFormFields shows the matching
 * sections, fillFields prefills them from a User and then from an earlier RewardMemberInfo, and
 * checkFields validates only those sections. setErrorMessageActive picks one of two kinds of error
 * feedback. In the store build in landscape each failing input gets an error sprite; otherwise one
 * shared error message is toggled. Every button ends in setResult, which calls the handler and
 * then hides the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SyreRia;

public class RCMemberInfoPopup : RCRewardDetailPopup
{
    public enum Result
    {
        Close,
        Back,
        Claim,
    }

    /// <summary>
    /// Names the inputs that setErrorMessageActive can flag; Country has no background image, so in
    /// landscape flagging it changes nothing on screen.
    /// </summary>
    public enum ErrorTarget
    {
        Name,
        Address,
        ZipCode,
        State,
        City,
        Country,
		Phone
    }

    /// <summary>
    /// Receives the popup, the button that ended it and, only for Claim, the collected info; Close
    /// and Back pass null.
    /// </summary>
    public delegate void Handler(RCMemberInfoPopup popup, Result result, RewardMemberInfo memberInfo);

    [SerializeField]
    Button closeButton;
    [SerializeField]
    Button backButton;
    [SerializeField]
    Button claimButton;

    [SerializeField]
    InputField nameField;
    [SerializeField]
    InputField address1Field;
    [SerializeField]
    InputField address2Field;
    [SerializeField]
    InputField phoneField;
    [SerializeField]
    InputField cityField;
    [SerializeField]
    InputField zipCodeField;
    [SerializeField]
    InputField countryField;
    [SerializeField]
    InputField stateField;

    [SerializeField]
    GameObject nameContainer;
    [SerializeField]
    GameObject phoneContainer;
    [SerializeField]
    GameObject addressContainer;

    [SerializeField]
    GameObject errorMessage;
    
    [SerializeField]
    Text pageTitle;
    [SerializeField]
    Text infoTitle;
    [SerializeField]
    GameObject subTitle;

    /// <summary>
    /// Backgrounds swapped between errorInput and normalInput in the store landscape layout, used
    /// there instead of the shared errorMessage.
    /// </summary>
    [Header("Address Landscape Error")]
    [SerializeField]
    Image nameInputBackground;
    [SerializeField]
    Image addressInputBackground;
    [SerializeField]
    Image cityInputBackground;
    [SerializeField]
    Image zipcodeInputBackground;
    [SerializeField]
    Image stateInputBackground;
	[SerializeField]
	Image phoneInputBackground;
    [SerializeField]
    Sprite errorInput;
    [SerializeField]
    Sprite normalInput;
    Reward reward;
    Handler handler;

    /// <summary>
    /// Set once per Initialize and read by createFormFields, both fillFields overloads and
    /// checkFields, so they must be stored before createFormFields runs.
    /// </summary>
    bool requireFullName;
    bool requireAddress;
    bool requirePhone;

    public RCMemberInfoPopup()
    {
    }

    /// <summary>
    /// Order matters: the base Initialize shows the reward, the flags are stored before
    /// createFormFields reads them, and the user is applied before info so any non-empty info value
    /// replaces the user's. Example: user City "Austin" and info city "Dallas" leave "Dallas"; an
    /// empty info city leaves "Austin".
    /// </summary>
    public void Initialize(Reward reward, bool requireFullName, bool requireAddress, bool requirePhone, RewardMemberInfo info = null, User user = null, Handler handler = null)
    {
        this.Initialize(reward, true);
        this.reward = reward;
        this.handler = handler;
        this.requireFullName = requireFullName;
        this.requireAddress = requireAddress;
        this.requirePhone = requirePhone;
        this.createFormFields();

        if (user != null)
        {
            this.fillFields(user);
        }

        if (info != null)
        {
            this.fillFields(info);
        }
    }

    /// <summary>
    /// Copies only non-empty values, and only into required sections, so a value the account lacks
    /// leaves the field's current text; a country set here is replaced if Start later forces "US".
    /// </summary>
    private void fillFields(User user)
    {
        if (this.requireFullName && !string.IsNullOrEmpty(user.FullName))
        {
            this.nameField.text = user.FullName;
        }

        if (this.requireAddress)
        {
            if (!string.IsNullOrEmpty(user.Address))
            {
                this.address1Field.text = user.Address;
            }

            if (!string.IsNullOrEmpty(user.SecondaryAddress))
            {
                this.address2Field.text = user.SecondaryAddress;
            }

            if (!string.IsNullOrEmpty(user.City))
            {
                this.cityField.text = user.City;
            }

            if (!string.IsNullOrEmpty(user.PostalCode))
            {
                this.zipCodeField.text = user.PostalCode;
            }

            if (!string.IsNullOrEmpty(user.Country))
            {
                this.countryField.text = user.Country;
            }

            if (!string.IsNullOrEmpty(user.State))
            {
                this.stateField.text = user.State;
            }
        }

        if (this.requirePhone && !string.IsNullOrEmpty(user.PhoneNumber))
        {
            this.phoneField.text = user.PhoneNumber;
        }
    }

    /// <summary>
    /// Same rules as the User overload, applied to info from an earlier claim attempt; Initialize
    /// calls it second, so its non-empty values win.
    /// </summary>
    private void fillFields(RewardMemberInfo info)
    {
        if (this.requireFullName && !string.IsNullOrEmpty(info.name))
        {
            this.nameField.text = info.name;
        }

        if (this.requireAddress)
        {
            if (!string.IsNullOrEmpty(info.address))
            {
                this.address1Field.text = info.address;
            }

            if (!string.IsNullOrEmpty(info.address2))
            {
                this.address2Field.text = info.address2;
            }

            if (!string.IsNullOrEmpty(info.city))
            {
                this.cityField.text = info.city;
            }

            if (!string.IsNullOrEmpty(info.zip))
            {
                this.zipCodeField.text = info.zip;
            }

            if (!string.IsNullOrEmpty(info.country))
            {
                this.countryField.text = info.country;
            }

            if (!string.IsNullOrEmpty(info.state))
            {
                this.stateField.text = info.state;
            }
        }

        if (this.requirePhone && !string.IsNullOrEmpty(info.phone))
        {
            this.phoneField.text = info.phone;
        }
    }

    /// <summary>
    /// Only activates sections; a section that is not required is left in whatever state the prefab
    /// gives it.
    /// </summary>
    private void createFormFields()
    {
        if (this.requireFullName)
        {
            this.nameContainer.SetActive(true);
        }

        if (this.requireAddress)
        {
            this.addressContainer.SetActive(true);
            // Country is fixed to "US" and locked whenever an address is asked for.
            this.countryField.text = "US";
            this.countryField.interactable = false;
        }

        // The phone section is shown only outside landscape and only if the container is assigned;
        // checkFields validates the phone only when its field is active in the hierarchy, so the
        // two stay in step.
        if (this.requirePhone && GALROREL.I.Screens.CurrentOrientation != ScreenService.Orientation.Landscape && this.phoneContainer != null)
        {
            this.phoneContainer.SetActive(true);
        }

        // Titles change only outside the store build; with an address they ask for shipping
        // details, with only a name they ask for the name and hide the subtitle.
        if(this.requireFullName && !GALROREL.I.IsStore)
        {
            if(this.requireAddress)
            {
                this.pageTitle.text = "Provide shipping address to receive prize!";
                this.infoTitle.text = "Please enter your shipping address";
            }
            else
            {
                this.pageTitle.text = "Enter your name to receive prize!";
                this.infoTitle.text = "Please enter your name";
                this.subTitle.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Checks every required field without stopping at the first failure, so each one gets its
    /// error state set on every call, and returns true only when none is empty. Only emptiness is
    /// tested: a single space passes.
    /// </summary>
    private bool checkFields()
    {
        bool hasError = false;

        if (this.requireFullName)
        {
            bool fieldIsEmpty = string.IsNullOrEmpty(this.nameField.text);
            this.setErrorMessageActive(ErrorTarget.Name, fieldIsEmpty);
            if (fieldIsEmpty)
            {
                hasError = true;
            }
        }

        if (this.requireAddress)
        {
            // address - required.
            bool fieldIsEmpty = string.IsNullOrEmpty(this.address1Field.text);
            this.setErrorMessageActive(ErrorTarget.Address, fieldIsEmpty);
            if (fieldIsEmpty)
            {
                hasError = true;
            }

            // city - required.
            fieldIsEmpty = string.IsNullOrEmpty(this.cityField.text);
            this.setErrorMessageActive(ErrorTarget.City, fieldIsEmpty);
            if (fieldIsEmpty)
            {
                hasError = true;
            }

            // zip - required.
            fieldIsEmpty = string.IsNullOrEmpty(this.zipCodeField.text);
            this.setErrorMessageActive(ErrorTarget.ZipCode, fieldIsEmpty);
            if (fieldIsEmpty)
            {
                hasError = true;
            }

            // country - required.
            fieldIsEmpty = string.IsNullOrEmpty(this.countryField.text);
            this.setErrorMessageActive(ErrorTarget.Country, fieldIsEmpty);
            if (fieldIsEmpty)
            {
                hasError = true;
            }

            // state - required.
            fieldIsEmpty = string.IsNullOrEmpty(this.stateField.text);
            this.setErrorMessageActive(ErrorTarget.State, fieldIsEmpty);
            if (fieldIsEmpty)
            {
                hasError = true;
            }
        }

		// Because createFormFields never activates the phone container in landscape, an empty
		// phone does not block a claim there unless the prefab already shows it.
		if(this.requirePhone && phoneField.gameObject.activeInHierarchy)
		{
			//phone - required
			bool fieldIsEmpty = string.IsNullOrEmpty(this.phoneField.text);
			this.setErrorMessageActive(ErrorTarget.Phone, fieldIsEmpty);

			if(fieldIsEmpty)
			{
				hasError = true;
			}
		}

        // the one message of the portrait form shows when any field failed, not only the last one checked.
        if (!(GALROREL.I.IsStore && GALROREL.I.Screens.CurrentOrientation == ScreenService.Orientation.Landscape))
        {
            this.errorMessage.SetActive(hasError);
        }

        return !hasError;
    }

    /// <summary>
    /// In the store landscape layout each field shows its own error sprite. Otherwise every call
    /// writes the same errorMessage object, so the last field checked would decide it if
    /// checkFields did not set it again at the end.
    /// </summary>
    private void setErrorMessageActive(ErrorTarget target, bool value)
    {
        if (GALROREL.I.IsStore && GALROREL.I.Screens.CurrentOrientation == ScreenService.Orientation.Landscape)
        {
            switch (target)
            {
                case ErrorTarget.Name:
                    this.nameInputBackground.sprite = value ? this.errorInput : this.normalInput;
                    break;
                case ErrorTarget.Address:
                    this.addressInputBackground.sprite = value ? this.errorInput : this.normalInput;
                    break;
                case ErrorTarget.City:
                    this.cityInputBackground.sprite = value ? this.errorInput : this.normalInput;
                    break;
                case ErrorTarget.ZipCode:
                    this.zipcodeInputBackground.sprite = value ? this.errorInput : this.normalInput;
                    break;
                case ErrorTarget.State:
                    this.stateInputBackground.sprite = value ? this.errorInput : this.normalInput;
                    break;
                // Country has no background to swap, so flagging it leaves the display as it is.
                case ErrorTarget.Country:
                    break;
                case ErrorTarget.Phone:
                    this.phoneInputBackground.sprite = value ? this.errorInput : this.normalInput;
                    break;
            }
        }
        else
        {
            this.errorMessage.SetActive(value);
        }
    }

    private void onCloseButtonClicked()
    {
        this.setResult(Result.Close);
    }

    private void onBackButtonClicked()
    {
        this.setResult(Result.Back);
    }

    /// <summary>
    /// Uppercases the state as it is typed, so "tx" becomes "TX".
    /// </summary>
    private void onStateInputFieldValueChanged(string value)
    {
		this.stateField.text = value.ToUpper ();
    }

    /// <summary>
    /// Invalid input only updates the error display and keeps the popup open. On success every
    /// field is copied, including those in hidden sections, which keep whatever text they hold,
    /// such as the "US" country.
    /// </summary>
    private void onClaimButtonClicked()
    {
        bool isValid = this.checkFields();
        if (isValid)
        {
            RewardMemberInfo memberInfo = new RewardMemberInfo();
            memberInfo.name = this.nameField.text;
            memberInfo.address = this.address1Field.text;
            memberInfo.address2 = this.address2Field.text;
            memberInfo.city = this.cityField.text;
            memberInfo.zip = this.zipCodeField.text;
            memberInfo.country = this.countryField.text;
            memberInfo.state = this.stateField.text;
            memberInfo.phone = this.phoneField.text;
            this.setResult(Result.Claim, memberInfo);
        }
    }

    /// <summary>
    /// The handler runs before Hide, and a null handler still hides the popup.
    /// </summary>
    private void setResult(Result result, RewardMemberInfo memberInfo = null)
    {
        if (this.handler != null)
        {
            this.handler(this, result, memberInfo);
        }

        this.Hide();
    }

    /// <summary>
    /// Wires the buttons and the state uppercasing, and locks the country to "US" even when no
    /// address is required.
    /// </summary>
    private void Start()
    {
        this.closeButton.onClick.AddListener(this.onCloseButtonClicked);
        this.backButton.onClick.AddListener(this.onBackButtonClicked);
        this.claimButton.onClick.AddListener(this.onClaimButtonClicked);
        this.stateField.onValueChanged.AddListener(this.onStateInputFieldValueChanged);
        
        this.countryField.text = "US";
        this.countryField.interactable = false;
    }
}
