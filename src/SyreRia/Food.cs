namespace SyreRia
{
	/// <summary>
	/// A menu item of the venue's menu, or a modifier's option.
	/// </summary>
	public class Food
	{
		private int id;
		private int menuId;
		private int categoryId;
		private int sortOrder;
		private string name;
		private string title;
		private string description;
		private float price;
		private float displayPrice;
		private float basePrice;
		private string imageUrl;
		private string detailImage;
		private string detailImageLandscape;
		private int modifierCollectionId;
		private bool nonTippable;
		private bool selectedByDefault;

		public Food()
		{
		}

		public int Id
		{
			get
			{
				return id;
			}

			set
			{
				id = value;
			}
		}

		public int MenuId
		{
			get
			{
				return menuId;
			}

			set
			{
				menuId = value;
			}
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

		public string Title
		{
			get
			{
				return title;
			}

			set
			{
				title = value;
			}
		}

		public string Description
		{
			get
			{
				return description;
			}

			set
			{
				description = value;
			}
		}

		public float Price
		{
			get
			{
				return price;
			}

			set
			{
				price = value;
			}
		}

		public float DisplayPrice
		{
			get
			{
				return displayPrice;
			}

			set
			{
				displayPrice = value;
			}
		}

		public float BasePrice
		{
			get
			{
				return basePrice;
			}

			set
			{
				basePrice = value;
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

		public string DetailImage
		{
			get
			{
				return detailImage;
			}

			set
			{
				detailImage = value;
			}
		}

		public string DetailImageLandscape
		{
			get
			{
				return detailImageLandscape;
			}

			set
			{
				detailImageLandscape = value;
			}
		}

		public bool NonTippable
		{
			get
			{
				return nonTippable;
			}

			set
			{
				nonTippable = value;
			}
		}

		public bool SelectedByDefault
		{
			get
			{
				return selectedByDefault;
			}

			set
			{
				selectedByDefault = value;
			}
		}

		public int ModifierCollectionId
		{
			get
			{
				return modifierCollectionId;
			}

			set
			{
				modifierCollectionId = value;
			}
		}

		public bool HasModifiers
		{
			get
			{
				return modifierCollectionId > 0;
			}
		}
	}
}
