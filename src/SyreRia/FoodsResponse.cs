/*
 * Reads the JSON "menuItems" array into Foods under the inherited Success flag.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class FoodsResponse:BaseFloResponse
	{
		[JsonProperty("menuItems")]
		private Food[] foods;

		public FoodsResponse () : base()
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
