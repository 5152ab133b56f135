/*
 * Wraps one RestaurantSettings object under the inherited plain Success flag.
 */
namespace SyreRia
{
	public class RestaurantSettingsResponse:BaseFloResponse
	{
		private RestaurantSettings settings;

		public RestaurantSettingsResponse () : base()
		{
		}

		public RestaurantSettings Settings
		{
			get
			{
				return settings;
			}

			set
			{
				settings = value;
			}
		}
	}
}
