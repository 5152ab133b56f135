/*
 * Describes one menu item. It holds ids for the item, its menu, category and modifier collection,
 * text and image fields, three float prices, and active and non-tippable flags. No field carries a
 * JsonProperty name, and Success is the inherited BaseFloResponse flag rather than derived from
 * these values.
 */
namespace SyreRia
{
	public class FoodItemResponse:BaseFloResponse
	{
		private bool active;
		/// <summary>
		/// Base, regular and display prices are kept separately as floats; nothing here computes
		/// one from another.
		/// </summary>
		private float basePrice;
		private int categoryId;
		private string description;
		private int id;
		private string imageUrl;
		/// <summary>
		/// Detail images come as two strings, one for landscape, apart from ImageUrl.
		/// </summary>
		private string detailImage;
		private string detailImageLandscape;
		private int menuId;
		private string name;
		private float price;
		private float displayPrice;
		/// <summary>
		/// Defaults to 0 until set.
		/// </summary>
		private int modifierCollectionId;
		/// <summary>
		/// Defaults to false until set.
		/// </summary>
		private bool nonTippable;

		public FoodItemResponse():base()
		{
		}

		public bool Active
		{
			get
			{
				return active;
			}

			set
			{
				active = value;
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
	}
}
