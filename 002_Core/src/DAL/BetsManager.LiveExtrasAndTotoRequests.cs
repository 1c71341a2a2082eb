/*
 * Exposes static awaitable calls for live-extras sports, future live events and toto lists: each
 * awaits a raw request on the shared _me instance's src, then hands that result to an _me method
 * that builds the business-layer completion args. Steps run in sequence, so conversion starts only
 * after its request finishes.
 */
using System;
using System.Threading.Tasks;
using Core.BL.Managers;
using Core.DL;
using System.Threading;
using Core.BL;
using System.Runtime.CompilerServices;
using Core.DAL;

namespace Core.DAL
{
    public partial class BetsManager
    {
        public static async Task<Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs> GetSportsTask(CancellationToken cancellationToken, long lang, string timeZoneOffset)
        {
            ApiCallCompletedEventArgs src = await BetsManager._me.src.GetLiveExtrasTask(cancellationToken, lang, timeZoneOffset);
            // Awaited before GetSports, so GetSports receives src only after z has finished with
            // it and the offset.
            await BetsManager.z(timeZoneOffset, src);
            return await BetsManager._me.GetSports(src);
        }

        public static async Task<Core.BL.Managers.BetsManager.GetFutureLiveEventsCompletedEventArgs> GetFutureLiveEventsTask(CancellationToken cancellationToken, bool useIds, DateTime startFrom, string timeZoneOffset)
        {
            return await BetsManager._me.d(await BetsManager._me.src.GetFutureLiveEventsTask(cancellationToken, useIds, startFrom, timeZoneOffset));
        }

        public static async Task<Core.BL.Managers.BetsManager.GetTotoListCompletedEventArgs> GetTotoListTask(CancellationToken cancellationToken, bool useIds, long timezoneOffset, long lang, string xClientSessionId)
        {
            return await BetsManager._me.GetTotoList(await BetsManager._me.src.GetTotoListTask(cancellationToken, useIds, timezoneOffset, lang, xClientSessionId));
        }

        /// <summary>
        /// Shares its return type with GetTotoListTask but converts through GetTotoListAsync, and
        /// takes lang as a string rather than a number.
        /// </summary>
        public static async Task<Core.BL.Managers.BetsManager.GetTotoListCompletedEventArgs> GetTotoBetsListTask(CancellationToken cancellationToken, long lngProgramId, string lang, string xClientSessionId)
        {
            return await BetsManager._me.GetTotoListAsync(await BetsManager._me.src.GetTotoBetsListTask(cancellationToken, lngProgramId, lang, xClientSessionId));
        }
    }
}
