/*
 * Maps one JSON string field, renamed by JsonProperty, onto GameApiKey. Success is inherited.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class TerminalInfoResponse : BaseFloResponse
	{
		[JsonProperty("GAME_API_SECRET")]
		private string gameApiKey;

		public TerminalInfoResponse () : base()
		{
		}

		public string GameApiKey
		{
			get
			{
				return gameApiKey;
			}

			set
			{
				gameApiKey = value;
			}
		}
	}
}
