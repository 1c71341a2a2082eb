namespace Core.GUI
{
	/// <summary>
	/// Ids of the app's string resources that the app takes from Core; each is the id of the app's string of the same
	/// name (GUIAndroid.Resource.String).
	/// </summary>
	public static class StringResource
	{
		public const int Amount = 2131165502;
	}
}
