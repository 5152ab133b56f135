/*
 * Holds a single menu update interval; Settings exposes it through the Flo property.
 */
namespace SyreRia
{
	public class FloSettings
	{
		private int floMenuUpdateInterval;
		public FloSettings() {}

		public int FloMenuUpdateInterval 
		{
			get								{ return floMenuUpdateInterval; }
			set								{ floMenuUpdateInterval = value; }
		}
	}
}
