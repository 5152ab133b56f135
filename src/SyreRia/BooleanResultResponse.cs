/*
 * Response whose only payload is a single bool Result, false by default.
 */
namespace SyreRia
{
	public class BooleanResultResponse : BaseResponse
	{
		private bool result;

		public BooleanResultResponse() : base()
		{
		}

		public bool Result
		{
			get
			{
				return result;
			}

			set
			{
				result = value;
			}
		}
	}
}
