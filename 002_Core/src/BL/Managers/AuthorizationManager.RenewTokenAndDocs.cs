/*
 * Business-layer wrappers over the data-layer authorization calls. Each method first checks local
 * token state and, if that check fails, returns a BL CallError without calling the server.
 * Otherwise it awaits the matching Core.DAL method. The two renewal overloads replace the shared
 * authToken after a successful reply; the other two methods pass any error to
 * CheckAuthorizationError and return the DAL result unchanged.
 */
using System;
using Core.DAL;
using Core.DL;
using System.Threading;
using System.Threading.Tasks;

namespace Core.BL.Managers
{

    /// <summary>
    /// Менеджер авторизации
    /// </summary>
    public static partial class AuthorizationManager
    {
        /// <summary>
		/// Асинхронное обновление токена
		/// </summary>
        public static async Task<RenewTokenCompletedEventArgs> RenewTokenTaskAsync(CancellationToken ct)
        {
            // An empty or null stored token leaves nothing to renew, so NotAuthorized is returned
            // without contacting the server.
            if (string.IsNullOrEmpty(authToken.Value))
                return new RenewTokenCompletedEventArgs(null,
		            new CallError(CallError.ErrorTypes.BL, (int) RenewTokenCompletedEventArgs.ErrorCodes.NotAuthorized));

            //Истекший токен обновить нельзя
            if (authToken.Expiration < DateTime.Now)
                return new RenewTokenCompletedEventArgs(null,
		            new CallError(CallError.ErrorTypes.BL, (int) RenewTokenCompletedEventArgs.ErrorCodes.Other));

            // The current token value is sent as-is, and the expiry check above compares it
            // against local time.
            var result = await Core.DAL.AuthorizationManager.RenewTokenTaskAsync(ct, authToken.Value);
            if (result.Error == null)
            {
                // Authorization state is read before the token is replaced, so
                // AuthorizationChanged(true) fires only on a move from unauthorized to authorized,
                // not on every renewal.
                var wasAuthorized = authToken.IsAuthorized;
                authToken = result.Reply;
                if (!wasAuthorized)
                    AuthorizationChanged(true);
            }

            return result;
        }/// <summary>
		/// Асинхронное обновление токена, если до этого был невалидный токен
		/// </summary>
        public static async Task<RenewTokenCompletedEventArgs> RenewTokenTaskAsync(CancellationToken ct, string token)
        {
            // Unlike the overload above, there is no emptiness or expiry check: the
            // caller-supplied token goes straight to the DAL, whatever the stored token holds.
            var result = await Core.DAL.AuthorizationManager.RenewTokenTaskAsync(ct, token);
            if (result.Error == null)
            {
                var wasAuthorized = authToken.IsAuthorized;
                authToken = result.Reply;
                if (!wasAuthorized)
                    AuthorizationChanged(true);
            }

            return result;
        }

        /// <summary>
        /// Асинхронная проверка доступности перевода к заказу
        /// </summary>
        public static async Task<CheckTranslationAvailableCompletedEventArgs> CheckTranslationAvailableTaskAsync(CancellationToken ct, long orderId, long translationId, string reason)
        {
            // When not authorized, the result carries ResponseType.UNKNOWN and null payload fields
            // instead of throwing.
            if (!IsAuthorized)
                return new CheckTranslationAvailableCompletedEventArgs(null, null, null,
                    CheckTranslationAvailableCompletedEventArgs.ResponseType.UNKNOWN,
                    new CallError(
                        CallError.ErrorTypes.BL,
                        (int)CheckTranslationAvailableCompletedEventArgs.ErrorCodes.NotAuthorized));

            var result = await Core.DAL.AuthorizationManager.CheckTranslationAvailableTaskAsync(ct, AuthorizationToken, orderId, translationId, reason);
            // Errors go to CheckAuthorizationError, but the result is still returned unchanged to
            // the caller.
            if (result.Error != null)
                CheckAuthorizationError(result.Error);

            return result;
        }

        /// <summary>
        /// Асинхронный метод для получения деталей реквизитов
        /// </summary>
        public static async Task<GetAccountDocsDetailsCompletedEventArgs> GetAccountDocsDetailsTaskAsync(CancellationToken ct, string docsId)
        {
            // The not-authorized case here is reported with the K00 error code rather than a
            // NotAuthorized code.
            if (!IsAuthorized)
                return new GetAccountDocsDetailsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, (int)GetAccountDocsDetailsCompletedEventArgs.ErrorCodes.K00));

            var result = await Core.DAL.AuthorizationManager.GetAccountDocsDetailsTaskAsync(ct, AuthorizationToken, docsId);
            if (result.Error != null)
                CheckAuthorizationError(result.Error);

            return result;
        }
    }
}
