namespace Core.BL
{
	/// <summary>
	/// Sections of CachingManager that the app names through Core.
	/// </summary>
	public static class CachingManagerBase
	{
		/// <summary>
		/// The future live events of the calendar.
		/// </summary>
		public const string FUTURE_LIVE_SERIALIZATION_FILE = "FutureLiveEvents";
	}
}
