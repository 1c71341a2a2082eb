/*
 * Fetches extra odds data and event lists with extras from a data source, then hands each raw
 * result to z together with the event id before converting it into completed-event arguments. The
 * event-list methods first request with the caller's reqId. If the parser says the response needs
 * a snapshot, they request again with reqId 0 and convert that response instead.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using GetExtrasCompletedEventArgs = Core.BL.Managers.BetsManager.GetExtrasCompletedEventArgs;

namespace Core.DAL
{
    public partial class BetsManager
    {
        /// <summary>
        /// Получить набор данных для дозагрузки базовых коэффициентов во всех видах спорта.
        /// </summary>
        /// <param name="sportsIds">Список ИД видов спорта</param>
        /// <param name="eventId">Открыта конкретная карточка события</param>
        public static async Task<GetExtrasCompletedEventArgs> GetOfflineExtrasAsync(CancellationToken ctoken, long[] sportsIds, string eventId)
        {
            var operation = await _me.src.GetOfflineExtrasTask(ctoken, sportsIds, eventId);
            // z is awaited before conversion, so the conversion only starts once z has completed.
            await z(eventId, operation);
            return await _me.GetExtras(operation);
        }

        public static async Task<BasePayloadCompletedEventArgs<SportType>> GetOfflineEventsWithExtrasAsync(CancellationToken ctoken, long[] sportsIds, long reqId, string eventId)
        {
            var operation = await _me.src.GetOfflineEventsWithExtrasTask(ctoken, sportsIds, reqId, eventId);
            // For example, with reqId 5 and a response that needs a snapshot, a second request
            // with reqId 0 replaces the first, and true is passed on.
            if (BaseParser.IsSnapshotRequestNedded(operation))
            {
                operation = await _me.src.GetOfflineEventsWithExtrasTask(ctoken, sportsIds, 0, eventId);
                await z(eventId, operation);
                return await _me.SportTypePayloadAsync(operation, sportsIds, true);
            }

            await z(eventId, operation);
            // The flag is true only when the caller already asked with reqId 0.
            return await _me.SportTypePayloadAsync(operation, sportsIds, reqId == 0);
        }

        public static async Task<BasePayloadCompletedEventArgs<SportType>> GetOfflineEventsWithExtrasByEventAsync(CancellationToken ctoken, long[] sportsIds, long reqId, string eventId)
        {
            var operation = await _me.src.GetOfflineEventsWithExtrasByEventTask(ctoken, sportsIds, reqId, eventId);
            if (BaseParser.IsSnapshotRequestNedded(operation))
            {
                operation = await _me.src.GetOfflineEventsWithExtrasByEventTask(ctoken, sportsIds, 0, eventId);
                await z(eventId, operation);
                // Unlike the per-sport variant, null is passed in place of sportsIds here and
                // below.
                return await _me.SportTypePayloadAsync(operation, null, true);
            }

            await z(eventId, operation);
            return await _me.SportTypePayloadAsync(operation, null, reqId == 0);
        }
    }
}
