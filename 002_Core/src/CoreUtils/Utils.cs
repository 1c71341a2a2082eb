using System;
using System.Globalization;
using System.Linq;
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
		/// The time of a Unix timestamp (seconds) in a zone hoursOffset hours from UTC.
		/// </summary>
		public static DateTime ConvertFromUnixTimestamp(long timestamp, int hoursOffset)
		{
			return ConvertFromUnixTimestamp(timestamp).AddHours(hoursOffset);
		}

		/// <summary>
		/// The Unix timestamp (seconds) of a time; a time of unspecified kind counts as UTC.
		/// </summary>
		public static long ConvertToUnixTimestamp(this DateTime date)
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

		/// <summary>
		/// The symbol of the account's currency, as the culture of language writes it: code is the account's type
		/// (AccountInfo.IdType), and the logged-in account of that type keeps its balance in the currency its
		/// Balance.Currency names by ISO letters. False, and no symbol, for another type or an account without a currency;
		/// a currency no culture knows is written with its letters.
		/// </summary>
		public static bool TryGetCurrencySymbolByCode(string language, long code, out string symbol)
		{
			symbol = null;
			var account = Core.BL.Managers.AuthorizationManager.accountInfo;
			if (account == null || account.IdType != code || account.Balance == null || string.IsNullOrEmpty(account.Balance.Currency))
				return false;
			string iso = account.Balance.Currency;
			var regions = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
				.Select(culture => new { culture, region = new RegionInfo(culture.Name) })
				.Where(item => item.region.ISOCurrencySymbol == iso).ToList();
			var own = regions.FirstOrDefault(item => item.culture.ThreeLetterISOLanguageName == language || item.culture.TwoLetterISOLanguageName == language)
				?? regions.FirstOrDefault();
			symbol = own != null ? own.region.CurrencySymbol : iso;
			return true;
		}

		/// <summary>
		/// An address on the site of the server Core uses first (scheme://host:port), format taking the language as {0}.
		/// </summary>
		public static string GetMainUrlFormatted(string format, string language)
		{
			var server = Core.DL.BaseSource.CoreIPs.FirstOrDefault();
			return (server != null ? server.Url : "") + string.Format(format, language);
		}

		/// <summary>
		/// The text with its first letter in upper case.
		/// </summary>
		public static string UppercaseFirst(this string text)
		{
			if (string.IsNullOrEmpty(text))
				return text;
			return char.ToUpper(text[0]) + text.Substring(1);
		}
	}
}
