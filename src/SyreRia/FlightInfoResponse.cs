/*
 * Maps the JSON "data" object onto Flight. Success is the inherited plain flag.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class FlightInfoResponse : BaseFloResponse
	{
		[JsonProperty("data")]
		private FlightInfo flight;

		public FlightInfoResponse () : base ()
		{
		}

		public FlightInfo Flight
		{
			get
			{
				return flight;
			}

			set
			{
				flight = value;
			}
		}
	}
}
