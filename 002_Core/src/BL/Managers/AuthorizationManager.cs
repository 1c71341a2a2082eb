using System;
using System.Threading.Tasks;
using Core.DL;
using System.Linq;
using System.Threading;

namespace Core.BL.Managers
{
	/// <summary>
	/// Authorization manager.
	/// </summary>
	public static partial class AuthorizationManager
	{
		#region Members

		public const long GUEST_ID_TYPE = -1;

		public const long MINIMAL_TOKEN_RENEW_PERIOD = 60000; // 60 sec

		/// <summary>
		/// Authorization token changed handler.
		/// </summary>
		public delegate void AuthTokenChangedEventHandler(string token);

		/// <summary>
		/// Authorization state changed handler.
		/// </summary>
		public delegate void AuthStateChangedHandler(bool isAuthorized);

		/// <summary>
		/// Account info changed.
		/// </summary>
		public delegate void AccountInfoChangedHandler(AccountInfo accountInfo);

		/// <summary>
		/// Account details changed.
		/// </summary>
		public delegate void AccountDetailsChangedHandler(AccountDetails accountDetails);

		/// <summary>
		/// Authorization token changed.
		/// </summary>
		public static event AuthTokenChangedEventHandler AuthTokenChangedEvent = delegate { };

		private static int tokenRenewPeriod = 60000;

		/// <summary>
		/// Authorization state changed.
		/// </summary>
		public static event AuthStateChangedHandler AuthorizationChanged = delegate { };

		/// <summary>
		/// Account info changed.
		/// </summary>
		public static event AccountInfoChangedHandler AccountInfoChanged = delegate { };

		/// <summary>
		/// Account details changed.
		/// </summary>
		public static event AccountDetailsChangedHandler AccountDetailsChanged = delegate { };

		/// <summary>
		/// The auth token.
		/// </summary>
		public static AuthToken authToken = new AuthToken (
			"", // value
			DateTime.Now, // expire after
			null
		);

		/// <summary>
		/// Предыдущее состояние авторизации.
		/// </summary>
		private static bool wasAuthorized = false;

		/// <summary>
		/// Болванка о клиенте.
		/// </summary>
		public static AccountInfo accountInfo = new AccountInfo();

		/// <summary>
		/// Подробная информация о клиенте.
		/// </summary>
		public static AccountDetails accountDetails = new AccountDetails(null, null);

		/// <summary>
		/// Edges of authorization mode for the little enum :)
		/// </summary>
		public enum AuthorizationModeEnum { NONE = 0, BY_EMAIL = 100, BY_CARD_DIGITS = 200, CARD = BY_CARD_DIGITS, LOGIN = BY_EMAIL }

		/// <summary>
		/// Гет, сет данных по режиму авторизации
		/// </summary>
		public static AuthorizationModeEnum AuthorizationMode = AuthorizationModeEnum.NONE;

		#endregion Members

		#region Logic

		/// <summary>
		/// Gets the authorization token.
		/// </summary>
		/// <value>The authorization token.</value>
		public static string AuthorizationToken {
			// Returns an empty string, never null, when the token has expired or has no value, so
			// callers can test with string.IsNullOrEmpty.
			get { return (authToken.Expiration > DateTime.Now) &&  string.IsNullOrEmpty(authToken.Value) == false ? authToken.Value : "";}
		}

		/// <summary>
		/// He is authorized?
		/// </summary>
		/// <value><c>true</c> if this instance is authorized; otherwise, <c>false</c>.</value>
		public static bool IsAuthorized 
		{
			// Reading this property has a side effect: it compares against wasAuthorized and
			// raises AuthorizationChanged(false) once when the token stops being authorized.
			// Subscribers may therefore be notified from whichever thread first reads it after
			// expiry.
			get
			{
				var isAuthorized = authToken.IsAuthorized;
				if (wasAuthorized != isAuthorized)
				{
					wasAuthorized = isAuthorized;
					// Only the transition to unauthorized is announced here; a transition to
					// authorized updates wasAuthorized silently.
					if (!isAuthorized)
						// сессия закрылась - сообщим подписчикам:
						AuthorizationChanged (false);
				}
				return isAuthorized;
			}
		}

        /// <summary>
        /// He is authorized for the Toto?
        /// </summary>
        /// <value><c>true</c> if this instance is authorized; otherwise, <c>false</c>.</value>
        public static bool IsTotoAvailable
        {
            get
            {
                var availabledGroups = new long[] { 1, 2, 3, 5 };

                // Requires both a live session and the Toto section being allowed; the account's
                // IdType must then be one of 1, 2, 3 or 5, so types 4 and 6 are excluded.
                if (IsAuthorized && SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.Toto))
                    return availabledGroups.Contains(accountInfo.IdType);

                return false;
            }
        }

        public static bool IsGuestAccount
        {
            get
            {
                var groups = new long[] { 1, 2, 3, 4, 5, 6 };
                // Any authorized account whose IdType falls outside 1 to 6 counts as a guest,
                // including GUEST_ID_TYPE (-1) and the IdType of a fresh AccountInfo.
                return (IsAuthorized && !groups.Contains(accountInfo.IdType));
            }
        }
   
		/// <summary>
		/// Clears the authorization data.
		/// </summary>
		public static void Logout ()
		{
			// затираем сохраненный токен:
			AuthorizationManager.authToken.Clear ();
			// Fresh instances rather than null, so readers such as IsTotoAvailable can dereference
			// accountInfo without a null check after logout.
			AuthorizationManager.accountInfo = new AccountInfo ();
			AuthorizationManager.accountDetails = new AccountDetails (null, null);
			// Resetting wasAuthorized keeps the next IsAuthorized read from raising a second
			// AuthorizationChanged(false) for this same logout.
			AuthorizationManager.wasAuthorized = false;
			// сообщим: "Dude, you are Logout"
			if (AuthorizationChanged != null)
				AuthorizationChanged (false);
		}

		/// <summary>
		/// Перепроверяет авторизованность юзера.
		/// Если авторизации не получилось - Logout.
		/// </summary>
		public static void CheckAuthorizationError(CallError error)
		{
			// Only service-side errors with codes 4, 1 or 700 force a logout; transport or other
			// error types leave the session intact.
			if (error.ErrorType == CallError.ErrorTypes.FromService && (error.Code == 4 || error.Code == 1 || error.Code == 700))
			{
				AuthorizationManager.Logout();
			}
		}

		#endregion Logic
	}
}
