/*
 * Tells the player how many tokens they lack and, when a food order is worth reward points, offers
 * it as an alternative. Each button ends in setResult, which reports Close, Cancel or OpenFoods to
 * the handler and then hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class RCNeedTokensPopup : RCAbstractPopup
    {
        public enum Result
        {
            Close,
            Cancel,
            OpenFoods,
        }

        public delegate void Handler(RCNeedTokensPopup popup, Result result);

        [SerializeField]
        Text needTokensText;
        [SerializeField]
        Text foodOrderRpText;
        [SerializeField]
        Text okButtonText;
        [SerializeField]
        Button okButton;
        [SerializeField]
        Button closeButton;
        [SerializeField]
        Button foodOrderButton;
        [SerializeField]
        GameObject foodOfferGameObject;

        Handler handler;

        public RCNeedTokensPopup()
        {
        }

        public virtual void Initialize(float tokens, int foodOrderTokens, int foodOrderRp, Handler handler = null)
        {
            this.handler = handler;
            // The n0 format rounds to a whole number with group separators, so 1234.6 shows as
            // "1,235" in a culture using commas.
            this.needTokensText.text = string.Format("{0:n0}", tokens);

            // The food offer and its button are only switched on here, for positive points, and
            // the OK label changes so that it declines the offer; otherwise they keep their prefab
            // state.
            if( foodOrderRp > 0 )
            {
                foodOfferGameObject.SetActive(true);
                foodOrderRpText.text = string.Format( "{0:n0}", foodOrderRp);
                foodOrderButton.gameObject.SetActive( true );
                okButtonText.text = "No Thanks";
            }
        }

        /// <summary>
        /// The OK button reports Cancel, not Close.
        /// </summary>
        private void onOkayButtonClicked()
        {
            this.setResult(Result.Cancel);
        }

        private void onCloseButtonClicked()
        {
            this.setResult(Result.Close);
        }

        private void onFoodButtonClicked()
        {
            this.setResult(Result.OpenFoods);
        }

        private void setResult(Result result)
        {
            if (this.handler != null)
            {
                this.handler(this, result);
            }

            this.Hide();
        }

        private void Start()
        {
            this.okButton.onClick.AddListener(this.onOkayButtonClicked);
            this.closeButton.onClick.AddListener(this.onCloseButtonClicked);
            // The food button is wired only when it is assigned.
            if (this.foodOrderButton != null)
            {
                this.foodOrderButton.onClick.AddListener(this.onFoodButtonClicked);
            }
        }
    }
}
