/*
 * Gathers app-wide configuration into one object graph. Scalar values for starting balances,
 * bonuses and idle timings sit at the top, with nested settings objects for each area:
 * FloSettings, RewardsSettings, JackpotSettings, AdSettings, LegalSettings,
 * NotificationUpdateSettings and BonusCodeSettings. Every member is a plain get/set pair over a
 * private field, so nothing is validated or computed. Unset object members stay null, and callers
 * must check them before reading nested values. Two IapProduct arrays list purchasable products,
 * and States maps a string key to an array of StateInfo entries.
 */
using System.Collections.Generic;

namespace SyreRia
{
	public class Settings
	{
		private	int				signUpBonus;
		private int				initialTokens;
		private int				initialPPTokens;
		/// <summary>
		/// Reward-point amounts are float here while token amounts are int, in line with
		/// User.RewardPoints being float.
		/// </summary>
		private float			initialRewardPoints;
		private int				promoPanelRefreshInterval;
		private int				dailyBonusTokens;
		private float			dailyBonusRewardPoints;
		private float			idleWarningTime;
		private float			idleSessionCloseTime;
		private bool			canadianLawApplicable;
		private string			cdn;
		private string[]		disabledRewardCategories;
		/// <summary>
		/// Uses the default string comparer, so key lookups are ordinal and case-sensitive. The
		/// indexer throws KeyNotFoundException for a missing key, so TryGetValue is the way to
		/// probe, and the whole dictionary is null until assigned.
		/// </summary>
		private Dictionary<string, StateInfo[]> states;
		private IapProduct[]	iapProducts;
		/// <summary>
		/// Kept separate from iapProducts; both arrays hold IapProduct items and start as null.
		/// </summary>
		private IapProduct[]	bonusCreditIapProducts;


		private FloSettings 				flo;
		private RewardsSettings				rewards;
		private JackpotSettings				jackpot;
		private AdSettings					ads;
		private LegalSettings				legal;
		/// <summary>
		/// The field is named notification but is exposed as the Notifications property, so
		/// anything that maps members by name sees two different spellings.
		/// </summary>
		private NotificationUpdateSettings	notification;
		private BonusCodeSettings			appBonus;

		public Settings() {}


		public float InitialRewardPoints 
		{
			get						{ return initialRewardPoints; }
			set						{ initialRewardPoints = value;	}
		}

		public int InitialTokens 
		{
			get						{ return initialTokens;	}
			set						{ initialTokens = value;	}
		}

		public int InitialPPTokens 
		{
			get						{ return initialPPTokens;	}
			set						{ initialPPTokens = value;	}
		}

		public int PromoPanelRefreshInterval 
		{
			get						{ return promoPanelRefreshInterval;	}
			set						{ promoPanelRefreshInterval = value;	}
		}

		public int SignUpBonus 
		{
			get						{ return signUpBonus;	}
			set						{ signUpBonus = value;	}
		}

		public float DailyBonusRewardPoints 
		{
			get						{ return dailyBonusRewardPoints; }
			set						{ dailyBonusRewardPoints = value; }
		}

		public int DailyBonusTokens 
		{
			get						{ return dailyBonusTokens; }
			set						{ dailyBonusTokens = value; }
		}

		public float IdleWarningTime 
		{
			get						{ return idleWarningTime; }
			set						{ idleWarningTime = value; }
		}

		public float IdleSessionCloseTime 
		{
			get						{ return idleSessionCloseTime; }
			set						{ idleSessionCloseTime = value; }
		}

		public bool CanadianLawApplicable 
		{
			get						{ return canadianLawApplicable; }
			set						{ canadianLawApplicable = value; }
		}

		public FloSettings Flo 
		{
			get						{ return flo; }
			set						{ flo = value; }
		}

		public RewardsSettings Rewards 
		{
			get						{ return rewards; }
			set						{ rewards = value; }
		}

		public LegalSettings Legal 
		{
			get						{ return legal; }
			set						{ legal = value; }
		}

		public AdSettings Ads 
		{
			get						{ return ads; }
			set						{ ads = value; }
		}

		public NotificationUpdateSettings Notifications 
		{
			get						{ return notification; }
			set						{ notification = value; }
		}

		public JackpotSettings Jackpot 
		{
			get						{ return jackpot; }
			set						{ jackpot = value; }
		}

		public string Cdn 
		{
			get						{ return cdn; }
			set						{ cdn = value; }
		}

		public Dictionary<string, StateInfo[]> States 
		{
			get						{ return states; }
			set						{ states = value; }
		}

		public string[] DisabledRewardCategories 
		{
			get						{ return disabledRewardCategories; }
			set						{ disabledRewardCategories = value; }
		}

		public IapProduct[] IapProducts 
		{
			get						{ return iapProducts; }
			set						{ iapProducts = value; }
		}

		public IapProduct[] BonusCreditIapProducts 
		{
			get						{ return bonusCreditIapProducts; }
			set						{ bonusCreditIapProducts = value; }
		}

		public BonusCodeSettings AppBonus 
		{
			get						{ return appBonus;}
			set						{ appBonus = value;}
		}
	}
}
