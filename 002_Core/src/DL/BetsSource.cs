/*
 * Builds request URLs for a betting API covering live and pre-match (offline) events, sport and
 * championship lists, event extras and toto pools, then hands each URL to the request helpers.
 * Most methods follow the same order: start from BaseUrlWithoutLangIso3 plus an API method
 * constant, append query fields, then the language parameter, then TestString when TEST is set,
 * and finally call GetApiRequestTask. Toto checkout instead sends its bets as form fields through
 * PostApiRequestTask. Most id arrays are sorted ascending before being comma-joined, so the same
 * set of ids gives the same URL whatever order the caller passes them in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Core.DL
{
    /// <summary>
    /// Derives from BaseSource; the base URL, method constants, TEST switch, TestString and request
    /// helpers used below are not declared in this class.
    /// </summary>
    public class BetsSource : BaseSource
    {
        /// <summary>
        /// Separator constant for ids joined with an underscore; the URL builders in this class
        /// join ids with commas instead.
        /// </summary>
        public const string IDS_DELIMITER = "_";


        // LIVE EVENTS FUTURE
        public Task<ApiCallCompletedEventArgs> GetFutureLiveEventsTask(CancellationToken token, bool ShowEventsAfterDate, DateTime date, string langIso3)
        {
			// include_all is 1 when ShowEventsAfterDate is true and 0 otherwise; min_time is the
			// date as eight digits (year, two-digit month, two-digit day) with no separators, so
			// the time of day is dropped.
			var url = BaseUrlWithoutLangIso3 + API_METHOD_LIVE_FUTURE_EVENTS_LIST + "&include_all=" + (ShowEventsAfterDate ? 1 : 0) + "&min_time=" + date.ToString("yyyyMMdd");
            // The language parameter always follows the API fields, and TestString comes after it.
            url += GetLangUrlParam(langIso3);
            if (TEST) url += TestString;
            return GetApiRequestTask(url, token);
        }

				// OFFLINE SPORTING INDUSTY
                public Task<ApiCallCompletedEventArgs> GetOfflineSportsTask(CancellationToken token, string langIso3)
				{
					// The fixed "time=2005" field is the first query field here and in many other
					// methods; the sport list takes no other filter.
					string url = BaseUrlWithoutLangIso3 + API_METHOD_OFFLINE_SPORT_TYPES + "time=2005";
					url += GetLangUrlParam(langIso3);
					if (TEST) url += TestString;
					return GetApiRequestTask(url, token);
				}

				// LIVE SPORTING INDUSTY
                public Task<ApiCallCompletedEventArgs> GetLiveSportsTask(CancellationToken token, string langIso3)
				{
					// Same shape as the offline sport list, differing only in the method constant.
					string url = BaseUrlWithoutLangIso3 + API_METHOD_LIVE_SPORT_TYPES + "time=2005";
					url += GetLangUrlParam(langIso3);
					if (TEST) url += TestString;
					return GetApiRequestTask(url, token);
				}

                // OFFLINE CHAMPIONSHIPS
                public Task<ApiCallCompletedEventArgs> GetOfflineChampionshipsTask(CancellationToken token, long[] sportIds, string langIso3)
                {
                    // city_ids is fixed at 1; the {0} placeholder receives the sorted sport ids.
                    string url = BaseUrlWithoutLangIso3 + API_METHOD_OFFLINE_CHAMPIONSHIPS + "city_ids=1&ids={0}";
                    // Ids are sorted ascending and comma-joined, for example {5, 1, 3} becomes
                    // "ids=1,3,5"; an empty array leaves "ids=" with no value.
                    url = string.Format(url, string.Join(",", sportIds.OrderBy(a => a).ToArray()));
                    url += GetLangUrlParam(langIso3);
                    if (TEST) url += TestString;
                    return GetApiRequestTask(url, token);
                }

                // OFFLINE EVENTS BY CHAMPIONSHI
                public Task<ApiCallCompletedEventArgs> GetOfflineEventsByChampTask(CancellationToken token, long[] championshipsIds, bool withExtras, string langIso3)
                {
                    string url = BaseUrlWithoutLangIso3 + API_METHOD_OFFLINE_EVENTS_DETAILED + "championship_ids={0}&include_parts={1}";
                    // include_parts is 1 when withExtras is true, otherwise 0.
                    url = string.Format(url, string.Join(",", championshipsIds.OrderBy(a => a).ToArray()), withExtras ? 1 : 0);
                    url += GetLangUrlParam(langIso3);
                    if (TEST) url += TestString;
                    return GetApiRequestTask(url, token);
                }

                // OFFLINE EVENTS BY SPORTS
                public Task<ApiCallCompletedEventArgs> GetOfflineEventsBySportTask(CancellationToken token, long[] sportIds, bool withExtras, string langIso3)
                {
                    string url = BaseUrlWithoutLangIso3 + API_METHOD_OFFLINE_EVENTS_DETAILED + "sport_ids={0}&include_parts={1}";
                    // Same as the championship query but filtered by sport_ids instead of
                    // championship_ids.
                    url = string.Format(url, string.Join(",", sportIds.OrderBy(a => a).ToArray()), withExtras ? 1 : 0);
                    url += GetLangUrlParam(langIso3);
                    if (TEST) url += TestString;
                    return GetApiRequestTask(url, token);
                }

                // OFFLINE EVENTS
                public Task<ApiCallCompletedEventArgs> GetOfflineEventsTask(CancellationToken token, string langIso3)
                {
                    // No filter fields, so the request covers the whole detailed offline list.
                    string url = BaseUrlWithoutLangIso3 + API_METHOD_OFFLINE_EVENTS_DETAILED + "time=2005";
                    url += GetLangUrlParam(langIso3);
                    if (TEST) url += TestString;
                    return GetApiRequestTask(url, token);
                }

                // LIVE EVENTS BY SPORT
                public Task<ApiCallCompletedEventArgs> GetLiveEventsBySportTask(CancellationToken token, long[] sportIds, string langIso3)
                {
                    // Shorter overload passes 0 as the modify date.
                    return GetLiveEventsBySportTask(token, sportIds, 0, langIso3);
                }

                public Task<ApiCallCompletedEventArgs> GetLiveEventsBySportTask(CancellationToken token, long[] sportIds, long md, string langIso3)
                {
                    string url = BaseUrlWithoutLangIso3 + API_METHOD_LIVE_EVENTS + "&sport_ids={0}";
                    url = string.Format(url, string.Join(",", sportIds.OrderBy(a => a).ToArray()));
                    // Appends whatever the modify-date helper produces for md, placed before the
                    // language parameter.
                    url += GetModifyDateParam(md);
                    url += GetLangUrlParam(langIso3);
                    if (TEST) url += TestString;
                    return GetApiRequestTask(url, token);
                }

                // LIVE EVENTS
                public Task<ApiCallCompletedEventArgs> GetLiveEventsTask(CancellationToken token, string langIso3)
                {
                    // Passing null skips the ids field, so all live events are requested.
                    return GetLiveEventsTask(token, null, langIso3);
                }

                public Task<ApiCallCompletedEventArgs> GetLiveEventsTask(CancellationToken token, long[] eventIds, string langIso3)
                {
                    string url = BaseUrlWithoutLangIso3 + API_METHOD_LIVE_EVENTS + "time=2005";
                    // A null array adds no ids field; an empty array still adds "&ids=" with
                    // nothing after it.
                    if (eventIds != null)
                        url += string.Format("&ids={0}", string.Join(",", eventIds.OrderBy(a => a).ToArray()));
                    url += GetLangUrlParam(langIso3);
                    if (TEST) url += TestString;
                    return GetApiRequestTask(url, token);
                }

                // LIVE EVENTS DETAILED
                public Task<ApiCallCompletedEventArgs> GetLiveEventsDetailedTask(CancellationToken token, string langIso3)
                {
                    // The three shorter overloads fill in md = 0, ids = null and forced = false
                    // where the caller does not supply them.
                    return GetLiveEventsDetailedTask(token, 0, null, langIso3, false);
                }

                public Task<ApiCallCompletedEventArgs> GetLiveEventsDetailedTask(CancellationToken token, long[] ids, string langIso3)
                {
                    return GetLiveEventsDetailedTask(token, 0, ids, langIso3, false);
                }
                
                public Task<ApiCallCompletedEventArgs> GetLiveEventsDetailedTask(CancellationToken token, long md, string langIso3, bool forced = false)
                {
                    return GetLiveEventsDetailedTask(token, md, null, langIso3, forced);
                }

                /// <summary>
                /// Full overload that the three shorter ones delegate to.
                /// </summary>
                public Task<ApiCallCompletedEventArgs> GetLiveEventsDetailedTask(CancellationToken token, long md, long[] ids, string langIso3, bool forced = false)
                {
                    var url = BaseUrlWithoutLangIso3 + API_METHOD_LIVE_EVENTS_DETAILED + "time=2005";
                    if (ids != null)
                        url += string.Format("&ids={0}", string.Join(",", ids.OrderBy(a => a).ToArray()));
                    url += GetModifyDateParam(md);
                    url += GetLangUrlParam(langIso3);
                    if (TEST) url += TestString;
                    // The only call in this class that passes forced to GetApiRequestTask, with
                    // null, null and 0 for its other optional arguments.
                    return GetApiRequestTask(url, token, null, null, 0, forced);
                }

                // OFFLINE EVENTS DETAILED
                public Task<ApiCallCompletedEventArgs> GetOfflineEventsDetailedTask(CancellationToken token, long[] ids, string langIso3)
                {
					string url = BaseUrlWithoutLangIso3 + API_METHOD_OFFLINE_EVENTS_DETAILED + "time=2005&ids={0}";
                    // Unlike the other methods, these ids are joined in the caller's order without
                    // sorting.
                    url = string.Format(url, string.Join(",", ids));
					url += GetLangUrlParam(langIso3);
					if (TEST) url += TestString;
					return GetApiRequestTask(url, token);
                }
    
                // OFFLINE EXTRAS
                public Task<ApiCallCompletedEventArgs> GetOfflineExtrasTask(CancellationToken token, long[] eventIds, string langIso3)
                {
                    string url = BaseUrlWithoutLangIso3 + API_METHOD_OFFLINE_EXTRAS + "time=2005&ids={0}";
                    url = string.Format(url, string.Join(",",eventIds.OrderBy(a => a).ToArray()));
                    url += GetLangUrlParam(langIso3);
                    if (TEST) url += TestString;
                    return GetApiRequestTask(url, token);
                }

                // OFFLINE EVENTS WITH EXTRAS
                public Task<ApiCallCompletedEventArgs> GetOfflineEventsWithExtrasTask(CancellationToken token, long[] eventIds, long md, string langIso3)
                {

					// The "&" is added only when there is at least one id, so the next field joins
					// cleanly. With no ids, the result is "ids=&include_parts=1" with nothing
					// after it.
					var ids = "ids={0}&include_parts=1" + (eventIds.Count() > 0 ? "&" : "");
					// Ids are sorted before joining, as in the other methods.
					string url = string.Format(ids, string.Join(",", eventIds.OrderBy(a => a).ToArray()));
                    url += GetModifyDateParam(md);
					// TestString is appended before the base URL and language are added, so it
					// sits between the modify-date part and the language parameter, not at the
					// end.
					if (TEST) url += TestString;
                    // Wraps the built query with the base URL and method constant only after the
                    // query itself is complete.
                    url = String.Format("{0}{1}{2}", BaseUrlWithoutLangIso3, API_METHOD_OFFLINE_EVENTS_DETAILED, url);
                    url += GetLangUrlParam(langIso3);
                    return GetApiRequestTask(url, token);


                }

                // OFFLINE EVENTS WITH EXTRAS BY EVENT
                public Task<ApiCallCompletedEventArgs> GetOfflineEventsWithExtrasByEventTask(CancellationToken token, long[] eventIds, long md, string langIso3)
				{
					// Same endpoint as above but with the time field first, so no conditional "&"
					// handling is needed.
					var url = BaseUrlWithoutLangIso3 + API_METHOD_OFFLINE_EVENTS_DETAILED + "time=2005&ids={0}&include_parts=1";
                    url = string.Format(url, string.Join(",", eventIds.OrderBy(a => a).ToArray()));
                    url += GetModifyDateParam(md);
                    url += GetLangUrlParam(langIso3);
                    if (TEST) url += TestString;
                    return GetApiRequestTask(url, token);
				}

    // LIVE EXTRAS
                public Task<ApiCallCompletedEventArgs> GetLiveExtrasTask(CancellationToken token, long eventId, string langIso3)
                {
                    var url = BaseUrlWithoutLangIso3 + API_METHOD_LIVE_EXTRAS + "time=2005&ids={0}";
                    // A single event id fills the ids field; no sorting or joining applies.
                    url = string.Format(url, eventId);
                    url += GetLangUrlParam(langIso3);
                    if (TEST) url += TestString;
					return GetApiRequestTask(url, token);
                }

        // TOTO LIST
                public Task<ApiCallCompletedEventArgs> GetTotoListTask(CancellationToken token, bool archive, long page, long perPage, string langIso3)
                {
                    // archive chooses between the archive and current toto list constants; page
                    // and per_page are passed through unchanged.
                    var url = BaseUrlWithoutLangIso3 + (archive? API_METHOD_TOTOS_ARCHIVE_LIST : API_METHOD_TOTOS_CURRENT_LIST)+"page={0}&per_page={1}";
                    url = string.Format(url, page, perPage);
                    url += GetLangUrlParam(langIso3);
                    if (TEST) url += TestString;
					return GetApiRequestTask(url, token);
                }

        // TOTO BETS LIST
                public Task<ApiCallCompletedEventArgs> GetTotoBetsListTask(CancellationToken token, long Id, string authToken, string langIso3)
                {
                    // The authorization token travels in the query string here, whereas checkout
                    // sends it as a form field.
                    var url = BaseUrlWithoutLangIso3 + API_METHOD_TOTO_BETS_LIST + "&toto_id={0}&authorization_token={1}";
                    url = string.Format(url, Id, authToken);
                    url += GetLangUrlParam(langIso3);
                    if (TEST) url += TestString;
                    return GetApiRequestTask(url, token);
                }

        // TOTO CHECKOUT
                public Task<ApiCallCompletedEventArgs> TotoCheckoutTask(CancellationToken token, long Id, double sum, long[] evts, long[] win_first, long[] draw, long[] win_second, string authToken, string hash, string langIso3)
        {
            // Checkout is a POST; the query string carries only the fixed time field, the toto id,
            // the language and TestString.
            var url = BaseUrlWithoutLangIso3 + API_METHOD_TOTO_CHECKOUT + "time=2005&ids={0}";
            var parameters = new List<KeyValuePair<string, string>>();
            // sum is formatted with DOUBLE_FORMAT; hash and authorization are added as given.
            parameters.Add(new KeyValuePair<string, string>("sum", sum.ToString(DOUBLE_FORMAT)));
            parameters.Add(new KeyValuePair<string, string>("hash", hash));
            parameters.Add(new KeyValuePair<string, string>("authorization", authToken));
            // Each id in a selection list becomes a form field bets[id][n] = "1", where n is 0 for
            // win_first, 1 for draw, 2 for win_second and 3 for evts. For example, 42 in draw adds
            // "bets[42][1]" = "1". An id that appears in several lists gets one field per list,
            // and a null list adds nothing.
            if (win_first != null)
            {
                foreach (var f in win_first)
                {
                    parameters.Add(new KeyValuePair<string, string>("bets[" + f.ToString() + "][0]", "1"));
                }
            }
            if (draw != null)
            {
                foreach (var f in draw)
                {
                    parameters.Add(new KeyValuePair<string, string>("bets[" + f.ToString() + "][1]", "1"));
                }
            }
            if (win_second != null)
            {
                foreach (var f in win_second)
                {
                    parameters.Add(new KeyValuePair<string, string>("bets[" + f.ToString() + "][2]", "1"));
                }
            }
            if (evts != null)
            {
                foreach (var f in evts)
                {
                    parameters.Add(new KeyValuePair<string, string>("bets[" + f.ToString() + "][3]", "1"));
                }
            }
            // The toto id is substituted only after the form fields are built; this order does not
            // affect the result.
            url = string.Format(url, Id);
            url += GetLangUrlParam(langIso3);
            if (TEST) url += TestString;
            // The parameter list is sent as the request body, not in the URL.
            return PostApiRequestTask(url, parameters, token);
        }

        // TOTO BETS RESULT LIST
                    public Task<ApiCallCompletedEventArgs> GetTotoBets(CancellationToken token, long id, long WinCount, long page, long perPage, string langIso3)
                    {
                        // Placeholder order is page, toto_id, per_page, win_count, matching the
                        // argument order page, id, perPage, WinCount on the next line.
                        var url = BaseUrlWithoutLangIso3 + API_METHOD_TOTO_BETS + "&page={0}&toto_id={1}&per_page={2}&win_count={3}";
                        url = string.Format(url, page, id, perPage, WinCount);
                        url += GetLangUrlParam(langIso3);
                        if (TEST) url += TestString;
                        return GetApiRequestTask(url, token);
                    }

        // TOTO WIN BETS RESULT LIST
                    public Task<ApiCallCompletedEventArgs> GetTotoWinBets(CancellationToken token, long id, long page, long perPage, string langIso3)
                    {
                        // Same as the bets query without win_count; placeholders map to page, id
                        // and perPage in that order.
                        var url = BaseUrlWithoutLangIso3 + API_METHOD_TOTO_WIN_BETS + "page={0}&toto_id={1}&per_page={2}";
                        url = string.Format(url, page, id, perPage);
                        url += GetLangUrlParam(langIso3);
                        if (TEST) url += TestString;
                        return GetApiRequestTask(url, token);
                    }

    }
}
