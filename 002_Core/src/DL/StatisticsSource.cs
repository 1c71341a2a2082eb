/*
 * Builds statistics GET requests on BaseUrl. It fetches an event statistic or a tournament grid by
 * an id placed in the path, or a statistics page selected by filter parameters, each with
 * modify-date and language parameters.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Core.DL
{
	public class StatisticsSource : BaseSource
	{
		public Task<ApiCallCompletedEventArgs> GetEventStatistic(CancellationToken token, string StatLink, long md, string langIso3)
		{
			// The trailing "?" starts the query string, so a link "abc" yields ".../abc?" followed
			// by the modify-date parameter.
			var url = BaseUrl + API_METHOD_GET_EVENT_STATS + "/{0}?";
			url = string.Format(url, StatLink);
			url += GetModifyDateParam(md);
			url += GetLangUrlParam(langIso3);
			if (TEST)
				url += TestString;
			return GetApiRequestTask(url, token);
		}

		public Task<ApiCallCompletedEventArgs> GetTournamentGrid(CancellationToken token, string gridId, long md, string langIso3)
		{
			var url = BaseUrl + API_METHOD_GET_TOURNAMENT_GRID + "/{0}?";
			url = string.Format(url, gridId);
			url += GetModifyDateParam(md);
			url += GetLangUrlParam(langIso3);
			if (TEST)
				url += TestString;
			return GetApiRequestTask(url, token);
		}

		internal Task<ApiCallCompletedEventArgs> GetEventStatPage(CancellationToken token, Dictionary<string, string> filders, long md, string langIso3)
		{
			var url = BaseUrl + API_METHOD_GET_EVENT_STATS_PAGE + "?";
			// Each pair becomes "&filter[key]=value". For example, {sport: 1} gives
			// "?&filter[sport]=1&md=...", and an empty dictionary leaves just "?&md=...".
			foreach (var filder in filders)
			{
				url += string.Format("&filter[{0}]={1}", filder.Key, filder.Value);
			}
			// Here md is appended directly rather than through GetModifyDateParam.
			url += "&md=" + md;
			url += GetLangUrlParam(langIso3);
			if (TEST)
				url += TestString;
			return GetApiRequestTask(url, token);
		}
	}
}
