/*
 * Platform connector that overrides nothing, so every call only logs.
 */
namespace SyreRia
{
	public class AirportIosPlatformConnector : AbstractPlatformConnector
	{
		public AirportIosPlatformConnector ()
		{
		}
	}
}
