/*
 * Wraps BetsSource calls for live events, future live events, live event payloads, and toto pools,
 * bets and checkout. Each method turns the raw response into a typed result inside a
 * completed-event-args object. Every method builds a fresh BetsSource from UserHelper.AuthToken
 * and awaits one source call with the caller's CancellationToken. It then inspects e.Value: a
 * usable payload becomes a response object, and otherwise most methods ask BettingErrorConverter
 * to map the server ResultCode to a typed error. In every method, e.Error and e.Cancelled are
 * passed on unchanged and the last event-args argument is null. The methods keep no fields of
 * their own, so the file imposes no call order.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Helpers;
using Core.BL.Models;
using Core.BL.Models.Common;
using Core.BL.Models.Paypass;
using Core.DL.Converters;
using Core.DL.DataSources;
using Core.DL.DataSources.Responses;
using fastJSON;

namespace Core.BL.Managers {
	public static partial class BetsManager {
		public static async Task<GetSportsCompletedEventArgs> GetLiveEventsTaskAsync(CancellationToken token, string LangIso3) {
			// A new BetsSource per call uses whatever UserHelper.AuthToken holds at that moment,
			// so a token change takes effect on the next call.
			BetsSource src = new BetsSource(UserHelper.AuthToken);
			// LangIso3 goes through LangConverter.LangTo2tolLower before it reaches the source, as
			// in most methods here.
			Got__MARKER__Args<JSONResponse<SportType>> e = await src.GetLiveEvents5TaskAsync(LangConverter.LangTo2tolLower(LangIso3), token);
			GetLiveEventsResponse result = null;
			BettingErrorConverter converter = new BettingErrorConverter();
			// Success needs a SportType payload and ResultCode 0. Otherwise the server code is
			// mapped to a typed error response. If e.Value itself is null, the result
			// stays null.
			if (e.Value != null && e.Value.Data != null && e.Value.Data is SportType && e.Value.ResultCode == 0)
				result = new GetLiveEventsResponse((SportType)e.Value.Data);
			else if (e.Value != null)
				result = converter.ConvertTo<GetLiveEventsResponse>(e.Value.ResultCode);
			// A caller has to check e.Error and e.Cancelled as well as result, because result can
			// be null while either of them is set.
			return new GetSportsCompletedEventArgs(result, e.Error, e.Cancelled, null);
		}
		/// <summary>
		/// This overload follows the language-only one but is limited to eventIds. Its success test
		/// ignores ResultCode, so any SportType payload is accepted even with a nonzero code, and
		/// ConvertTo runs only when Data is null or not a SportType.
		/// </summary>
		public static async Task<GetSportsCompletedEventArgs> GetLiveEventsTaskAsync(CancellationToken token, long[] eventIds, string LangIso3) {
			BetsSource src = new BetsSource(UserHelper.AuthToken);
			Got__MARKER__Args<JSONResponse<SportType>> e = await src.GetLiveEvents5TaskAsync(eventIds, LangConverter.LangTo2tolLower(LangIso3), token);
			GetLiveEventsResponse result = null;
			BettingErrorConverter converter = new BettingErrorConverter();
			if (e.Value != null && e.Value.Data != null && e.Value.Data is SportType)
				result = new GetLiveEventsResponse((SportType)e.Value.Data);
			else if (e.Value != null)
				result = converter.ConvertTo<GetLiveEventsResponse>(e.Value.ResultCode);
			return new GetSportsCompletedEventArgs(result, e.Error, e.Cancelled, null);
		}
		/// <summary>
		/// Calls the same source method with the same arguments and the same ResultCode 0 test as
		/// the first GetLiveEventsTaskAsync overload, so the two differ only in name.
		/// </summary>
		public static async Task<GetSportsCompletedEventArgs> GetLiveEventsDetailedTaskAsync(CancellationToken token, string LangIso3) {
			BetsSource src = new BetsSource(UserHelper.AuthToken);
			Got__MARKER__Args<JSONResponse<SportType>> e = await src.GetLiveEvents5TaskAsync(LangConverter.LangTo2tolLower(LangIso3), token);
			GetLiveEventsResponse result = null;
			BettingErrorConverter converter = new BettingErrorConverter();
			if (e.Value != null && e.Value.Data != null && e.Value.Data is SportType && e.Value.ResultCode == 0)
				result = new GetLiveEventsResponse((SportType)e.Value.Data);
			else if (e.Value != null)
				result = converter.ConvertTo<GetLiveEventsResponse>(e.Value.ResultCode);
			return new GetSportsCompletedEventArgs(result, e.Error, e.Cancelled, null);


		}
		/// <summary>
		/// Like the eventIds overload of GetLiveEventsTaskAsync, this one leaves ResultCode out of
		/// the success test.
		/// </summary>
		public static async Task<GetSportsCompletedEventArgs> GetLiveEventsDetailedTaskAsync(CancellationToken token, long[] ids, string LangIso3) {
			BetsSource src = new BetsSource(UserHelper.AuthToken);

			Got__MARKER__Args<JSONResponse<SportType>> e = await src.GetLiveEvents5TaskAsync(ids, LangConverter.LangTo2tolLower(LangIso3), token);
			GetLiveEventsResponse result = null;
			BettingErrorConverter converter = new BettingErrorConverter();
			if (e.Value != null && e.Value.Data != null && e.Value.Data is SportType)
				result = new GetLiveEventsResponse((SportType)e.Value.Data);
			else if (e.Value != null)
				result = converter.ConvertTo<GetLiveEventsResponse>(e.Value.ResultCode);
			return new GetSportsCompletedEventArgs(result, e.Error, e.Cancelled, null);
		}
		/// <summary>
		/// Unlike the other live-event methods, this one hands LangIso3 to the source without
		/// passing it through LangConverter.
		/// </summary>
		public static async Task<GetFutureLiveEventsCompletedEventArgs> GetFutureLiveEventsTaskAsync(CancellationToken token, bool showEventsAfterDate, DateTime date, string LangIso3) {
			BetsSource src = new BetsSource(UserHelper.AuthToken);

			// DateTime.UtcNow already has Kind Utc, so ToUniversalTime leaves it unchanged and the
			// third DateTime is simply the current UTC time.
			Got__MARKER__Args<JSONResponse<SportType>> e = await src.GetFutureLiveEventsNew6TaskAsync(showEventsAfterDate, date,DateTime.UtcNow.ToUniversalTime(),LangIso3, token);

			GetFutureLiveEventsResponse result = null;
			BettingErrorConverter converter = new BettingErrorConverter();
			// ResultCode is never consulted and BettingErrorConverter is never used. A null
			// e.Value, a null Data or a non-SportType payload all yield an empty
			// GetFutureLiveEventsResponse, so result is never null here.
			if (e.Value != null && e.Value.Data != null && e.Value.Data is SportType)
				result = new GetFutureLiveEventsResponse((SportType)e.Value.Data);
			else
				result = new GetFutureLiveEventsResponse();

			return new GetFutureLiveEventsCompletedEventArgs(result, e.Error, e.Cancelled,null);
		}

		/// <summary>
		/// Fetches with a timeStamp and passes forced straight to the source. None of the payload
		/// methods below do error mapping: on any failed check they return the four-argument event
		/// args with a null payload.
		/// </summary>
		public static async Task<SportTypePayloadCompletedEventArgs> GetLiveEventsDetailedTaskAsync(CancellationToken token, long timeStamp, string LangIso3, bool forced = false) {
			BetsSource src = new BetsSource(UserHelper.AuthToken);
			Got__MARKER__Args<JSONResponse<SportTypePayload>> e = await src.GetLiveEvents5TaskAsync(timeStamp,LangConverter.LangTo2tolLower(LangIso3), token,forced);
			// The tests short-circuit left to right, so the null checks on e.Value, Data and
			// sportList guard the later member reads. Success also needs sportList to pass the is
			// SportTypePayload test and ResultCode to be 0. On success, __invalidationTimestamp is
			// returned alongside the whole payload.
			if (e.Value != null && e.Value.Data != null &&e.Value.Data.sportList !=null && e.Value.Data.sportList is SportTypePayload && e.Value.ResultCode == 0)
				return new SportTypePayloadCompletedEventArgs(e.Value.Data.__invalidationTimestamp, e.Value.Data, e.Error, e.Cancelled, null);
			else return new SportTypePayloadCompletedEventArgs(null, e.Error, e.Cancelled, null);


		}
		/// <summary>
		/// This is the id-limited form of the timestamp fetch; its parameter order is timeStamp,
		/// then ids.
		/// </summary>
		public static async Task<SportTypePayloadCompletedEventArgs> GetLiveEventsDetailedTaskAsync(CancellationToken token, long timeStamp,long[] ids, string LangIso3) {
			BetsSource src = new BetsSource(UserHelper.AuthToken);
			

			Got__MARKER__Args<JSONResponse<SportTypePayload>> e = await src.GetLiveEvents5TaskAsync(timeStamp, ids, LangConverter.LangTo2tolLower(LangIso3), token);
			// As in the other id overloads, ResultCode is not part of the success test.
			if (e.Value != null && e.Value.Data != null && e.Value.Data.sportList != null && e.Value.Data.sportList is SportTypePayload)
				return new SportTypePayloadCompletedEventArgs(e.Value.Data.__invalidationTimestamp, e.Value.Data, e.Error, e.Cancelled, null);
			else return new SportTypePayloadCompletedEventArgs(null, e.Error, e.Cancelled, null);



		}
		/// <summary>
		/// Filters by sportIds without a timeStamp; the success test and the null-payload failure
		/// match the timestamp overload above.
		/// </summary>
		public static async Task<SportTypePayloadCompletedEventArgs> GetLiveEventsBySportTaskAsync(CancellationToken token, long[] sportIds, string LangIso3) {
			BetsSource src = new BetsSource(UserHelper.AuthToken);
			Got__MARKER__Args<JSONResponse<SportTypePayload>> e = await src.GetLiveEventsBySport5TaskAsync(sportIds, LangConverter.LangTo2tolLower(LangIso3), token);
			if (e.Value != null && e.Value.Data != null && e.Value.Data.sportList != null && e.Value.Data.sportList is SportTypePayload && e.Value.ResultCode == 0)
				return new SportTypePayloadCompletedEventArgs(e.Value.Data.__invalidationTimestamp, e.Value.Data, e.Error, e.Cancelled, null);
			else return new SportTypePayloadCompletedEventArgs(null, e.Error, e.Cancelled, null);
		}


		
		/// <summary>
		/// Here the order is sportIds, then timeStamp, the reverse of the ids overload of
		/// GetLiveEventsDetailedTaskAsync. Editing one call by analogy with the other needs care.
		/// </summary>
		public static async Task<SportTypePayloadCompletedEventArgs> GetLiveEventsBySportTaskAsync(CancellationToken token, long[] sportIds,long timeStamp , string LangIso3) {
			BetsSource src = new BetsSource(UserHelper.AuthToken);
			Got__MARKER__Args<JSONResponse<SportTypePayload>> e = await src.GetLiveEventsBySport5TaskAsync(sportIds,timeStamp,LangConverter.LangTo2tolLower(LangIso3), token);
			if (e.Value != null && e.Value.Data != null && e.Value.Data.sportList != null && e.Value.Data.sportList is SportTypePayload && e.Value.ResultCode == 0)
				return new SportTypePayloadCompletedEventArgs(e.Value.Data.__invalidationTimestamp, e.Value.Data, e.Error, e.Cancelled, null);
			else return new SportTypePayloadCompletedEventArgs(null, e.Error, e.Cancelled, null);


		}

		/// <summary>
		/// The archive, page and perPage arguments reach the source unchanged; no range or sign
		/// checks happen here.
		/// </summary>
		public static async Task<GetTotoListCompletedEventArgs> GetTotoListTaskAsync(CancellationToken token, bool archive,Int64 page,Int64 perPage , string LangIso3) {
			BetsSource src = new BetsSource(UserHelper.AuthToken);
			
			Got__MARKER__Args<JSONResponse<Totoes>> e = await src.GetTotoesTaskAsync(archive,page, perPage, LangConverter.LangTo2tolLower(LangIso3), token);
			GetTotoListResponse result = null;
			BettingErrorConverter converter = new BettingErrorConverter();
			// Only ResultCode is checked, and a null e.Value leaves the result null. A zero code with a
			// non-Totoes payload makes the cast throw.
			if (e.Value != null && e.Value.ResultCode == 0)
				result = new GetTotoListResponse((Totoes)e.Value.Data);
			else if (e.Value != null)
				result = converter.ConvertTo<GetTotoListResponse>(e.Value.ResultCode);
			return new GetTotoListCompletedEventArgs(result, e.Error, e.Cancelled, null);

		}
		/// <summary>
		/// The authToken parameter goes to GetTotoBetSfTaskAsync, while the BetsSource itself is
		/// still built from UserHelper.AuthToken, so two tokens can be involved in one call. Result
		/// handling is the same as in GetTotoListTaskAsync.
		/// </summary>
		public static async Task<GetTotoListCompletedEventArgs> GetTotoBetsListTaskAsync(CancellationToken token,long Id, string authToken, string LangIso3) {
			BetsSource src = new BetsSource(UserHelper.AuthToken);

			Got__MARKER__Args<JSONResponse<Totoes>> e = await src.GetTotoBetSfTaskAsync(Id, authToken, LangConverter.LangTo2tolLower(LangIso3), token);
			GetTotoListResponse result = null;
			BettingErrorConverter converter = new BettingErrorConverter();
			if (e.Value != null && e.Value.ResultCode == 0)
				result = new GetTotoListResponse((Totoes)e.Value.Data);
			else if (e.Value != null)
				result = converter.ConvertTo<GetTotoListResponse>(e.Value.ResultCode);
			return new GetTotoListCompletedEventArgs(result, e.Error, e.Cancelled, null);

		}

		/// <summary>
		/// Sends a toto checkout for pool Id with sum, the event list and the win_first, draw and
		/// win_second arrays.
		/// </summary>
		public static async Task<TotoCheckoutCompletedEventArgs> CheckoutTotoTaskAsync(
			CancellationToken token, 
			long Id, 
			double sum, 
			long[] evts, 
			long[] win_first, 
			long[] draw, 
			long[] win_second, 
			string authToken, 
			string hash,
			string langIso3) {
			BetsSource src = new BetsSource(UserHelper.AuthToken);


			// Arguments bind by position and do not follow this method's parameter order: a
			// literal 0 is third, and evts comes after win_second. Reordering them changes what
			// the source receives.
			Got__MARKER__Args<CommonResponse> e = await src.CheckoutTotoTaskAsync(Id,
			                                                               sum, 
			                                                               0,
			                                                               win_first, 
			                                                               draw, 
																			win_second,
			                                                               evts, 
			                                                               authToken,
																			hash, 
			                                                               LangConverter.LangTo2tolLower(langIso3), 
			                                                               token);
			TotoCheckoutResponse result = null;
			BettingErrorConverter converter = new BettingErrorConverter();
			// Success is judged by DoWeHaveSettleableEvents alone, not ResultCode. A value of
			// exactly 1 builds TotoCheckoutResponse from it. Any other value, such as 0, sends
			// ResultCode, cast to int, to ConvertTo.
			if (e.Value != null && e.Value.DoWeHaveSettleableEvents == 1)
				result = new TotoCheckoutResponse(e.Value.DoWeHaveSettleableEvents);
			else if (e.Value != null)
				result = converter.ConvertTo<TotoCheckoutResponse>((int)e.Value.ResultCode);

			return new TotoCheckoutCompletedEventArgs(result, e.Error, e.Cancelled, null);


		}

		/// <summary>
		/// Lists bets on pool Id; WinCount, page and perPage are passed through without checks.
		/// </summary>
		public static async Task<GetTotoBetsCompletedEventArgs> GetTotoBetsTaskAsync(
			CancellationToken token, 
			long Id,
			long WinCount,
			long page,
			long perPage,
			string LangIso3) {
			BetsSource src = new BetsSource(UserHelper.AuthToken);

			Got__MARKER__Args<CommonArrayResponse> e = await src.GetTotoBetsTaskAsync(Id,
			                                                                    WinCount, 
			                                                                     page, 
																			    perPage,
			                                                                    LangConverter.LangTo2tolLower(LangIso3), 
			                                                                    token);
			GetTotoBetsResponse result = null;
			BettingErrorConverter converter = new BettingErrorConverter();
			// A non-null data counts as success whatever ResultCode says, and an empty array is
			// still a success. The cast throws InvalidCastException if data is not a ResultData
			// array. Only a null data falls back to error mapping.
			if (e.Value != null && e.Value.data != null)
				result = new GetTotoBetsResponse((ResultData[])e.Value.data);
			else if (e.Value != null)
				result = converter.ConvertTo<GetTotoBetsResponse>((int)e.Value.ResultCode);

			return new GetTotoBetsCompletedEventArgs(result, e.Error, e.Cancelled, null);


		}

		public static async Task<GetTotoWinBetsCompletedEventArgs> GetTotoWinBetsTaskAsync(
			CancellationToken token, 
			long Id,
			long page,
			long perPage,
			string LangIso3) {
			BetsSource src = new BetsSource(UserHelper.AuthToken);


			Got__MARKER__Args<CommonArrayResponse> e = await src.GetTotoWinBetsTaskAsync(Id,  
			                                                                     page, 
																				 perPage,
			                                                                    LangConverter.LangTo2tolLower(LangIso3), 
			                                                                    token);
			
			// The win list is returned as PlayerPayments wrapped in
			// GetTotoWinBetsCompletedEventArgs.
			PlayerPayments result = null;
			BettingErrorConverter converter = new BettingErrorConverter();
			// This uses the same data-non-null test as GetTotoBetsTaskAsync, so an empty array
			// goes to PlayerPayments rather than to ConvertTo.
			if (e.Value != null && e.Value.data != null)
				result = new PlayerPayments((ResultData[])e.Value.data);
			else if (e.Value != null)
				result = converter.ConvertTo<PlayerPayments>((int)e.Value.ResultCode);
			return new GetTotoWinBetsCompletedEventArgs(result, e.Error, e.Cancelled, null);

		}
	}
}
