using Android.App;

namespace GUIAndroid.Screens
{
	/// <summary>
	/// The app's resources where no activity is at hand.
	/// </summary>
	public static class General
	{
		public static string GetString(int resId)
		{
			return Application.Context.GetString(resId);
		}
	}
}
