namespace SyreRia
{
	public class AdCompleteInfo
	{
		private AdCompany adCompany;
		private AdType adType;

		public AdCompleteInfo(AdCompany adCompany, AdType adType)
		{
			this.adCompany = adCompany;
			this.adType = adType;
		}

		public AdCompany AdCompany
		{
			get { return adCompany; }
		}

		public AdType AdType
		{
			get { return adType; }
		}
	}
}
