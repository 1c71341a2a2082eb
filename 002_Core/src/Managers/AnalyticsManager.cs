namespace Core.Managers
{
	/// <summary>
	/// Analytics screen names that the app takes from Core.
	/// </summary>
	public static class AnalyticsManager
	{
		public const string SCREEN_COMPLETED_TOTO_SELECT = "CompletedTotoSelect";
	}
}
