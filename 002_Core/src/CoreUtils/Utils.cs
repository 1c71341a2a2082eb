using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Core.CoreUtils
{
	public static class Utils
	{
		static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// The UTC time of a Unix timestamp (seconds).
		/// </summary>
		public static DateTime ConvertFromUnixTimestamp(long timestamp)
		{
			return UnixEpoch.AddSeconds(timestamp);
		}

		/// <summary>
		/// The Unix timestamp (seconds) of a time; a time of unspecified kind counts as UTC.
		/// </summary>
		public static long ConvertToUnixTimestamp(DateTime date)
		{
			if (date.Kind == DateTimeKind.Local)
				date = date.ToUniversalTime();
			return (long)(date - UnixEpoch).TotalSeconds;
		}

		/// <summary>
		/// An address of the form name@domain.zone, without spaces.
		/// </summary>
		public static bool IsEmailValid(string email)
		{
			return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
		}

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
