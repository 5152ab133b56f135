/*
 * Base popup that instantiates a copy of a reward info view under rewardDetailRoot and fills it
 * with the reward. When no view is assigned in the inspector, the prefab is loaded from Resources
 * first, and the copy is parented without keeping its world position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia {
	public class RCRewardDetailPopup : RCAbstractPopup {

#pragma warning disable 0649
		[SerializeField]
		private Transform rewardDetailRoot;
		
		[SerializeField]
		private RCRewardInfoView rewardInfoView;
#pragma warning restore 0649
		
		private Reward reward;
		
		public void Initialize(Reward reward, bool isActiveAboutText = true)
		{
			this.reward = reward;
			
			createRewardDetailView();
			rewardInfoView.Initialize(reward, isActiveAboutText);
		}
		
		private void createRewardDetailView()
		{
			if (rewardInfoView == null) {
				rewardInfoView = Resources.Load<RCRewardInfoView>("Prefabs/RewardCenter/RCRewardInfoView");
			}
			
			rewardInfoView = Instantiate(rewardInfoView);
			rewardInfoView.transform.SetParent(rewardDetailRoot, false);
		}
		
	}
	
}
