/*
 * Wraps token and account service calls as awaitable methods that return business-layer event-args
 * types. Every method ignores its own instance and works through the static _me, so _me and its
 * _source must be set before any call. The cancellation token reaches only the source task, never
 * the parser.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.BL.Managers;

namespace Core.DAL
{
	public partial class AuthorizationManager
	{
		/// <summary>
		/// Each wrapper awaits the raw service task on the shared instance's source and hands the
		/// result to its parser on that same instance; the parser's output is what callers receive.
		/// </summary>
		public async Task<Core.BL.Managers.AuthorizationManager.GetTokenCompletedEventArgs> GetTokenAsync(CancellationToken token, string confirmCode, string userID, string password, int type)
		{
			// If the source task faults or is cancelled, await rethrows and ParseGetToken never
			// runs; confirmCode, userID, password and type pass through unchanged.
			return AuthorizationManager._me.ParseGetToken(await AuthorizationManager._me._source.GetTokenTask(token, confirmCode, userID, password, type));
		}

		public async Task<Core.BL.Managers.AuthorizationManager.RenewTokenCompletedEventArgs> RenewTokenAsync(CancellationToken token, string username)
		{
			// Only the username is sent here, whereas RenewTokenWithInfoAsync below also sends a
			// password.
			return AuthorizationManager._me.ParseRenewToken(await AuthorizationManager._me._source.RenewTokenTask(token, username));
		}

		public async Task<Core.BL.Managers.AuthorizationManager.RenewTokenWithInfoCompletedEventArgs> RenewTokenWithInfoAsync(CancellationToken token, string username, string password)
		{
			return AuthorizationManager._me.ParseRenewTokenWithInfo(await AuthorizationManager._me._source.RenewTokenWithInfoTaskAsync(token, username, password));
		}

		public async Task<Core.BL.Managers.AuthorizationManager.GetAccountInfoCompletedEventArgs> GetAccountInfoAsync(CancellationToken token, string userName, string password, bool isCreditCard)
		{
			// isCreditCard goes only to the source call; the parser sees just the awaited result.
			return AuthorizationManager._me.ParseGetAccountInfo(await AuthorizationManager._me._source.GetAccountInfoTask(token, userName, password, isCreditCard));
		}

		public async Task<Core.BL.Managers.AuthorizationManager.GetAccountDetailsCompletedEventArgs> GetAccountDetailsAsync(CancellationToken token, string userName, string password)
		{
			// Credentials reach only the source call, and the awaited result goes to
			// ParseGetAccountDetailsCompleted.
			return AuthorizationManager._me.ParseGetAccountDetailsCompleted(await AuthorizationManager._me._source.GetAccountDetailsTask(token, userName, password));
		}
	}
}
