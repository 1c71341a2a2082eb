/*
 * Wraps the data-layer authorization calls and keeps the business layer's cached session state in
 * step with their results. The token, account-info and account-details calls store a successful
 * reply in static fields and raise a matching change notification. A failed token call logs out
 * unless suppression is set. Failed account calls go to CheckAuthorizationError. The account calls
 * run only while IsAuthorized is true and send the stored AuthorizationToken. The menu calls pass
 * straight through and touch no state.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Core.DL;
using Encoding = System.Text.Encoding;

namespace Core.BL.Managers
{
	public static partial class AuthorizationManager
	{
		#region Public

		public static async Task<GetTokenCompletedEventArgs> GetTokenTaskAsync( CancellationToken cancellationToken, string phone, string email, string password,  int timeout = 0)
		{
			var e = await Core.DAL.AuthorizationManager.GetTokenTaskAsync(cancellationToken, phone, email, password, timeout );

			// On success the reply becomes authToken before AuthorizationChanged(true) fires, so
			// handlers see the new token.
			if(e.Error == null )
			{
				authToken = e.Reply;
				AuthorizationChanged(true);
			}
			else if(!suppressLogoutOnTokenError)
				Logout();

			return e;
		}

		public static async Task<GetAccountInfoCompletedEventArgs> GetAccountInfoTaskAsync( CancellationToken cancellationToken,  string schema = null, bool Withdetails=false)
		{
			// When not authorized, a BL-type CallError with a null reply is returned and the data
			// layer is never called.
			if(!IsAuthorized)
				return new GetAccountInfoCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL));

			var e = await Core.DAL.AuthorizationManager.GetAccountInfoTaskAsync(cancellationToken, AuthorizationToken, schema, Withdetails );

			// Errors are routed to CheckAuthorizationError instead of a direct Logout, and the
			// cached accountInfo keeps its previous value.
			if(e.Error == null )
			{
				accountInfo = e.Reply;
				AccountInfoChanged(accountInfo);
			}
			else
				CheckAuthorizationError ( e.Error );
			
			return e;
		}

       
		public static async Task<GetAccountDetailsCompletedEventArgs> GetAccountDetailsTaskAsync(CancellationToken cancellationToken, string schema = null)
		{
			if(!IsAuthorized)
				return new GetAccountDetailsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL));

			var e = await Core.DAL.AuthorizationManager.GetAccountDetailsTaskAsync(cancellationToken, AuthorizationToken, schema );

			if(e.Error == null )
			{
				accountDetails = e.Reply;
				AccountDetailsChanged(accountDetails);
			}
			else
				CheckAuthorizationError ( e.Error );

			return e;
		}


		/// <summary>
		/// Needs no authorization or token, and the data-layer result comes back unchanged.
		/// </summary>
		public static async Task<GetAdditionalMenuContentCompletedEventArgs> GetAdditionalMenuContentTaskAsync(CancellationToken cancellationToken, string schema = null)
		{
			return await Core.DAL.AuthorizationManager.GetAdditionalMenuContentTaskAsync(cancellationToken, schema);
		}

		public static async Task<GetAdditionalMenuPageCompletedEventArgs> GetAdditionalMenuPageTaskAsync(CancellationToken cancellationToken, string path, string schema = null)
		{
			return await Core.DAL.AuthorizationManager.GetAdditionaMenuPageTaskAsync(cancellationToken,path, schema);
		}
		#endregion 
	}
}
