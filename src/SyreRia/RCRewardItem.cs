/*
 * Shows one reward tile with its price, name and image, plus a lock while the player's current
 * points are below reward.Value, and forwards clicks to a single handler. Initialize fills the
 * tile, Refresh re-evaluates only the lock after the points change, and the click listener is
 * added in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreRia;
using RalviDor;

namespace SyreRia
{
	public class RCRewardItem : MonoBehaviour
	{
		public delegate void ClickDelegate(RCRewardItem item, Reward reward);
		
#pragma warning disable 0649
		[SerializeField]
		private Text priceText;
		
		[SerializeField]
		private Text nameText;
		
		[SerializeField]
		private LoadableImage itemImage;
		
		[SerializeField]
		private Image lockImage;
#pragma warning restore 0649
		
		[SerializeField]
		private Button button;
		
		protected Reward reward;

		// PUBLIC METHODS

		public virtual void Initialize(Reward reward, RewardEntry entry = null) {
			this.reward = reward;

			if(reward.PrizeDrawing)
            {
				// Drawing tiles show the per-entry price, so the lock compares the points with the
				// cost of one entry.
				priceText.text = TextUtils.FormatValueWithCommas(reward.Value, true) + " Per Entry";
			}
            else
            {
				priceText.text = TextUtils.FormatValueWithCommas(reward.Value, true);
			}
						
			loadImage(reward.Creatives.Normal);
			
			lockImage.enabled = GALROREL.I.Account.CurrentRewardPoints < reward.Value;

			nameText.text = reward.Name; 
		}

		public void SetClickHandler(ClickDelegate handler) {
			// Assignment replaces any earlier handler, so only the most recent one receives
			// clicks.
			clickEvent = handler;
		}
		
		public void Refresh()
		{
			lockImage.enabled = GALROREL.I.Account.CurrentRewardPoints < reward.Value;
		}
		
		private void loadImage(string url)
		{
			GALROREL.I.Assets.LoadSprite(url, delegate(Sprite sprite) {
				// Unity's overloaded null check is true for a destroyed tile, so a sprite that
				// arrives after destruction is dropped.
				if (this != null && sprite != null) {
					itemImage.Sprite = sprite;
				}
			}, false, true);
		}
		
        protected void SetLockImageActive(bool isActive)
        {
            lockImage.gameObject.SetActive(isActive);
        }
		
        private void onClicked() {
			if (clickEvent != null) {
				clickEvent(this, reward);
			}
		}
		
		private void Start()
		{
			button.onClick.AddListener(onClicked);
		}
		
		private event ClickDelegate clickEvent;
	}

}
