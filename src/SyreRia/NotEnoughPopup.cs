/*
 * Shows a token amount, with an optional custom message and button text, and tells an optional
 * handler whether the player pressed OK or close, after which the popup hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class NotEnoughPopup : AbstractPopup
    {
        public Text MessageText;
        public Text AmountText;
        public Text ButtonText;

        private Handler handler;

        /// <summary>
        /// message and okMessage replace the current texts only when they are non-empty and their
        /// Text fields are assigned. AmountText is written every time, formatted through
        /// TextUtils.FormatValueWithCommas.
        /// </summary>
        public void Initialize(int tokens, Handler handler = null, string message = "", string okMessage = "")
        {
            this.handler = handler;
            if (!string.IsNullOrEmpty(message) && MessageText != null)
            {
                MessageText.text = message;
            }
            if (!string.IsNullOrEmpty(okMessage) && ButtonText != null)
            {
                ButtonText.text = okMessage;
            }
            AmountText.text = TextUtils.FormatValueWithCommas(tokens, true);
        }

        public void OnOKButtonClicked()
        {
            resolve(Result.Ok);
        }

        public void OnCloseButtonClicked()
        {
            resolve(Result.Close);
        }

        /// <summary>
        /// Both buttons come through here: the handler, if any, is called before Hide.
        /// </summary>
        protected void resolve(Result result)
        {
            if (handler != null)
            {
                handler(result);
            }

            Hide();
        }

        public delegate void Handler(Result result);

        public enum Result
        {
            Ok,
            Close
        }

        protected override void Awake()
        {
            base.Awake();
        }
    }
}
