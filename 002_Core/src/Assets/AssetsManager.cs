namespace Core.Assets
{
	/// <summary>
	/// Texts of Core's own messages.
	/// </summary>
	public class AssetsManager
	{
		public static readonly AssetsManager Instance = new AssetsManager();

		/// <summary>
		/// Message of the error for a blank CUD value.
		/// </summary>
		public string rootMsg
		{
			get { return "The CUD value can't be blank."; }
		}
	}
}
