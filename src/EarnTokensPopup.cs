/*
 * Base for the earn-tokens popups. Initialize stores the client's offer values in protected
 * fields, which subclasses read later (for example in Start, to set up the video offer), and keeps
 * the handler. Each subclass button handler calls resolve, which passes the chosen Result to the
 * handler and then hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreRia;

public abstract class EarnTokensPopup : AbstractPopup
{
    #region Constants and Nested Types

    /// <summary>
    /// Receives the option the user picked, once for each resolve call.
    /// </summary>
    public delegate void Handler(Result result);

    public enum Result { Close, Watch, Terms, OrderFood, Survey, AppStoreInfo};
    #endregion


    #region Private Variables

    /// <summary>
    /// Stays null if Initialize was never called or was given null; resolve then only hides the
    /// popup.
    /// </summary>
    private Handler handler;

    protected bool orderFoodAvailable;
    protected bool orderFoodDisclaimer;
    protected int orderFoodTokens;
    protected int orderFoodRewardPoints;
    protected int videoAdTokens;
    protected int videoAdRps;
    protected bool videoOffersAvailable;
    protected int videoOfferCoolDownSeconds;
    protected bool surveyAvailable;
    protected int surveyTokens;
    protected int surveyRewardPoints;
    protected bool surveyAwardIsConst;
    /// <summary>
    /// Null means there is no app store offer, and the airport popup hides its app store entry.
    /// </summary>
    protected AppStoreInfo appStoreInfo;
    #endregion


    #region Methods
    /// <summary>
    /// Values are stored as given, with no checks; subclasses call this first so the fields are set
    /// before they use them.
    /// </summary>
    public virtual void Initialize(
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
        this.orderFoodAvailable = orderFoodAvailable;
        this.orderFoodDisclaimer = orderFoodDisclaimer;
        this.orderFoodTokens = orderFoodTokens;
        this.orderFoodRewardPoints = orderFoodRewardPoints;
        this.videoAdTokens = videoAdTokens;
        this.videoAdRps = videoAdRps;
        this.videoOffersAvailable = videoOffersAvailable;
        this.videoOfferCoolDownSeconds = videoOfferCoolDownSeconds;
        this.surveyAvailable = surveyAvailable;
        this.surveyTokens = surveyTokens;
        this.surveyRewardPoints = surveyRewardPoints;
        this.surveyAwardIsConst = surveyAwardIsConst;
        this.appStoreInfo = appStoreInfo;
        this.handler = handler;
    }

    /// <summary>
    /// Executes the passed-in handler (likely something that causes the store (or airport) to present a new screen), and then pops down
    /// </summary>
    protected void resolve(Result result)
    {
        if (this.handler != null)
        {
            this.handler.Invoke(result);
        }

        // Runs after the handler returns, and also when there is no handler.
        Hide();
    }
    #endregion
}
