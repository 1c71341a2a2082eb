using Core.DL;

namespace Core.BL.Managers
{
	/// <summary>
	/// Geolocation: whether the user's region may use the service. Holds the result type that
	/// Core.DAL.GeolocationManager returns.
	/// </summary>
	public static class GeolocationManager
	{
		public class IsAllowedRegionCompletedEventArgs : BaseApiCallCompletedEventArgs
		{
			public bool IsAllowed { get; set; }

			public IsAllowedRegionCompletedEventArgs(bool isAllowed, CallError error) : base(error)
			{
				IsAllowed = isAllowed;
			}
		}
	}
}
