/*
 * Reply with no fields of its own beyond the base Success flag.
 */
namespace SyreRia
{
	public class SetTipAmountResponse:BaseFloResponse
	{
		public SetTipAmountResponse()
		{
		}
	}
}
