/*
 * Holds three image strings for one reward at normal, large and thumbnail sizes; Reward.Creatives
 * stays null until one is assigned.
 */
namespace SyreRia
{
	public class RewardCreatives
	{
		private string normal;
		private string large;
		private string thumb;

		public RewardCreatives() {}

		public string Large {
			get 					{ return large; }
			set 					{ large = value; }
		}

		public string Normal {
			get 					{ return normal; }
			set 					{ normal = value; }
		}

		public string Thumb {
			get 					{ return thumb; }
			set 					{ thumb = value; }
		}
	}
}
