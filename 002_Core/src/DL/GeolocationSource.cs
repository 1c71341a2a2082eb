/*
 * Builds GET requests for the IsAllowedRegion endpoint, either from a coordinate pair or from a
 * country ISO code. Each overload appends the language parameter and passes the URL and token to
 * the shared request helper.
 */
using System.Threading.Tasks;
using System.Threading;

namespace Core.DL
{
	public class GeolocationSource : BaseSource
	{
		public Task<ApiCallCompletedEventArgs> IsAllowedRegionTask(CancellationToken token, double latitude, double longitude, string langIso3)
		{
			string url = "/INTAPI/api/GeolocationSource/IsAllowedRegion/?latitude={0}&longitude={1}";
			// Both coordinates are rendered with the shared DOUBLE_FORMAT string before they are
			// put into the query.
			url = string.Format( url, latitude.ToString(DOUBLE_FORMAT), longitude.ToString(DOUBLE_FORMAT) );
			url += GetLangUrlParam(langIso3, false);
			return GetApiRequestTask(url, token);
		}
		public Task<ApiCallCompletedEventArgs> IsAllowedRegionTask(CancellationToken token, string countryIso, string langIso3)
		{
			string url = "/INTAPI/api/GeolocationSource/IsAllowedRegion/?countryIso={0}";
			url = string.Format( url, countryIso );
			url += GetLangUrlParam(langIso3, false);
			return GetApiRequestTask(url, token);
		}
	}
}
