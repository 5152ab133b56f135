/*
 * Overrides nothing, so each call only writes the base log line.
 */
namespace SyreRia
{
	public class IosPlatformConnector :AbstractPlatformConnector
	{
		public IosPlatformConnector ()
		{
		
		}
	}
}
