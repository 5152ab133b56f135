/*
 * Shows reward points and one soft currency, tokens or credits, chosen by the account's current
 * soft currency. Start wires the buttons, hides both currency panels, reveals the matching one and
 * fills the labels without animation. Session start and completion events, attached in OnEnable
 * and removed in OnDisable, enable or disable the get-more and rewards buttons; session start also
 * reapplies the currency panel. Each button handler returns early while GALROREL.I.Flow reports a
 * transaction flow.
 */
using UnityEngine;
using UnityEngine.UI;
 
namespace SyreRia
{
public class TopToolBar : BaseMonoBehaviour
{
    [SerializeField, Header("Token")]
    protected TextAnimator tokensLabel;
 
    [SerializeField]
    protected Image tokensIcon;
 
    [SerializeField]
    protected GameObject tokensPanel;
 
    [SerializeField, Header("Credits")]
    protected TextAnimator creditsLabel;
 
    [SerializeField]
    protected Image creditsIcon;
 
    [SerializeField]
    protected GameObject creditsPanel;
 
    [SerializeField, Header("Reward Points")]
    protected TextAnimator rewardPointsLabel;
 
    [SerializeField]
    protected Image rewardPointsIcon;
 
    [SerializeField]
    protected GameObject rpPanel;
 
    [SerializeField, Header("Buttons")]
    protected Button getMoreButton;
 
    [SerializeField]
    protected Button getRewardsButton;
 
    [SerializeField]
    protected Button profileButton;
 
 
    [SerializeField]
    protected Button homeButton;
 
    /// <summary>
    /// This field is optional; when present, it is active exactly while the toolbar is set
    /// non-interactive.
    /// </summary>
    [SerializeField, Header("")]
    private GameObject blocker;
 
    public Image CreditsIcon
    {
        get
        {
            return creditsIcon;
        }
    }
 
    public TextAnimator CreditsLabel
    {
        get
        {
            return creditsLabel;
        }
    }
 
 
 
    public Image RewardPointsIcon
    {
        get
        {
            return rewardPointsIcon;
        }
    }
 
 
    public TextAnimator RewardPointsLabel
    {
        get
        {
            return rewardPointsLabel;
        }
    }
 
 
 
    public Image TokensIcon
    {
        get
        {
            return tokensIcon;
        }
    }
 
    public TextAnimator TokensLabel
    {
        get
        {
            return tokensLabel;
        }
    }
 
    public Button ProfileButton
    {
        get
        {
            return profileButton;
        }
    }
 
 
    public virtual void UpdateUserData(bool animate = true, float time = 0.3f)
    {
        // Reward points always update, but only the label of the active currency updates; the
        // other label keeps its last value.
        rewardPointsLabel.SetValue(GALROREL.I.Account.CurrentRewardPoints, "{0:n0}", animate, time);
        
        // Currency values other than TOKENS and CREDITS update no currency label.
        switch (GALROREL.I.Account.CurrentSoftCurrency)
        {
            case Currency.TOKENS:
                tokensLabel.SetValue(GALROREL.I.Account.CurrentTokens, "{0:n0}", animate, time);
                break;
            case Currency.CREDITS:
                creditsLabel.SetValue(GALROREL.I.Account.CurrentCredits, "{0:n0}", animate, time);
                break;
        }
    }
 
 
    public void SetInteractive(bool value)
    {
        // Skips a missing blocker and any SetActive call that would change nothing:
        // SetInteractive(false) activates the blocker, and SetInteractive(true) deactivates it.
        if (blocker != null && blocker.activeSelf != !value)
        {
            blocker.SetActive(!value);
        }
    }
 
 
    //swaps between credits and tokens
    protected void setSoftCurrencyType(Currency currency)
    {
        // Any other currency value leaves both panels as they were, which after Start means both
        // stay hidden.
        switch (currency)
        {
            case Currency.TOKENS:
                creditsPanel.SetActive(false);
                tokensPanel.SetActive(true);
                break;
 
            case Currency.CREDITS:
                tokensPanel.SetActive(false);
                creditsPanel.SetActive(true);
                break;
        }
    }
 
 
    protected virtual void onGetMoreButtonClick()
    {
        // During a transaction flow the tap is ignored and no analytics event is tracked.
        if (GALROREL.I.Flow.IsTransactionFlow)
        {
 
            return;
        }
 
        GALROREL.I.Analytics.TrackEvent("Get More Tap");
        GALROREL.I.Screens.CurrentScreen.ShowGetMoreTokensDialog(false);
    }
 
 
    protected virtual void onPrizeCenterButtonClick()
    {
        if (GALROREL.I.Flow.IsTransactionFlow)
        {
            return;
        }
 
        // Acts as a toggle: tapping while the rewards center is shown hides the popup instead of
        // opening it again.
        if (GALROREL.I.Popups.IsRewardsCenterShown)
        {
            GALROREL.I.Popups.Hide(true);
        }
        else
        {
            // The rewards center dialog is opened with -1 as its argument.
            GALROREL.I.Screens.CurrentScreen.ShowRewardsCenterDialog(-1);
        }
    }
 
 
    protected virtual void onHomeButtonClick()
    {
        if (GALROREL.I.Flow.IsTransactionFlow)
        {
            return;
        }
 
        GALROREL.I.Flo.NavigateHome(true);
        GALROREL.I.Analytics.SetSessionEndSource("hud_home_button");
    }
 
    protected virtual void onProfileButtonClick()
    {
        if (GALROREL.I.Flow.IsTransactionFlow)
        {
            return;
        }
 
        // Without a session, the tap does nothing.
        if (GALROREL.I.Session.HasSession)
        {
            GALROREL.I.Screens.CurrentScreen.ShowProfileDialog();
        }
    }
 
 
 
    private void OnSessionStarted(AuthResponse response)
    {
        if (getRewardsButton != null)
        {
            getRewardsButton.interactable = true;
        }
 
        if (getMoreButton != null)
        {
            getMoreButton.interactable = true;
        }
 
        // Reapplies the panel because the account's soft currency may differ from what Start
        // showed.
        setSoftCurrencyType(GALROREL.I.Account.CurrentSoftCurrency);
    }
 
    private void OnSessionClosed()
    {
        if (getRewardsButton != null)
        {
            getRewardsButton.interactable = false;
        }
 
        if (getMoreButton != null)
        {
            getMoreButton.interactable = false;
        }
    }
 
 
    /// <summary>
    /// Attaching here and removing the same handlers in OnDisable keeps enable cycles from stacking
    /// duplicate subscriptions.
    /// </summary>
    protected override void OnEnable()
    {
        GALROREL.I.Session.OnSessionStart += OnSessionStarted;
        GALROREL.I.Session.OnSessionComplete += OnSessionClosed;
    }
 
    protected override void OnDisable()
    {
        GALROREL.I.Session.OnSessionStart -= OnSessionStarted;
        GALROREL.I.Session.OnSessionComplete -= OnSessionClosed;
    }
 
 
    protected virtual void initializeListeners()
    {
        if (getRewardsButton != null)
        {
            getRewardsButton.onClick.AddListener(onPrizeCenterButtonClick);
            // The starting state reflects whether a session exists now; after that, the session
            // handlers keep it current.
            getRewardsButton.interactable = GALROREL.I.Session.HasSession;
        }
 
 
        if (getMoreButton != null)
        {
            getMoreButton.onClick.AddListener(onGetMoreButtonClick);
            getMoreButton.interactable = GALROREL.I.Session.HasSession;
        }
 
        if (homeButton != null)
        {
            homeButton.onClick.AddListener(onHomeButtonClick);
        }
 
 
        if (profileButton != null)
        {
            profileButton.onClick.AddListener(onProfileButtonClick);
        }
    }
 
    protected override void Start()
    {
        initializeListeners();
 
        // Hides both panels so only the one selected by setSoftCurrencyType is shown.
        tokensPanel.SetActive(false);
        creditsPanel.SetActive(false);
 
        setSoftCurrencyType(GALROREL.I.Account.CurrentSoftCurrency);
        // Passing false makes the labels show their values immediately instead of animating to
        // them.
        UpdateUserData(false);
        // Makes sure any blocker starts inactive.
        SetInteractive(true);
    }
}
}
