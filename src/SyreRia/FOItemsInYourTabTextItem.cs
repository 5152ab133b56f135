/*
 * Passes clicks on its notYourTab button to the handler set by SetNotYourTabClickHandler; with no
 * handler set, a click does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class FOItemsInYourTabTextItem : MonoBehaviour
    {
        public delegate void Handler();
        
        [SerializeField] private Button notYourTab;

        private Handler handler;
        public void SetNotYourTabClickHandler(Handler handler)
        {
            this.handler = handler;
        }

        private void onNotYourTabButtonClicked()
        {
            if (this.handler != null)
            {
                this.handler();
            }
        }
        
        /// <summary>
        /// The handler can be set before or after Start, since it is read only when a click
        /// happens.
        /// </summary>
        private void Start()
        {
            notYourTab.onClick.AddListener(onNotYourTabButtonClicked);
        }
    }
}
