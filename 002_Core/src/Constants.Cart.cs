namespace Core
{
	/// <summary>
	/// Names that Core and the app share; this piece holds those the cart parsers use.
	/// </summary>
	public static partial class Constants
	{
		/// <summary>
		/// The setting (SettingsManager.IsSettingEnabled) under which a reloaded line cart does not keep its items'
		/// first coefficients; its own name.
		/// </summary>
		public const string ViewBetSettingName = "ViewBetSettingName";
	}
}
