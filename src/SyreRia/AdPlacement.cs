/*
 * Links one ad type code to the array of ad companies that serve it;
 * AdSettings.getPlacementForAdType finds placements by this code.
 */
using UnityEngine;


namespace SyreRia
{
	public class AdPlacement
	{
		private	AdType code;
		private AdCompany[] providers;


		public AdPlacement(){}


		public AdType Code
		{
			get{ return code;}
			set{ code = value;}
		}

		public AdCompany[] Providers
		{
			get{ return providers;}
			set{ providers = value;}
		}
	}

}
