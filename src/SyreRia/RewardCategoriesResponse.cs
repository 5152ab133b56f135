/*
 * Reply carrying the array of reward categories in one property.
 */
namespace SyreRia
{
	public class RewardCategoriesResponse : BaseResponse
	{
		private RewardCategory[] categories;

		public RewardCategory[] Categories 
		{
			get { return categories; }
			set { categories = value; }
		}
	}
}
