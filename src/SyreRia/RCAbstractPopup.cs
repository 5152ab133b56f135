/*
 * Base for reward center popups. SetRC must run before Hide, which forwards this popup to the
 * reward center's HidePopup.
 */
namespace SyreRia
{
	using UnityEngine;

	public class RCAbstractPopup : MonoBehaviour
	{
		protected RewardCenterPopup rewardCenter;

		public RCAbstractPopup()
		{
		}

		public void SetRC(RewardCenterPopup rewardCenter)
		{
			this.rewardCenter = rewardCenter;
		}

		public void Hide()
		{
			rewardCenter.HidePopup(this);
		}
	}
}
