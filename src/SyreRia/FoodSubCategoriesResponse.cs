/*
 * Holds sub-category entries. Success always returns true, even when Categories is null.
 */
namespace SyreRia
{
	public class FoodSubCategoriesResponse:BaseFloResponse
	{
		private FoodSubCategory[] categories;

		public FoodSubCategoriesResponse () : base()
		{
		}

		public FoodSubCategory[] Categories
		{
			get
			{
				return categories;
			}

			set
			{
				categories = value;
			}
		}

		public override bool Success
		{
			get
			{
				return true;
			}
		}
	}
}
