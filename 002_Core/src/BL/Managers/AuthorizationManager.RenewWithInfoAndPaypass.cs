/*
 * Business-layer token renewal and paypass queries that wrap the matching Core.DAL calls and keep
 * the static authToken and accountInfo, shared with the rest of AuthorizationManager, in step with
 * the server. A successful renewal replaces the stored token and account info and raises the
 * change events. A successful paypass call updates only the Paypass fields of the stored account
 * info. Failed paypass calls go to CheckAuthorizationError, while failed renewals leave stored
 * state untouched.
 */
using System;
using Core.DAL;
using Core.DL;
using System.Threading.Tasks;
using System.Threading;
using System.Net.Http;

namespace Core.BL.Managers
{
	public static partial class AuthorizationManager
	{
		/// <summary>
		/// Renews with the stored token; when that token is empty or expired, no server call is
		/// made and a BL error is returned instead, with code 0 for an empty token and code 1 for
		/// an expired one.
		/// </summary>
		static public async Task<RenewTokenWithInfoCompletedEventArgs> RenewTokenWithInfoTaskAsync(CancellationToken cancellationToken, string sessionGuid)
		{
			RenewTokenWithInfoCompletedEventArgs resultArgs;
			if (!string.IsNullOrEmpty(AuthorizationManager.authToken.Value))
			{
				// Expiration is compared with local time, and a token whose expiration equals the
				// current time is still sent.
				if (AuthorizationManager.authToken.Expiration >= DateTime.Now)
				{
					RenewTokenWithInfoCompletedEventArgs result = await Core.DAL.AuthorizationManager.RenewTokenWithInfoTaskAsync(cancellationToken, AuthorizationManager.authToken.Value, sessionGuid);
					if (result.Error == null)
					{
						// Authorization state must be read before the token is replaced, so that
						// AuthorizationChanged(true) fires only on the change from unauthorized to
						// authorized.
						bool flag = AuthorizationManager.authToken.IsAuthorized;
						AuthorizationManager.authToken = result.Token;
						AuthorizationManager.accountInfo = result.Info;
						if (!flag)
						{
							AuthorizationManager.AuthorizationChanged(true);
						}
						AuthorizationManager.AccountInfoChanged(AuthorizationManager.accountInfo);
					}
					resultArgs = result;
				}
				else
				{
					resultArgs = new RenewTokenWithInfoCompletedEventArgs(null, null, new CallError(CallError.ErrorTypes.BL, 1L, null, null, null, null));
				}
			}
			else
			{
				resultArgs = new RenewTokenWithInfoCompletedEventArgs(null, null, new CallError(CallError.ErrorTypes.BL, 0L, null, null, null, null));
			}
			return resultArgs;
		}

		/// <summary>
		/// Renews from a token the caller supplies, skipping the empty and expiry checks on the
		/// stored one; the DAL result is returned as it is, success or failure.
		/// </summary>
		static public async Task<RenewTokenWithInfoCompletedEventArgs> RenewTokenWithInfoTaskAsync(CancellationToken cancellationToken, string oldToken, string sessionGuid)
		{
			RenewTokenWithInfoCompletedEventArgs result = await Core.DAL.AuthorizationManager.RenewTokenWithInfoTaskAsync(cancellationToken, oldToken, sessionGuid);
			if (result.Error == null)
			{
				bool flag = AuthorizationManager.authToken.IsAuthorized;
				AuthorizationManager.authToken = result.Token;
				AuthorizationManager.accountInfo = result.Info;
				if (!flag)
				{
					AuthorizationManager.AuthorizationChanged(true);
				}
				AuthorizationManager.AccountInfoChanged(AuthorizationManager.accountInfo);
			}
			return result;
		}

		static public async Task<GetPaypassCompletedEventArgs> GetPaypassTaskAsync(CancellationToken cancellationToken)
		{
			GetPaypassCompletedEventArgs resultArgs;
			if (AuthorizationManager.IsAuthorized)
			{
				GetPaypassCompletedEventArgs result = await Core.DAL.AuthorizationManager.GetPaypassTaskAsync(cancellationToken, AuthorizationManager.AuthorizationToken, LanguageMapper.CurrentLanguage);
				if (result.Error == null)
				{
					// Only Status is refreshed here, whereas CheckPaypassStatusTaskAsync also
					// stores ResetDate.
					AuthorizationManager.accountInfo.Paypass.Status = result.Status;
				}
				else
				{
					AuthorizationManager.CheckAuthorizationError(result.Error);
				}
				resultArgs = result;
			}
			else
			{
				// Unauthorized callers get status NA and a BL error with code 0, the same code the
				// renewal returns for an empty token.
				resultArgs = new GetPaypassCompletedEventArgs(PaypassStatus.NA, null, new CallError(CallError.ErrorTypes.BL, 0L, null, null, null, null));
			}
			return resultArgs;
		}

		static public async Task<CheckPaypassStatusCompletedEventArgs> CheckPaypassStatusTaskAsync(CancellationToken cancellationToken)
		{
			CheckPaypassStatusCompletedEventArgs resultArgs;
			if (AuthorizationManager.IsAuthorized)
			{
				CheckPaypassStatusCompletedEventArgs result = await Core.DAL.AuthorizationManager.CheckPaypassStatusTaskAsync(cancellationToken, AuthorizationManager.AuthorizationToken, LanguageMapper.CurrentLanguage);
				if (result.Error == null)
				{
					AuthorizationManager.accountInfo.Paypass.Status = result.Status;
					AuthorizationManager.accountInfo.Paypass.ResetDate = result.ResetDate;
				}
				else
				{
					AuthorizationManager.CheckAuthorizationError(result.Error);
				}
				resultArgs = result;
			}
			else
			{
				// Unauthorized callers get status NA, DateTime.MinValue as the reset date and a BL
				// error with code 0.
				resultArgs = new CheckPaypassStatusCompletedEventArgs(PaypassStatus.NA, System.DateTime.MinValue, new CallError(CallError.ErrorTypes.BL, 0L, null, null, null, null));
			}
			return resultArgs;
		}
	}
}
