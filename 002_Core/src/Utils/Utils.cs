using System;
using System.Globalization;

namespace Core.Utils
{
	/// <summary>
	/// Conversions of what the user types and sees: stakes, waiting times, item counts.
	/// </summary>
	public static class Utils
	{
		/// <summary>
		/// A sum as the user types it: digits with a point or a comma before the cents, spaces between the thousands
		/// allowed. False (and 0) for anything else.
		/// </summary>
		public static bool CurrencyStringToDouble(string text, out double value)
		{
			value = 0;
			if (string.IsNullOrWhiteSpace(text))
				return false;
			string plain = text.Replace(" ", "").Replace("\u00a0", "").Replace(',', '.');
			return double.TryParse(plain, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value);
		}

		/// <summary>
		/// A time span written with a custom TimeSpan format (e.g. hh\:mm\:ss); a span below zero counts as zero.
		/// </summary>
		public static string TimeSpanToString(TimeSpan span, string format)
		{
			if (span < TimeSpan.Zero)
				span = TimeSpan.Zero;
			return span.ToString(format, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The count on a badge: the number, or 99+ above 99.
		/// </summary>
		public static string FormatItemsCount(int count)
		{
			return count > 99 ? "99+" : count.ToString(CultureInfo.InvariantCulture);
		}
	}
}
