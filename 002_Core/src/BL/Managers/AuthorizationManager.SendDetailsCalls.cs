/*
 * Forwards four service calls from the business layer to the data-access layer, adding the stored
 * AuthorizationToken to each: a translation-process check and three sends of account or document
 * details by email. Each method checks IsAuthorized first. When it is false, the data layer is
 * never called, and a failed result carrying a BL CallError is returned instead. When the data
 * layer reports an error, CheckAuthorizationError is run on it, but the data-layer result is still
 * returned unchanged, so callers must inspect its Error themselves.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Core.DAL;
using Core.DL;
using fastJSON;

namespace Core.BL.Managers
{
    public static partial class AuthorizationManager
    {
        #region Internal types definitions

        /// <summary>
        /// The parsers and the app name some states under a second name: unknown (a reply that could not be read)
        /// is NA, Required is CreateNeeded, OnReset is ResetPending, NotCreated is PasswordNotSet, and a payment
        /// password in use is Accepted, Active or New.
        /// </summary>
        public enum PaypassStatus
        {
            /// <summary>
            /// Values start at 0 for NA and rise by one, and an alias takes the value of the member
            /// it names rather than a new one.
            /// </summary>
            NA,
            CreateNeeded,
            ResetPending,
            ResetCompleted,
            PasswordNotSet,
            Accepted,
            /// <summary>
            /// Because Active and New share Accepted's value, comparing or switching on any of the
            /// three matches the same status, and ToString on such a value may print any one of the
            /// names.
            /// </summary>
            Active = Accepted,
            New = Accepted,
            /// <summary>
            /// Rejected follows New = Accepted, so it gets Accepted plus one: Accepted is 5,
            /// Rejected is 6 and Temporary is 7.
            /// </summary>
            Rejected,
            Temporary,
            unknown = NA,
            Required = CreateNeeded,
            OnReset = ResetPending,
            NotCreated = PasswordNotSet
        }

        #endregion

        #region Public methods

        public static async Task<CheckTranslationProcessCompletedEventArgs> CheckTranslationProcessTaskAsync(CancellationToken ct, long OrderId, long PackageId,
            CheckTranslationProcessCompletedEventArgs.TranslationWatchStatus Operation, string Email, string OperationStatus, string FailureReason)
        {
            CheckTranslationProcessCompletedEventArgs retVal;
            try
            {
                // An unauthorized state is reported as a value, not an exception: status UNKNOWN
                // with a BL-type error, and no call is made.
                if (!IsAuthorized)
                {
                    retVal = new CheckTranslationProcessCompletedEventArgs(
                        CheckTranslationProcessCompletedEventArgs.ResponseStatus.UNKNOWN,
                        new CallError(CallError.ErrorTypes.BL));
                    return retVal;
                }
                // AuthorizationToken is read here, after the IsAuthorized check, and every other
                // argument is passed on unchanged.
                var result = await DAL.AuthorizationManager.CheckTranslationProcessTaskAsync(ct, AuthorizationToken, OrderId, PackageId, Operation, Email, OperationStatus, FailureReason);
                if (result.Error != null)
                {
                    // The outcome of CheckAuthorizationError does not change what this method
                    // returns.
                    CheckAuthorizationError(result.Error);
                }
                retVal = result;
            }
            catch (Exception)
            {
                // The catch only rethrows, so cancellation through ct and data-layer exceptions
                // reach the caller with their original stack.
                throw;
            }
            return retVal;
        }

        public static async Task<SendAccountDetailsCompletedEventArgs> SendAccountDetailsTaskAsync(CancellationToken ct, AccountDetails accountDetails, string toEmail, string fromEmail)
        {
            SendAccountDetailsCompletedEventArgs retVal;
            try
            {
                if (!IsAuthorized)
                {
                    // A Fail status with a null second argument and a BL error; the data layer is
                    // not called.
                    retVal = new SendAccountDetailsCompletedEventArgs(SendAccountDetailsCompletedEventArgs.StatusEnum.Fail, null, new CallError(CallError.ErrorTypes.BL));
                    return retVal;
                }

                var result = await DAL.AuthorizationManager.SendAccountDetailsTaskAsync(ct, AuthorizationToken, accountDetails, toEmail, fromEmail);
                if (result.Error != null)
                {
                    CheckAuthorizationError(result.Error);
                }
                // The result is returned even when Error is set, so a failed call still arrives as
                // an ordinary completed result.
                retVal = result;
            }
            catch (Exception)
            {
                throw;
            }
            return retVal;
        }

        public static async Task<SendAccountDetailsCompletedEventArgs> SendAccountDetailsEmailTaskAsync(CancellationToken ct, string toEmail, string fromEmail, AccountDetails accountDetails, string comments)
        {
            SendAccountDetailsCompletedEventArgs retVal;
            try
            {
                if (!IsAuthorized)
                {
                    retVal = new SendAccountDetailsCompletedEventArgs(SendAccountDetailsCompletedEventArgs.StatusEnum.Fail, null, new CallError(CallError.ErrorTypes.BL));
                    return retVal;
                }

                // Same flow as SendAccountDetailsTaskAsync, but the data-layer method also takes
                // comments, and its argument order differs: recipient and sender come before the
                // account details.
                var result = await DAL.AuthorizationManager.SendAccountDetailseTaskAsync(ct, AuthorizationToken, toEmail, fromEmail, accountDetails, comments);
                if (result.Error != null)
                {
                    CheckAuthorizationError(result.Error);
                }
                retVal = result;
            }
            catch (Exception)
            {
                throw;
            }
            return retVal;
        }


	    public static async Task<SendAccountDocsDetailsCompletedEventArgs> SendAccountDocsDetailsEmailTaskAsync(CancellationToken ct, AccountDocsDetails accountDetails, List<string> DocsIds, string toEmail, string fromEmail)
	    {
		    SendAccountDocsDetailsCompletedEventArgs retVal;
		    try
		    {
			    if (!IsAuthorized)
			    {
				    retVal = new SendAccountDocsDetailsCompletedEventArgs(SendAccountDocsDetailsCompletedEventArgs.StatusEnum.Fail, null, new CallError(CallError.ErrorTypes.BL));
				    return retVal;
			    }

			    // DocsIds is passed as given; this layer does not check for a null or empty list.
			    var result = await DAL.AuthorizationManager.SendAccountDocsDetailsTaskAsync(ct, AuthorizationToken, accountDetails, DocsIds, toEmail, fromEmail);
			    if (result.Error != null)
			    {
				    CheckAuthorizationError(result.Error);
			    }
			    retVal = result;
		    }
		    catch (Exception)
		    {
			    throw;
		    }
		    return retVal;
	    }

        #endregion
	}
}
