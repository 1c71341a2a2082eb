using System.Threading;
using System.Threading.Tasks;

namespace Core.DL
{
	/// <summary>
	/// Часовые пояса - серверное время и доп. инфа.
	/// </summary>
	public class TimeZoneSource: BaseSource
	{
		/// <summary>
		/// Возвращает текущую серверную дату.
		/// </summary>
		public Task<ApiCallCompletedEventArgs> GetCurrentServerTimeTask(CancellationToken token, string LangIso3)
		{
			string url = "/INTAPI/api" + API_METHOD_GET_SERVER_TIME;
			// This URL has no query part of its own, and only this call passes true.
			url += GetLangUrlParam(LangIso3, true);
			return GetApiRequestTask(url, token);

		}
	}
}
