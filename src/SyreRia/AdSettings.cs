/*
 * Holds advertising and offer configuration as a plain data object: token and reward-point payouts
 * for each ad or offer kind, timing values, enable flags, key and secret strings, and an array of
 * placements. Values come in through the property setters or stay at the type defaults (zero,
 * false, null), and the class checks no ranges. Its one piece of behaviour, getPlacementForAdType,
 * scans the placements array for an AdType code. So Placements must be assigned before that lookup
 * runs, and the AdPlacement it returns names the AdCompany providers for that slot.
 */
using System;


namespace SyreRia
{
	public class AdSettings
	{
		/// <summary>
		/// Typed as TorrentialAdCompany, separate from the AdCompany values that each AdPlacement
		/// lists.
		/// </summary>
		private TorrentialAdCompany type;
		private bool		inGameOrderFoodAvailable;
		private bool		openTabEnabled;
		private bool		orderFoodAvailable;
		private bool		orderFoodDisclaimer;
		private int			orderFoodTokens;
		private int			orderFoodCredits;
		private int			orderFoodRewardPoints;
		private int			orderFoodBonusMessageTimer;
		private string		vastTag;

		private bool		surveysAvailable;
		private int			surveyCompleteTokens;
		private int			surveyCompleteRewardPoints;
		private int			minSurveyTime;

		/// <summary>
		/// Payouts come as paired token and reward-point ints for each activity (order, survey,
		/// video view, click-through, interstitial); each one is 0 when never assigned.
		/// </summary>
		private int			videoAdViewTokens;
		private int			videoAdViewRewardPoints;

		private int			availableOffersMaxNumber;
		private int			offerCooldownTime;

		private int			idleAdTime;

		private int 		clickThroughTokens;
		private int 		clickThroughRewardPoints;

		private int			numberOfRepeatOfferAttemptsAllowed;

		private int			interstitialSkipTime;
		private int			interstitialTokens;
		private int 		interstitialRewardPoints;

		private int			claimActivationTime;

		private bool 		kiipEnabled;
		private bool		kiipRewardMessageEnabled;
		/// <summary>
		/// These key and secret strings stay null until assigned; this class only stores them and
		/// passes them back out.
		/// </summary>
		private string 		kiipTokenAppKey;
		private string		kiipTokenAppSecret;
		private string		kiipRewardPointsAppKey;
		private string		kiipRewardPointsAppSecret;

		private bool 		tapResearchEnabled;
		private int			tapResearchMaxTokens;
		private int 		tapResearchMaxRewardPoints;

		private bool		mediaBrixEnabled;

		private bool		freeGameAdsEnabled;
		private string		restaurant2UId;
		private string		menu2UName;
		private string 		image2UUrl;
		private string		userAgent;

		/// <summary>
		/// Searched in array order by getPlacementForAdType; it stays null until assigned, and that
		/// method needs it to be non-null.
		/// </summary>
		private AdPlacement[] placements;
		
		public AdSettings(){}


		public TorrentialAdCompany Type 
		{
			get							{ return type; }
			set							{ type = value; }
		}

		public int VideoAdViewRewardPoints 
		{
			get							{ return videoAdViewRewardPoints;}
			set							{ videoAdViewRewardPoints = value; }
		}

		public int VideoAdViewTokens 
		{
			get							{ return videoAdViewTokens;}
			set							{ videoAdViewTokens = value; }
		}

		public int AvailableOffersMaxNumber 
		{
			get							{ return availableOffersMaxNumber;}
			set							{ availableOffersMaxNumber = value;}
		}

		public int OfferCooldownTime 
		{
			get							{ return offerCooldownTime;}
			set							{ offerCooldownTime = value; }
		}

		public bool InGameOrderFoodAvailable 
		{
			get							{ return inGameOrderFoodAvailable;}
			set							{ inGameOrderFoodAvailable = value; }
		}

		public bool OpenTabEnabled 
		{
			get							{ return openTabEnabled;}
			set							{ openTabEnabled = value; }
		}

		public bool OrderFoodAvailable 
		{
			get							{ return orderFoodAvailable;}
			set							{ orderFoodAvailable = value; }
		}

		public bool OrderFoodDisclaimer 
		{
			get							{ return orderFoodDisclaimer;}
			set							{ orderFoodDisclaimer = value; }
		}

		public int OrderFoodTokens 
		{
			get							{ return orderFoodTokens; }
			set							{ orderFoodTokens = value; }
		}

		public int OrderFoodCredits 
		{
			get							{ 
				return orderFoodCredits; 
			}
			set							{ 
				orderFoodCredits = value; 
			}
		}

		public int OrderFoodRewardPoints 
		{
			get							 { return orderFoodRewardPoints; }
			set							{ orderFoodRewardPoints = value;}
		}

		public int OrderFoodBonusMessageTimer 
		{
			get							{ return orderFoodBonusMessageTimer;}
			set							{ orderFoodBonusMessageTimer = value; }
		}

		public string VastTag 
		{
			get							{ return vastTag; }
			set							{ vastTag = value; }
		}

		public bool SurveysAvailable 
		{
			get							{ return surveysAvailable;}
			set							{ surveysAvailable = value; }
		}

		public int SurveyCompleteTokens 
		{
			get							{ return surveyCompleteTokens;}
			set							{ surveyCompleteTokens = value; }
		}

		public int SurveyCompleteRewardPoints 
		{
			get							{ return surveyCompleteRewardPoints;}
			set							{ surveyCompleteRewardPoints = value;}
		}

		public int MinSurveyTime 
		{
			get							{ return minSurveyTime;}
			set							{ minSurveyTime = value;}
		}

		public int IdleAdTime 
		{
			get							{ return idleAdTime; }
			set							{ idleAdTime = value; }
		}

		public int InterstitialSkipTime 
		{
			get							{ return interstitialSkipTime; }
			set							{ interstitialSkipTime = value; }
		}

		public int InterstitialRewardPoints 
		{
			get							{ return interstitialRewardPoints; }
			set							{ interstitialRewardPoints = value; }
		}

		public int InterstitialTokens 
		{
			get							{ return interstitialTokens; }
			set							{ interstitialTokens = value; }
		}

		public int ClickThroughRewardPoints 
		{
			get							{ return clickThroughRewardPoints;	}
			set							{ clickThroughRewardPoints = value;	}
		}

		public int ClickThroughTokens 
		{
			get							{ return clickThroughTokens;		}
			set							{ clickThroughTokens = value;		}
		}

		public int NumberOfRepeatOfferAttemptsAllowed 
		{
			get							{ return numberOfRepeatOfferAttemptsAllowed;}
			set							{ numberOfRepeatOfferAttemptsAllowed = value;	}
		}

		public int ClaimActivationTime 	
		{
			get							{ return claimActivationTime;	}
			set							{ claimActivationTime = value;	}
		}

		/// <summary>
		/// Getter only, like the next flag and the two enable flags further down. None of them can
		/// be assigned through a property, so callers see only the private field, which starts as
		/// false.
		/// </summary>
		public bool KiipEnabled 
		{
			get							{ return kiipEnabled; }
		}

		public bool KiipRewardMessageEnabled 
		{
			get							{ return kiipRewardMessageEnabled;}
		}

		public string KiipRewardPointsAppKey 
		{
			get							{ return kiipRewardPointsAppKey; }
			set							{ kiipRewardPointsAppKey = value; }
		}

		public string KiipRewardPointsAppSecret 
		{
			get							{ return kiipRewardPointsAppSecret; }
			set							{ kiipRewardPointsAppSecret = value; }
		}

		public string KiipTokenAppKey 
		{
			get							{ return kiipTokenAppKey; }
			set							{ kiipTokenAppKey = value; }
		}

		public string KiipTokenAppSecret 
		{
			get							{ return kiipTokenAppSecret; }
			set							{ kiipTokenAppSecret = value; }
		}

		public bool TapResearchEnabled 
		{
			get							{ return tapResearchEnabled; }
			set							{ tapResearchEnabled = value; }
		}

		public int TapResearchMaxRewardPoints 
		{
			get							{ return tapResearchMaxRewardPoints; }
			set							{ tapResearchMaxRewardPoints = value; }
		}

		public int TapResearchMaxTokens 
		{
			get							{ return tapResearchMaxTokens; }
			set							{ tapResearchMaxTokens = value; }
		}

		public bool MediaBrixEnabled 
		{
			get							{ return mediaBrixEnabled; }
		}

		public bool FreeGameAdsEnabled 
		{
			get							{ return freeGameAdsEnabled; }
		}

		public string Restaurant2UId 
		{
			get							{ return restaurant2UId; }
			set							{ restaurant2UId = value; }
		}

		public string Image2UUrl 
		{
			get							{ return image2UUrl; }
			set							{ image2UUrl = value; }
		}

		public string Menu2UName 
		{
			get							{ return menu2UName; }
			set							{ menu2UName = value; }
		}

		public string UserAgent 
		{
			get							{ return userAgent; }
			set							{ userAgent = value; }
		}

		public AdPlacement[] Placements 
		{
			get							{ return placements;}
			set							{ placements = value; }
		}

		/// <summary>
		/// Returns the first placement whose Code equals adType, or null when none matches. With
		/// duplicate codes the earlier entry wins: for placements [A, B, C] where A and C share a
		/// code, a query for that code returns A. A null placements array makes the foreach throw
		/// NullReferenceException, and a null element throws at placement.Code. Callers must assign
		/// a fully populated array first and must handle the null result.
		/// </summary>
		public AdPlacement getPlacementForAdType(AdType adType)
		{
			foreach(AdPlacement placement in placements)
			{
				if(placement.Code == adType)
				{
					return placement;
				}
			}
			// Reached only after every entry was checked without a match; an empty array comes
			// straight here.
			return null;
		}
	}

}
