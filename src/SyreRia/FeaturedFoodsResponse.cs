/*
 * Reads the JSON "data" array into Foods. Success stays the inherited plain flag.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class FeaturedFoodsResponse:BaseFloResponse
	{
		[JsonProperty("data")]
		private FeaturedFood[] foods;

		public FeaturedFoodsResponse ():base()
		{
		}

		public FeaturedFood[] Foods
		{
			get
			{
				return foods;
			}

			set
			{
				foods = value;
			}
		}
	}
}
