/*
 * Guide popup that shows a bonus code and a game name, and reports Okay or Close to its handler
 * before hiding. The button listeners are added in Start rather than Awake.
 */
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SyreRia {
    using UnityEngine;

    public class AppStoreBonusRedeemGuidePopup : AbstractPopup {

        public delegate void Handler(Result result);

        public enum Result {
            Close,
            Okay
        }

        [SerializeField] private Button closeButton;
        [SerializeField] private Button okayButton;
        [SerializeField] private Text codeText;
        [SerializeField] private Text gameNameText;

        private Handler handler;

        protected override void Awake () {
            base.Awake ();
        }

        /// <summary>
        /// Drops " Store" from the game name, so "Foo App Store" shows as "Foo App". A name with
        /// "Store" but no space before it, such as "Store Foo", passes the check and is left
        /// unchanged by Replace.
        /// </summary>
        public void Initialize(string code, string gameName, Handler handler) {
            this.handler = handler;

            codeText.text = code;

            if (gameName.Contains ("Store")) {
                gameName = gameName.Replace (" Store", String.Empty);
            }

            gameNameText.text = gameName;
        }

        protected void resolve(Result result) {
            if (handler != null) {
                handler(result);
            }

            Hide();
        }

        #region button callbacks
        private void onOkayButtonClicked () {
            resolve (Result.Okay);
        }

        private void onCancelButtonClicked () {
            resolve (Result.Close);
        }
        #endregion

        // Use this for initialization
        void Start () {
            okayButton.onClick.AddListener (onOkayButtonClicked);
            closeButton.onClick.AddListener (onCancelButtonClicked);
        }
    }
}
