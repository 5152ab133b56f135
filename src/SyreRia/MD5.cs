using System.Text;

namespace SyreRia
{
	public class MD5
	{
		/// <summary>The MD5 digest of the UTF-8 text as lowercase hex, as passwords are sent to the server.</summary>
		public static string Hash(string text)
		{
			using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
			{
				byte[] digest = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
				StringBuilder builder = new StringBuilder(digest.Length * 2);
				foreach (byte b in digest)
				{
					builder.Append(b.ToString("x2"));
				}
				return builder.ToString();
			}
		}
	}
}
