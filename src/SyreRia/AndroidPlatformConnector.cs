/*
 * Adds no overrides, so each call falls through to the logging base methods.
 */
namespace SyreRia
{
	public class AndroidPlatformConnector :AbstractPlatformConnector
	{
		public AndroidPlatformConnector ()
		{
		
		}
	}
}
