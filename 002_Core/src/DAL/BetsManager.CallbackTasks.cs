/*
 * Turns the callback-style Begin* requests of BetsManager into awaitable tasks. Each method
 * creates its own TaskCompletionSource and starts the matching Begin call, passing the caller's
 * cancellation token, its arguments and a completion delegate, then awaits the source's task. The
 * delegate completes the task with the whole event-args object when args.Error is null. Otherwise
 * it faults the task with a BetsParseException that wraps that error. No state is shared between
 * calls, so the methods can run concurrently and in any order.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using WebSocket4Net;
using static Core.BL.SportEvent;
using Core.BL.Managers;

namespace Core.DAL
{
	public partial class BetsManager
	{
        #region GetOfflineExtrasTask

        /// <summary>
        /// The leading true is handed unchanged to the BeginGetExtras overload without a type id.
        /// The returned task finishes only when that call invokes the delegate, so completion
        /// depends entirely on the callback firing.
        /// </summary>
        public static async Task<Core.BL.Managers.BetsManager.GetExtrasCompletedEventArgs> GetOfflineExtrasTaskAsync(
            CancellationToken token, long[] eventId, string LangIso3)
        {
            // A fresh completion source per call keeps results from overlapping requests apart.
            var tcs = new TaskCompletionSource<Core.BL.Managers.BetsManager.GetExtrasCompletedEventArgs>();

            BetsManager.BeginGetExtras(true, token, delegate(object sender, Core.BL.Managers.BetsManager.GetExtrasCompletedEventArgs args)
            {
                // TrySetResult and TrySetException are used so that a second invocation of the
                // delegate is ignored rather than throwing InvalidOperationException, as SetResult
                // would on an already-completed task.
                if (args.Error == null)
                    tcs.TrySetResult(args);
                else
                    tcs.TrySetException(new BetsParseException(args.Error));

            }, eventId, LangIso3);

            // Awaiting a faulted source rethrows the BetsParseException here rather than an
            // AggregateException.
            return await tcs.Task;
        }

        #endregion

        #region GetOfflineEventsWithExtrasTask

        /// <summary>
        /// Same pattern as the extras wrapper, but routed to BeginGetEventsWithExtras, which also
        /// receives timeStamp. The result is typed BasePayloadCompletedEventArgs of SportType.
        /// </summary>
        public static async Task<BasePayloadCompletedEventArgs<SportType>> GetOfflineEventsWithExtrasTaskAsync(
            CancellationToken token, long[] eventId, long timeStamp, string LangIso3)
        {
            var tcs = new TaskCompletionSource<BasePayloadCompletedEventArgs<SportType>>();

            BetsManager.BeginGetEventsWithExtras(true, token, delegate(object sender,
                BasePayloadCompletedEventArgs<SportType> args)
            {
                if (args.Error == null)
                    tcs.TrySetResult(args);
                else
                    tcs.TrySetException(new BetsParseException(args.Error));

            }, eventId, timeStamp, LangIso3);

            return await tcs.Task;
        }

        #endregion

        #region GetOfflineEventsWithExtrasByEventTask

        /// <summary>
        /// Identical to the events-with-extras wrapper except that it starts
        /// BeginGetEventsWithExtrasByEventsId, so both accept the same arguments and return the
        /// same args type.
        /// </summary>
        public static async Task<BasePayloadCompletedEventArgs<SportType>> GetOfflineEventsWithExtrasByEventTaskAsync(
            CancellationToken token, long[] eventId, long timeStamp, string LangIso3)
        {
            var tcs = new TaskCompletionSource<BasePayloadCompletedEventArgs<SportType>>();

            BetsManager.BeginGetEventsWithExtrasByEventsId(true, token, delegate(object sender,
                BasePayloadCompletedEventArgs<SportType> args)
            {
                if (args.Error == null)
                    tcs.TrySetResult(args);
                else
                    tcs.TrySetException(new BetsParseException(args.Error));

            }, eventId, timeStamp, LangIso3);

            return await tcs.Task;
        }

        #endregion

        #region GetLiveExtrasTask

        /// <summary>
        /// Accepts a single event id and wraps it in a one-element array for the call. It uses the
        /// BeginGetExtras overload that takes a type id, with false where the offline wrapper
        /// passes true. Its result is GetSportsCompletedEventArgs, not GetExtrasCompletedEventArgs.
        /// </summary>
        public static async Task<Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs> GetLiveExtrasTaskAsync(
            CancellationToken token, long eventId, string LangIso3)
        {
            // Fixed value forwarded as the type id; callers cannot change it.
            const int typeId = -1;
            var tcs = new TaskCompletionSource<Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs>();

            BetsManager.BeginGetExtras(typeId, false, token, delegate(object sender,
                Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs args)
            {
                if (args.Error == null)
                    tcs.TrySetResult(args);
                else
                    tcs.TrySetException(new BetsParseException(args.Error));

            }, new long[] { eventId }, LangIso3);

            return await tcs.Task;
        }

        #endregion

        #region GetFutureLiveEventsTask

        /// <summary>
        /// The constant type id 1 is forwarded together with the date filter. In this Begin call
        /// the token and delegate come after the language code, unlike the event wrappers above.
        /// </summary>
        public static async Task<Core.BL.Managers.BetsManager.GetFutureLiveEventsCompletedEventArgs> GetFutureLiveEventsTaskAsync(
            CancellationToken token, bool ShowEventsAfterDate, DateTime date, string LangIso3)
        {
            const int typeId = 1;
            var tcs = new TaskCompletionSource<Core.BL.Managers.BetsManager.GetFutureLiveEventsCompletedEventArgs>();
            
            BetsManager.BeginGetFutureLiveEvents(typeId, ShowEventsAfterDate, date, LangIso3, token,
                delegate(object sender, Core.BL.Managers.BetsManager.GetFutureLiveEventsCompletedEventArgs args)
                {
                    if (args.Error == null)
                        tcs.TrySetResult(args);
                    else
                        tcs.TrySetException(new BetsParseException(args.Error));
                    
                });
            return await tcs.Task;
        }
        #endregion

        #region GetTotoListTask

        /// <summary>
        /// Internal overload taking a cached flag and an amount range. All of these are forwarded
        /// unchanged to the matching BeginGetTotoList overload.
        /// </summary>
        internal static async Task<Core.BL.Managers.BetsManager.GetTotoListCompletedEventArgs> GetTotoListTaskAsync(
            CancellationToken token, bool cached, long minAmount, long maxAmount, string LangIso3)
        {
            var tcs = new TaskCompletionSource<Core.BL.Managers.BetsManager.GetTotoListCompletedEventArgs>();

            BetsManager.BeginGetTotoList(cached, minAmount, maxAmount, LangIso3, token,
                delegate(object sender, Core.BL.Managers.BetsManager.GetTotoListCompletedEventArgs args)
                {
                    if (args.Error == null)
                        tcs.TrySetResult(args);
                    else
                        tcs.TrySetException(new BetsParseException(args.Error));

                });
            return await tcs.Task;
        }
        #endregion

        #region [ Новые функции ]
		
		#region GetTotoListTaskAsync
		/// <summary>
		/// Overload resolution separates this from the cached variant by its parameter list: long,
		/// string, string here versus bool, long, long, string. This variant reaches the
		/// session-based BeginGetTotoList, which has no maximum amount.
		/// </summary>
		internal static async Task<Core.BL.Managers.BetsManager.GetTotoListCompletedEventArgs> GetTotoListTaskAsync(
            CancellationToken token, long minAmount, string langIso3, string session)
        {
            var tcs = new TaskCompletionSource<Core.BL.Managers.BetsManager.GetTotoListCompletedEventArgs>();

            BetsManager.BeginGetTotoList(minAmount, langIso3, session, token,
                delegate(object sender, Core.BL.Managers.BetsManager.GetTotoListCompletedEventArgs args)
                {
                    if (args.Error == null)
                        tcs.TrySetResult(args);
                    else
                        tcs.TrySetException(new BetsParseException(args.Error));

                });
            return await tcs.Task;
        }
        #endregion

		#region TotoCheckoutTask

        /// <summary>
        /// Forwards the four id arrays, the selections string, the total coefficient and the
        /// session without checking them. This wrapper does not compare array lengths or content,
        /// so any pairing among eventsId, typesId, betTypes and betGroups is left to
        /// BeginTotoCheckout.
        /// </summary>
        internal static async Task<Core.BL.Managers.BetsManager.TotoCheckoutCompletedEventArgs> TotoCheckoutTaskAsync(
            CancellationToken token, long amount, double totalCoeff, long[] eventsId, long[] typesId,
            long[] betTypes, long[] betGroups, string selections, string LangIso3, string session)
        {
            var tcs = new TaskCompletionSource<Core.BL.Managers.BetsManager.TotoCheckoutCompletedEventArgs>();

            BetsManager.BeginTotoCheckout(amount, totalCoeff, eventsId, typesId, betTypes, betGroups,
                selections, LangIso3, session, token, delegate(object sender, Core.BL.Managers.BetsManager.TotoCheckoutCompletedEventArgs args)
                {
                    if (args.Error == null)
                        tcs.TrySetResult(args);
                    else
                        tcs.TrySetException(new BetsParseException(args.Error));

                });
            return await tcs.Task;
        }

        #endregion

		#region  GetTotoBetsTask

        /// <summary>
        /// Paging values limit and skip, together with type and status filters, pass straight
        /// through. For example, limit 20 and skip 40 are handed on untouched, and this method does
        /// no arithmetic on them.
        /// </summary>
        internal static async Task<Core.BL.Managers.BetsManager.GetTotoBetsCompletedEventArgs> GetTotoBetsTaskAsync(
            CancellationToken token, long type, long status, long limit, long skip, string session)
        {
            var tcs = new TaskCompletionSource<Core.BL.Managers.BetsManager.GetTotoBetsCompletedEventArgs>();

            BetsManager.BeginGetTotoBets(type, status, limit, skip, session, token,
                delegate(object sender, Core.BL.Managers.BetsManager.GetTotoBetsCompletedEventArgs args)
                {
                    if (args.Error == null)
                        tcs.TrySetResult(args);
                    else
                        tcs.TrySetException(new BetsParseException(args.Error));
                });
            return await tcs.Task;
        }

        #endregion

		#region GetTotoWinBetsTask

        /// <summary>
        /// Month and year are forwarded as long values without range checks, so any validation
        /// happens in BeginGetTotoWinBets.
        /// </summary>
        internal static async Task<Core.BL.Managers.BetsManager.GetTotoWinBetsCompletedEventArgs> GetTotoWinBetsTaskAsync(
            CancellationToken token, long type, long month, long year, string session)
        {
            var tcs = new TaskCompletionSource<Core.BL.Managers.BetsManager.GetTotoWinBetsCompletedEventArgs>();

            BetsManager.BeginGetTotoWinBets(type, month, year, session, token,
                delegate(object sender, Core.BL.Managers.BetsManager.GetTotoWinBetsCompletedEventArgs args)
                {
                    if (args.Error == null)
                        tcs.TrySetResult(args);
                    else
                        tcs.TrySetException(new BetsParseException(args.Error));
                });
            // As in the other wrappers, cancellation is handled only through the token given to
            // the Begin call. The source is not tied to the token here.
            return await tcs.Task;
        }
        #endregion
		#endregion
    }
}
