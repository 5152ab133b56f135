/*
 * Shows the reward for a finished tab and asks whether to keep the tab open: Yes reports
 * KeepTabOpen, No reports CloseTab, and then the popup hides. Initialize chooses one of three
 * reward paths based on account state and starts the particle animation. Start wires the buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class TabCompletePopup : AbstractPopup
    {
        public enum Result { KeepTabOpen, CloseTab };

        public delegate void Handler(Result result);

        [SerializeField]
        private EarnView earnView;
        [SerializeField]
        private GameObject keepPlaying;
        [SerializeField]
        private GameObject creditView;
        [SerializeField]
        private Text earnCredits;
        [SerializeField]
        private Button noButton;
        [SerializeField]
        private Button yesButton;

        private Handler handler;

        public void Initialize(int earnTokens, int earnCredits, int earnRps, Handler handler)
        {
            this.handler = handler;

            // Premium accounts see zero earnings and no keep-playing prompt, and this code adds
            // nothing to their balance.
            if (GALROREL.I.IsPremium)
            {
                earnView.SetEarns(0, 0);
                keepPlaying.SetActive(false);
            }
            else if (GALROREL.I.Account.CurrentSoftCurrency == Currency.CREDITS)
            {
                GALROREL.I.Account.AddCredits(earnCredits, BalanceUpdateVisual.ShowAnimated, 0.3f);
                GALROREL.I.Account.AddRewardPoints(earnRps, BalanceUpdateVisual.ShowAnimated, 0.3f);
                this.creditView.SetActive(true);
                this.earnCredits.text = TextUtils.FormatValueWithCommas(earnCredits, true);
                earnView.SetEarns(0, earnRps);
            }
            else
            {
                earnView.SetEarns(earnTokens, earnRps);
                GALROREL.I.Account.AddTokens(earnTokens, BalanceUpdateVisual.ShowAnimated, 0.3f);
                GALROREL.I.Account.AddRewardPoints(earnRps, BalanceUpdateVisual.ShowAnimated, 0.3f);
            }

            // The animation runs on GALROREL.I rather than on this popup and receives all three
            // amounts, whichever branch ran.
            GALROREL.I.StartCoroutine(animateParticles(earnTokens, earnRps, earnCredits));
        }

        IEnumerator animateParticles(int earnTokens, int earnRps, int earnCredits)
        {
            // Waits for the end of the frame so the earnView icon positions are read after layout.
            yield return new WaitForEndOfFrame();
            GALROREL.I.Animations.MoveParticles(earnTokens, earnRps, earnCredits, transform, earnView.TokenIconPosition, earnView.RpIconPosition, earnView.CreditIconPosition);
        }

        private void onNoButtonClicked()
        {
            setResult(Result.CloseTab);
        }

        private void onYesButtonClicked()
        {
            setResult(Result.KeepTabOpen);
        }

        private void setResult(Result result)
        {
            if (handler != null)
            {
                handler(result);
            }
            Hide();
        }

        private void Start()
        {
            noButton.onClick.AddListener(onNoButtonClicked);
            yesButton.onClick.AddListener(onYesButtonClicked);
        }
    }
}
