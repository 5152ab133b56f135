/*
 * Landscape reward tile that adds an end-time line, an entries badge for prize drawings and a
 * days-left clock to the base tile. Initialize runs the base fill first and then these extras.
 * SetEntriesCount is public so the badge can be updated later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SyreRia;
using RalviDor;
using System.Globalization;

namespace SyreRia {

	public class RCRewardItemLandscape : RCRewardItem
	{
		[SerializeField]
		private Text dateText;
		
		[SerializeField]
		private GameObject clockObject;
		
		[SerializeField]
		private GameObject entriesObject;

		[SerializeField]
		private Text entriesCount;

		[SerializeField]
		private Text totalEntriesCount;
		
		[SerializeField]
		private Text leftDaysCount;
		
		public Reward Reward {
			get {
				return reward;
			}
		}
		
		public override void Initialize(Reward reward, RewardEntry entry = null)
		{
			base.Initialize(reward, entry);

			this.reward = reward;
			
			dateText.text = "Ends " + reward.EndsAt.ToString("M/d/yy h:mmtt", CultureInfo.InvariantCulture).ToLower() + " ET";

			if (reward.PrizeDrawing) 
            {
			
            	    SetEntriesCount(entry);
			}
			
			setLeftDays();
			
		}

		public void SetEntriesCount(RewardEntry entry)
        {
            // The badge appears only for a positive entry count; a null entry or zero hides it.
            if (entry != null && entry.Entries > 0)
            {
				entriesObject.SetActive(true);
				entriesCount.text = TextUtils.FormatValueWithCommas(entry.Entries, true);
			}
				
			else
			{
				entriesObject.SetActive(false);
			}
		}
		
		private void setLeftDays()
        {
			// TimeSpan.Days truncates, so 9 days 23 hours gives 9 and shows 9 Days Left!; the
			// clock is turned on only for 1 to 9 days.
			double daysLeft = (reward.EndsAt - DateTime.Now).Days;
			
			if (daysLeft > 0 && daysLeft < 10) 
            {
				clockObject.SetActive(true);
				leftDaysCount.text = daysLeft + " Days Left!";
			}
		}
	}

}
