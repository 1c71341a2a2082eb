using System.Collections.Generic;

namespace Core.DAL
{
	/// <summary>
	/// Texts of the parsers' error contexts by key; the first commit calls it (DAL/BetsManager.TotoDrawsAndBets.cs) and does not
	/// contain it.
	/// </summary>
	public static class Dictionary
	{
		/// <summary>
		/// Context of the bet at a position ({0}) of a toto bets reply.
		/// </summary>
		public const string TEMPLATE_ID_UNDER_OPERATION = "TEMPLATE_ID_UNDER_OPERATION";

		static readonly Dictionary<string, string> texts = new Dictionary<string, string>
		{
			{ TEMPLATE_ID_UNDER_OPERATION, "bets[{0}]" }
		};

		public static string GetByKey(string key)
		{
			string text;
			return texts.TryGetValue(key, out text) ? text : key;
		}
	}
}
