/*
 * Asks the player to confirm redeeming a reward shown in reward points or tokens, and reports
 * Redeem or Cancel to the handler before hiding. On Start it finds the nearest Canvas above the
 * popup and moves the particle renderer onto that canvas's sorting layer, one order above it, so
 * the particles draw over the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
    public class RedeemRewardPopup : AbstractPopup
    {
        [SerializeField] private Text rpText;
        [SerializeField] private Text tokenText;
        [SerializeField] private GameObject rpObject;
        [SerializeField] private GameObject tokenObject;
        [SerializeField] private GameObject particle;

        private Handler handler;

        public delegate void Handler(Result result);

        public enum Result
        {
            Redeem,
            Cancel
        }

        public void Initialize(Currency currency, int rewardAmount, Handler handler)
        {
            this.handler = handler;
            // Only the object for the matching currency is activated; any other currency shows
            // neither.
            switch (currency)
            {
                case Currency.REWARD_POINTS:
                    rpObject.SetActive(true);
                    rpText.text = rewardAmount.ToString();
                    break;
                case Currency.TOKENS:
                    tokenObject.SetActive(true);
                    tokenText.text = rewardAmount.ToString();
                    break;
            }
        }

        public void OnRedeemButtonClicked()
        {
            resolve(Result.Redeem);
        }

        public void OnCancelButtonClicked()
        {
            resolve(Result.Cancel);
        }

        protected void resolve(Result result)
        {
            if (handler != null)
            {
                handler(result);
            }

            Hide();
        }

        private void InitializeCanvas()
        {
            var canvas = findCanvasInParents(this.transform);
            // The renderer is taken from the particle object through its ParticleSystem component.
            var renderer = particle.GetComponent<ParticleSystem>().GetComponent<Renderer>();
            renderer.sortingLayerName = canvas.sortingLayerName;
            renderer.sortingOrder = canvas.sortingOrder + 1;
        }

        /// <summary>
        /// The search starts at the parent, so a Canvas on the starting transform itself is not
        /// considered.
        /// </summary>
        private Canvas findCanvasInParents(Transform item)
        {
            var parent = item.parent;
            if (parent.GetComponent<Canvas>() == null)
            {
                return findCanvasInParents(parent);
            }
            return parent.GetComponent<Canvas>();
        }

        protected override void Start()
        {
            base.Start();
            InitializeCanvas();
        }
    }
}
