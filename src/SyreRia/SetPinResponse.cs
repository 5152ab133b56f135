/*
 * Adds nothing; only the inherited Success flag is carried.
 */
namespace SyreRia
{
	public class SetPinResponse:BaseFloResponse
	{
		public SetPinResponse()
		{
		}
	}
}
