/*
 * Holds the official rules URL string that Settings.Legal exposes.
 */
namespace SyreRia
{
	public class LegalSettings
	{
		private string officialRulesUrl;
		public LegalSettings() {}

		public string OfficialRulesUrl 
		{
			get							{ return officialRulesUrl; }
			set							{ officialRulesUrl = value; }
		}
	}
}
