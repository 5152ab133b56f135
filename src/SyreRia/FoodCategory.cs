namespace SyreRia
{
	public class FoodCategory
	{
		private int categoryId;
		private string name;
		private string displayName;
		private int mediaId;
		private int sortOrder;
		private string imageUrl;

		public FoodCategory()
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

		public string Name
		{
			get
			{
				return name;
			}

			set
			{
				name = value;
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
