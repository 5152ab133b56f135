namespace SyreRia
{
	public class FoodSubCategory
	{
		private int categoryId;
		private string displayName;
		private string mediaId;
		private int sortOrder;
		private string imageUrl;

		public FoodSubCategory()
		{
		}

		public int CategoryId
		{
			get
			{
				return categoryId;
			}

			set
			{
				categoryId = value;
			}
		}

		public string DisplayName
		{
			get
			{
				return displayName;
			}

			set
			{
				displayName = value;
			}
		}

		public string MediaId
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

		public int SortOrder
		{
			get
			{
				return sortOrder;
			}

			set
			{
				sortOrder = value;
			}
		}

		public string ImageUrl
		{
			get
			{
				return imageUrl;
			}

			set
			{
				imageUrl = value;
			}
		}
	}
}
