/*
 * Fills one row of the recent-wins list with the prize name, the date it was won and an image
 * loaded from a URL.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

namespace SyreRia
{
	public class RecentPrizesWonItem : MonoBehaviour
	{
		#region Serialized fields

		[SerializeField]
		private Text nameText;	
		[SerializeField]
		private Text dateText;
		[SerializeField]
		private LoadableImage itemImage;

		#endregion
		#region Public methods

		private RalviDor.RecentWinReward recentWinReward;

		public virtual void Initialize(RalviDor.RecentWinReward recentWinReward)
		{
			this.recentWinReward = recentWinReward;		
			setName(recentWinReward.Name);
			// The date uses the invariant culture, so the month/day/two-digit-year layout does not
			// change with the device's settings.
			dateText.text = "Won " + recentWinReward.CreatedAt.ToString("M/d/yy", CultureInfo.InvariantCulture);
			loadImage(recentWinReward.Image);
		}

		#endregion
		#region Private methods
		
		private void setName(string name)
		{
			// Names longer than 33 characters are cut to 30 and given "...", so a 40-character
			// name shows as 33 characters; names of 33 or fewer are shown whole.
			if(name.Length > 33)
			{
				name = name.Substring(0, 30);
				name += "...";
			}
			nameText.text = name;
		}

		private void loadImage(string url)
		{
			GALROREL.I.Assets.LoadSprite(url, delegate(Sprite sprite) 
			{ 
					if(this != null && sprite != null)
					{
						itemImage.Sprite = sprite;
					}
					});
		}
		#endregion

		#region Unity

		void Start ()
		{
			
		}
		
		#endregion
	}
}
