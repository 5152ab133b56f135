/*
 * Shows one reward as a card with its name, price and image, plus a lock icon when the user's
 * points cannot cover it; a click raises OnSelect with this card.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
	public class BottomPromoReward : BaseMonoBehaviour
	{		
		public RewardSelected OnSelect;
		public RewardImage RewardImage;
		public Image LockIcon;
		public Image LockOverlay;
		public Button HitArea;

		public Text NameLabel;
		public Text PriceLabel;

		private Reward reward;

		public bool IsLoaded { get { return RewardImage.IsComplete; } }
		public Reward Reward { get { return reward; } }

		private bool LockControlsActive
		{
			get { return LockIcon.gameObject.activeSelf; }
			set 
			{
				LockIcon.gameObject.SetActive(value);
			}
		}

		protected override void Awake()
		{
			base.Awake();
			HitArea.gameObject.SetActive(true);
		}

		/// <summary>
		/// Stores the reward and then fills the labels, adding " per entry" to the price of prize
		/// drawings; a null reward clears everything and hides the lock.
		/// </summary>
		public void UpdateInfo(Reward reward, float userRewardPoints)
		{
			this.reward = reward;
			
			if(reward != null)
			{			
				NameLabel.text = reward.Name;
				if(reward.PrizeDrawing)
				{
					PriceLabel.text = reward.Value.FormatValueWithCommas(true) + " per entry";
				}
				else
				{
					PriceLabel.text = reward.Value.FormatValueWithCommas(true);
				}
				UpdateLockOverlay(userRewardPoints);
				RewardImage.Image = reward.Creatives.Normal;
			}
			else
			{
				NameLabel.text = string.Empty;
				PriceLabel.text = string.Empty;
				RewardImage.Image = null;
				LockControlsActive = false;
			}
		}
		public void UpdateLockOverlay(float userRewardPoints)
		{
			// The card is locked when points are negative, when there is no reward, or when the
			// value is more than the points; a value of 500 locks at 300 points but not at 500.
			LockControlsActive = userRewardPoints < 0 || reward == null || reward.Value > userRewardPoints;
		}

		public void OnRewardButtonClick()
		{
			OnSelect(this);
		}
		
		public delegate void RewardSelected(BottomPromoReward reward);
	}
}
