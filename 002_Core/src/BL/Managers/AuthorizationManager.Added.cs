namespace Core.BL.Managers
{
	/// <summary>
	/// Members that the other pieces of AuthorizationManager call and none of them declares.
	/// </summary>
	public static partial class AuthorizationManager
	{
		/// <summary>
		/// While set, a failed GetTokenTaskAsync leaves the current session as it is instead of logging out.
		/// </summary>
		static bool suppressLogoutOnTokenError;

		/// <summary>
		/// The token kept by the client: the one held in memory (nothing in the code stores it elsewhere).
		/// </summary>
		static AuthToken RestoreAuthTokenFromCache()
		{
			return authToken;
		}
	}
}
