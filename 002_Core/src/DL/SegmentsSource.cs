/*
 * Fetches segments from the segments endpoint as a GET request whose only parameter is the
 * language.
 */
using System.Threading.Tasks;
using System.Threading;

namespace Core.DL
{
	public class SegmentsSource: BaseSource
	{
		public Task<ApiCallCompletedEventArgs> SyncronizeSegmentsTaskAsync(CancellationToken token, string langIso3)
		{
			string url = "/INTAPI/api" + API_METHOD_GET_SEGMENTS;
			url += GetLangUrlParam(langIso3, false);
			return GetApiRequestTask(url, token);
		}
	}
}
