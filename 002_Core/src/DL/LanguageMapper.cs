namespace Core.DL
{
	/// <summary>
	/// Преобразование iso3 в Id языка
	/// </summary>
	public static class LanguageMapper
	{
		/// <summary>
		/// The app's languages, as Java's Locale names them (two letters).
		/// </summary>
		public const string LANGUAGE_EN = "en";
		public const string LANGUAGE_FR = "fr";
		public const string LANGUAGE_RU = "ru";

		/// <summary>
		/// Текущий язык
		/// </summary>
		static string _CurrentLanguage;

		/// <summary>
		/// Shared by the whole app with no locking; null until first set.
		/// </summary>
		public static string CurrentLanguage {
			set { _CurrentLanguage = value; }
			get { return _CurrentLanguage; }
		}

		/// <summary>
		/// Matching is exact and case-sensitive; any other code, including null, falls to the
		/// default and yields 1.
		/// </summary>
		public static int GetLanguageId(string iso3) {
			switch (iso3) {
			case "rus":
				return 1;
			case "eng":
				return 2;
			case "ukr":
				return 0;
			case "ger":
				return 4;
			default:
				return 1;
			}
		}
	}
}
