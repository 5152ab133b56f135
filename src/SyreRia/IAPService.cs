/*
 * Turns a completed in-app card payment into account credits. PayForItem starts the payment flow,
 * and its result goes to processPayInfo. On failure, processPayInfo logs analytics and shows an
 * error popup that can lead back to PayForItem. For credit products it calls the server's buy
 * endpoint, then updates the connected user and the balance.
 */
using System;
using System.Collections.Generic;

namespace SyreRia
{
    public class IAPService : AbstractGalrorelService
    {
        public delegate void BuyProductDelegate(AccountResponse accountResponse);
        static ErrorPopup.Handler errorPopupHandler;

        public void PayForItem(IapProduct product, String email = "")
        {
            GALROREL.I.Flow.StartGalrorelItemPaymentFlow(product.GalrorelItemId, product.Value, (message =>
            {
                processPayInfo(product, message.Result == CreditCardPaymentFlow.Result.Success, message.ErrorMessage);
            }));
        }

        /// <summary>
        /// Posts the product code, item id and value to the credits buy endpoint. The handler is
        /// optional.
        /// </summary>
        private void buyCredit(IapProduct product, BuyProductDelegate handler = null)
        {
            Dictionary<String, object> requestFields = new Dictionary<String, object>();
            requestFields.Add("code", product.Code);
            requestFields.Add("galrorelItemId", product.GalrorelItemId);
            requestFields.Add("amount", product.Value);

            GALROREL.I.Connection.Call<AccountResponse>("/client/account/credits/buy", requestFields, response =>
            {
                if (handler != null)
                {
                    handler.Invoke(response);
                }
            }, true);
        }

        /// <summary>
        /// Only CREDIT and BONUS_CREDIT products are turned into credits here; other types pass
        /// through the switch untouched. The success event is tracked right after the payment
        /// succeeds, before the buy request answers.
        /// </summary>
        private void processPayInfo(IapProduct product, Boolean success, String errorMessage = null)
        {
            if (success == false)
            {
                GALROREL.I.Analytics.TrackEvent("Failed Purchase Credits", "product", product.GalrorelItemId, "error", errorMessage);
                GALROREL.I.Popups.ShowErrorPopup("Purchase Wasn't Successful. Please try again.", FailedPurchaseDelegate, "GET MORE");
                return;
            }
            
            switch (product.Type)
            {
                case IapProductType.CREDIT:
                case IapProductType.BONUS_CREDIT:
                    GALROREL.I.Popups.ShowSpinnerPopup("Purshasing credits");
                    buyCredit(product, response =>
                    {
                        GALROREL.I.Popups.HideSpinnerPopup();
                        if (response.IsSuccess)
                        {
                            showPaymentSuccessPopup(product);
                            GALROREL.I.Session.UpdateConnectedUser(response.Client);
                            GALROREL.I.Account.SyncBalance(BalanceUpdateVisual.ShowAnimated, 0.30f);
                            GALROREL.I.Analytics.CreditsGained(product.Value, "purchase");
                        }
                    });
                    break;
            }

            GALROREL.I.Analytics.TrackEvent("Success Purchase Credits", "product", product.GalrorelItemId, "cents", product.Cost);
        }

        /// <summary>
        /// Ok opens the earn-credits popup, where choosing Buy starts a new payment for the product
        /// picked there. Close does nothing.
        /// </summary>
        void FailedPurchaseDelegate(ErrorPopup.Result result)
        {
            switch (result)
            {
                case ErrorPopup.Result.Ok:
                    GALROREL.I.Popups.ShowEarnCreditsPopup((popupResult, product) =>
                    {
                        if (popupResult == EarnCreditsPopup.Result.Buy)
                        {
                            PayForItem(product);
                        }
                    });
                    break;
                case ErrorPopup.Result.Close:
                    break;
            }
        }

        /// <summary>
        /// A guest in an active session goes to the post-payment login flow; every other user sees
        /// the plain success popup.
        /// </summary>
        private void showPaymentSuccessPopup(IapProduct product)
        {
            if (GALROREL.I.Session.HasSession && GALROREL.I.Session.ConnectedAccount.IsGuest)
            {
                GALROREL.I.Flow.StartPaymentLoginSuccessFlow(product.Value);
            }
            else
            {
                GALROREL.I.Popups.ShowCreditPaymentSuccessPopup(product.Value);
            }
        }
    }
}
