namespace Core.BL.Helpers
{
	/// <summary>
	/// Text templates of Core's own labels (SportEvent names its event and its intermediate scores with them). The
	/// first commit calls this class and does not contain it.
	/// </summary>
	public static class CoreLocalization
	{
		public class Locale
		{
			/// <summary>
			/// Event name from the home and the away side.
			/// </summary>
			public string EventNameTemplate { get; set; }

			/// <summary>
			/// Intermediate (per-period) scores after the score.
			/// </summary>
			public string ParticularScoreTemplate { get; set; }
		}

		public static Locale CurrentLocale { get; set; } = new Locale { EventNameTemplate = "{0} - {1}", ParticularScoreTemplate = "({0})" };
	}
}
