namespace SyreRia
{
	public class FeaturedFood : Food
	{
		private int mediaId;

		public FeaturedFood() : base()
		{
		}

		public int MediaId
		{
			get
			{
				return mediaId;
			}

			set
			{
				mediaId = value;
			}
		}
	}
}
