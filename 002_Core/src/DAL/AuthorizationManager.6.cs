using System;
using System.Threading;
using System.Threading.Tasks;
using Core.BL.Managers;

namespace Core.DAL
{
	public partial class AuthorizationManager
	{
		/// <summary>
		/// Each wrapper awaits the raw service task on the shared instance's ri and hands the
		/// result to a one-letter converter on that same instance; the converter's output is what
		/// callers receive.
		/// </summary>
		public async Task<Core.BL.Managers.AuthorizationManager.GetTokenCompletedEventArgs> GetTokenAsync(CancellationToken token, string confirmCode, string userID, string password, int type)
		{
			// The cancellation token is forwarded to the service call only; once the raw result
			// arrives, the conversion step runs regardless of cancellation.
			return AuthorizationManager._me.h(await AuthorizationManager._me.ri.GetTokenTask(token, confirmCode, userID, password, type));
		}

		public async Task<Core.BL.Managers.AuthorizationManager.RenewTokenCompletedEventArgs> RenewTokenAsync(CancellationToken token, string username)
		{
			return AuthorizationManager._me.g(await AuthorizationManager._me.ri.RenewTokenTask(token, username));
		}

		public async Task<Core.BL.Managers.AuthorizationManager.RenewTokenWithInfoCompletedEventArgs> RenewTokenWithInfoAsync(CancellationToken token, string username, string password)
		{
			return AuthorizationManager._me.i(await AuthorizationManager._me.ri.RenewTokenWithInfoTaskAsync(token, username, password));
		}

		/// <summary>
		/// isCreditCard is passed through unchanged to the service call.
		/// </summary>
		public async Task<Core.BL.Managers.AuthorizationManager.GetAccountInfoCompletedEventArgs> GetAccountInfoAsync(CancellationToken token, string userName, string password, bool isCreditCard)
		{
			return AuthorizationManager._me.j(await AuthorizationManager._me.ri.GetAccountInfoTask(token, userName, password, isCreditCard));
		}

		public async Task<Core.BL.Managers.AuthorizationManager.GetAccountDetailsCompletedEventArgs> GetAccountDetailsAsync(CancellationToken token, string userName, string password)
		{
			return AuthorizationManager._me.l(await AuthorizationManager._me.ri.GetAccountDetailsTask(token, userName, password));
		}
	}
}
