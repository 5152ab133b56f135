using UnityEngine;
using UnityEngine.UI;
using SyreRia;

/// <summary>
/// Shows options of how to earn tokens in the airport version -- can watch a video ad, order food, download the app, or fill out a survey.
/// </summary>
public class EarnTokensAirportPopup : EarnTokensPopup
{
    #region Constants and Nested Types

    private const string AppStoreInfoText = "Download {0} from the {1} and keep playing on your device!";
    private const string ZIPCODE_KEY = "galrorel-zipcode-key";

    #endregion


    #region Inspector Variables

    [Header("View Offer")]
    [SerializeField]
    private EarnOffer viewOfferEarnOffer;

    [SerializeField]
    private EarnView viewOfferEarnItem;

    [SerializeField]
    private GameObject viewOfferObject;

    [Header("Survey")]
    [SerializeField]
    private EarnView surveyItem;

    [SerializeField]
    private GameObject surveyObject;

    [SerializeField]
    [Header("Food Order")]
    private EarnView foodOrderItem;

    [SerializeField]
    private GameObject foodOrderObject;

    [SerializeField]
    private GameObject alcoholObject;

    [Header("App Store info")]
    [SerializeField]
    private EarnView appStoreItem;

    [SerializeField]
    private GameObject appStoreObject;

    [SerializeField]
    private GameObject appStoreLogo;

    [SerializeField]
    private GameObject playStoreLogo;

    #endregion


    #region Initialization

    /// <summary>
    /// Combines the parameters and values from the client, along with the items set up in the inspector
    /// </summary>
    public override void Initialize(
        bool orderFoodAvailable,
        bool orderFoodDisclaimer,
        int orderFoodTokens,
        int orderFoodRewardPoints,
        int videoAdTokens,
        int videoAdRps,
        bool videoOffersAvailable,
        int videoOfferCoolDownSeconds,
        bool surveyAvailable,
        int surveyTokens,
        int surveyRewardPoints,
        bool surveyAwardIsConst,
        AppStoreInfo appStoreInfo,
        Handler handler)
    {
        // Start reads the stored video offer flag and cooldown, so this call has to happen before
        // the popup's first Start.
        base.Initialize(
            orderFoodAvailable,
            orderFoodDisclaimer,
            orderFoodTokens,
            orderFoodRewardPoints,
            videoAdTokens,
            videoAdRps,
            videoOffersAvailable,
            videoOfferCoolDownSeconds,
            surveyAvailable,
            surveyTokens,
            surveyRewardPoints,
            surveyAwardIsConst,
            appStoreInfo,
            handler);

        // Earn amounts are written for every option, whether or not it is shown; visibility is set
        // separately below.
        viewOfferEarnItem.SetEarns(videoAdTokens, videoAdRps);
        foodOrderItem.SetEarns(orderFoodTokens, orderFoodRewardPoints);
        surveyItem.SetEarns(surveyTokens, surveyRewardPoints);
        
        surveyObject.SetActive(surveyAvailable);
        foodOrderObject.SetActive(orderFoodAvailable);
        // The alcohol notice shows only when food ordering itself is shown. A disclaimer flag
        // without food ordering keeps it hidden.
        alcoholObject.SetActive(orderFoodDisclaimer && orderFoodAvailable);
        // A null appStoreInfo hides the whole app store option, and its earns and logos are not
        // touched.
        appStoreObject.SetActive(appStoreInfo != null);

        if (appStoreInfo != null)
        {
            appStoreItem.SetEarns(appStoreInfo.TokensToEarn, appStoreInfo.RewardsToEarn);
            setAppStoreInfo(appStoreInfo.IosStoreVersionExists, appStoreInfo.PlayStoreVersionExists);
        }
    }

    private void setAppStoreInfo(bool iosStoreVersionExists, bool playStoreVersionExists)
    {
        // Each logo is toggled on its own, so both, one or neither store logo can show.
        this.appStoreLogo.SetActive(iosStoreVersionExists);
        this.playStoreLogo.SetActive(playStoreVersionExists);
    }

    #endregion


    #region Private Methods


    /// <summary>
    /// A null or empty URL leaves the image unchanged.
    /// </summary>
    private void loadImage(Image image, string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }

        GALROREL.I.Assets.LoadSprite(url, (sprite) =>
        {
            // The `this != null` check uses Unity's destroyed-object comparison, so a sprite that
            // arrives after the popup is destroyed is dropped. A null sprite keeps the current
            // one.
            if (this != null && sprite != null)
            {
                image.sprite = sprite;
            }
        });
    }

    #endregion


    #region Button Handlers

    /// <summary>
    /// Just tells the parent that the user's leaving from doing anything
    /// </summary>
    public void OnCloseButtonClicked()
    {
        resolve(Result.Close);
    }

    /// <summary> Tells the parent that the user is trying to head on in to read the cold, dead fine print </summary>
    public void OnTermsButtonClicked()
    {
        resolve(Result.Terms);
    }

    /// <summary> Tells the parent that the user wants to head on over to the video ad that will be opened up from the parent </summary>
    public void OnWatchVideoButtonClicked()
    {
        resolve(Result.Watch);
    }

    /// <summary> Tells the parent that it's time to go order some food on your phone! </summary>
    public void OnOrderFoodButtonCicked()
    {
        resolve(Result.OrderFood);
    }

    /// <summary>
    /// Like the other buttons, this invokes the handler and then hides the popup.
    /// </summary>
    public void OnAppStoreInfoButtonClicked()
    {
        resolve(Result.AppStoreInfo);
    }

    /// <summary> Tells the parent that the user is trying to go toward that glorious pile of cash and fill out a survey </summary>
    public void OnSurveyButtonClicked()
    {
        resolve(Result.Survey);
    }

    #endregion


    #region Overrides

    protected override void Start()
    {
        base.Start();

        // This reads the values stored by Initialize, so Initialize must already have run.
        this.viewOfferEarnOffer.Initialize(videoOffersAvailable, videoOfferCoolDownSeconds);

        // Start runs once per instance, so this event is tracked once per popup shown.
        GALROREL.I.Analytics.TrackEvent("Watch & Earn Shown");
    }

    #endregion
}
