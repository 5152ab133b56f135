/*
 * Base reply holding an error and the BestHTTP request. IsSuccess is true exactly when Error is
 * null, whatever the request state.
 */
using BestHTTP;

namespace SyreRia
{
	public class BaseResponse
	{

		private ResponseError error;
		private HTTPRequest request;
		
		public BaseResponse()
		{
		}

		public ResponseError Error
		{
			get
			{
				return error;
			}

			set
			{
				error = value;
			}
		}

		public HTTPRequest Request
		{
			get
			{
				return request;
			}

			set
			{
				request = value;
			}
		}

		public bool IsSuccess
		{
			get
			{
				return error == null;
			}
		}
	}
}
