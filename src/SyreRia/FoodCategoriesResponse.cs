/*
 * Reads the JSON "data" array into Categories. Success is fixed at true, so even a null or empty
 * array counts as success.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class FoodCategoriesResponse : BaseFloResponse
	{
		[JsonProperty("data")]
		private FoodCategory[] categories;
		
		public FoodCategoriesResponse () : base()
		{
		}

		public FoodCategory[] Categories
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
