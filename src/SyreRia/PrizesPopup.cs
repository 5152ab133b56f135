/*
 * Shows prize information with close, rewards and play buttons, which Start wires to private
 * handlers. Each button reports its result to the handler from Initialize and hides the popup.
 * When the account's soft currency is credits, Initialize replaces the text of the scene object
 * named "Point1Text".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class PrizesPopup : AbstractPopup
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button rewardsButton;
        [SerializeField] private Button playButton;

        private Handler handler;

        public delegate void Handler(Result result);

        public enum Result
        {
            Close,
            Rewards,
            Play
        }

        public void Initialize(Handler handler = null)
        {
            this.handler = handler;
            if (GALROREL.I.Account.CurrentSoftCurrency == Currency.CREDITS)
            {
                // GameObject.Find searches every active object in the scene by name, not only this
                // popup's children. The object must exist and carry a Text component.
                Text text = GameObject.Find("Point1Text").GetComponent<Text>();
                text.text = "Play against real opponents";
            }
            
        }

        private void onCloseButtonClicked()
        {
             resolve(Result.Close);
        }

        private void onRewardsButtonClicked()
        {
            resolve(Result.Rewards);
        }

        private void onPlayButtonClicked()
        {
            resolve(Result.Play);
        }

        private void resolve(Result result)
        {
            if (handler != null)
            {
                handler(result);
            }

            Hide();
        }

        protected override void Start()
        {
            rewardsButton.onClick.AddListener(onRewardsButtonClicked);
            playButton.onClick.AddListener(onPlayButtonClicked);
            closeButton.onClick.AddListener(onCloseButtonClicked);
        }
        
        /// <summary>
        /// Waits interval seconds and then reports Close, repeating for as long as the coroutine
        /// runs.
        /// </summary>
        private IEnumerator closeTimeInterval(float interval)
        {
            while (true)
            {
                yield return new WaitForSeconds(interval);
                resolve(Result.Close);
            }
        }
    }
}
