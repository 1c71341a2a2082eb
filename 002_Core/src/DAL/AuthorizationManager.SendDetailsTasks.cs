/*
 * Wraps three asynchronous account-detail submissions. Each method passes its cancellation token,
 * session token, payload and coordinates unchanged to the matching task on _me._source, awaits it,
 * and hands the raw result to a Parse...Completed method of this class, whose return value becomes
 * the task result. Nothing here keeps state, and the calls need no particular order.
 */
using System;
using System.Timers;
using System.Security.Cryptography;
using System.Collections.Generic;
using Core.BL;
using Core.DAL;
using Core.DL;
using System.Threading.Tasks;
using System.Threading;

namespace Core.DAL
{
    public partial class AuthorizationManager
    {
        /// <summary>
        /// This overload takes the payload before the coordinates. It shares
        /// ParseSendAccountDetailsCompleted with the accountOption overload, so both return the
        /// same event-args type.
        /// </summary>
        public async Task<Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs> SendAccountDetailsTask(
            CancellationToken cancellationToken,
            String sessionToken,
            AccountDetails accountDetails,
            string latitude,
            string longitude)
        {
            return this.ParseSendAccountDetailsCompleted(await _me._source.SendAccountDetailsTask(
                                    cancellationToken,
                                    sessionToken,
                                    accountDetails,
                                    latitude,
                                    longitude));
        }

        /// <summary>
        /// The lines list is passed through untouched, and nothing here checks whether it is empty
        /// or null.
        /// </summary>
        public async Task<Core.BL.Managers.AuthorizationManager.SendAccountDocsDetailsCompletedEventArgs> SendAccountDocsDetailsTask(
            CancellationToken cancellationToken,
            String sessionToken,
            AccountDocsDetails accountDocsDetails,
            List<String> lines,
            string latitude,
            string longitude)
        {
            return this.ParseSendAccountDocsDetailsCompleted(await _me._source.SendAccountDocsDetailsTask(
                                    cancellationToken,
                                    sessionToken,
                                    accountDocsDetails,
                                    lines,
                                    latitude,
                                    longitude));
        }

        /// <summary>
        /// This overload takes the coordinates first and adds accountOption. The argument order
        /// decides which source overload runs, so reordering the forwarded arguments would change
        /// the call target.
        /// </summary>
        public async Task<Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs> SendAccountDetailsTask(
            CancellationToken cancellationToken,
            String sessionToken,
            string latitude, 
            string longitude, 
            AccountDetails accountDetails, 
            string accountOption)
        {
            return this.ParseSendAccountDetailsCompleted(await _me._source.SendAccountDetailsTask(
                                    cancellationToken,
                                    sessionToken,
                                    latitude,
                                    longitude,
                                    accountDetails,
                                    accountOption));
        }
    }
}
