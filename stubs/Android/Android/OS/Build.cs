// Stand-in for Android.OS.Build and Android.OS.BuildVersionCodes (Mono.Android): the platform version the device runs.
namespace Android.OS
{
	public enum BuildVersionCodes
	{
		GingerbreadMr1 = 10,
		M = 23
	}

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>The API level of the stood-in platform.</summary>
			public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.M;
		}
	}
}
