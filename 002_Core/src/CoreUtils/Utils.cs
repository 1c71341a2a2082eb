using System.Security.Cryptography;
using System.Text;

namespace Core.CoreUtils
{
	public static class Utils
	{
		/// <summary>
		/// Lower-case hex MD5 of the UTF-8 bytes of input.
		/// </summary>
		public static string GetMd5Hash(MD5 md5, string input)
		{
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? ""));
			StringBuilder result = new StringBuilder();
			foreach (byte b in hash)
				result.Append(b.ToString("x2"));
			return result.ToString();
		}
	}
}
