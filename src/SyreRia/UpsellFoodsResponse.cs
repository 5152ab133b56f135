/*
 * Reads the JSON "upsells" array into Foods. Success keeps the inherited plain flag.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class UpsellFoodsResponse:BaseFloResponse
	{
		[JsonProperty("upsells")]
		private Food[] foods;

		public UpsellFoodsResponse () : base()
		{
		}

		public Food[] Foods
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
