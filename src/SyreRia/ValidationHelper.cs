using System.Text.RegularExpressions;

namespace SyreRia
{
	public class ValidationHelper
	{
		private static readonly Regex emailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$");

		public static bool IsEmail(string text)
		{
			return emailRegex.IsMatch(text);
		}
	}
}
