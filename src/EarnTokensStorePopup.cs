using UnityEngine;
using UnityEngine.UI;
using SyreRia;

/// <summary>
/// Shows options of how to earn tokens at the store -- can watch a video ad, or fill out a survey. Does not show the "Order Food" option -- that's only in the Airport.
/// </summary>
public class EarnTokensStorePopup : EarnTokensPopup
{
    #region Constants and Nested Types

    /// <summary>
    /// {0:n0} adds group separators and drops decimals. In an en-US culture, 2000 gives "Earn 2,000
    /// Tokens". The disclaimer variant only appends an asterisk.
    /// </summary>
    private const string EARN_TEXT = "Earn {0:n0} Tokens\nwith every purchase";
    private const string EARN_TEXT_DISCLAIMER = EARN_TEXT + "*";
    private const string ZIPCODE_KEY = "galrorel-zipcode-key";

    #endregion


    #region Inspector

    [SerializeField]
    private GameObject surveyContainer;

    [Header("View Offer")]
    [SerializeField]
    private EarnOffer viewOfferEarnOffer;

    [SerializeField]
    private EarnView viewOfferEarnItem;

    [Header("Survey")]
    [SerializeField]
    private EarnView surveyItem;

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
        // This stores the values that Start reads later, so it must run before Start.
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

        // Food and app store values are stored by the base class but not shown by this popup.
        viewOfferEarnItem.SetEarns(videoAdTokens, videoAdRps);
        surveyItem.SetEarns(surveyTokens, surveyRewardPoints);
        
        // Only the survey container is toggled here. There is no separate or container in this
        // layout.
        surveyContainer.SetActive(surveyAvailable);
    }

    #endregion


    #region Private Methods

    private void OnTabSelected(UITabController.AbstractUITab tab)
    {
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

    /// <summary> Tells the parent that the user is trying to go toward that glorious pile of cash and fill out a survey </summary>
    public void OnSurveyButtonClicked()
    {
        resolve(Result.Survey);
    }
    #endregion


    #region Overrides

    /// <summary>
    /// Fires off an analytics event, as WELL AS initializing the video offer
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // Here the event is tracked before the video offer is initialized, so it is already
        // recorded even if the offer setup throws.
        GALROREL.I.Analytics.TrackEvent("Watch & Earn Shown");

        // This reads the flag and cooldown stored by Initialize.
        this.viewOfferEarnOffer.Initialize(videoOffersAvailable, videoOfferCoolDownSeconds);
    }

    #endregion
}
