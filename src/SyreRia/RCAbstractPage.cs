/*
 * Base for reward center pages. SetRC must be called before Hide, which asks that reward center to
 * hide this page. Refresh does nothing unless a page overrides it.
 */
namespace SyreRia
{
	using UnityEngine;

	public abstract class RCAbstractPage : MonoBehaviour
	{
		protected RewardCenterPopup rewardCenter;

		protected RCAbstractPage()
		{
		}

		public void SetRC(RewardCenterPopup rewardCenter)
		{
			this.rewardCenter = rewardCenter;
		}

		public virtual void Refresh()
		{
		}

		protected void Hide()
		{
			rewardCenter.HidePage(this);
		}
	}
}
