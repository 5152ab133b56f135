/*
 * Base for replies whose virtual Success subclasses often derive from their own fields.
 */
namespace SyreRia
{
	public class BaseFloResponse
	{
		private bool success;

		public BaseFloResponse ()
		{
		}

		public virtual bool Success
		{
			get
			{
				return success;
			}

			set
			{
				success = value;
			}
		}
	}
}
