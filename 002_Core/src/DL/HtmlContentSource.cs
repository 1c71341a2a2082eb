/*
 * Requests an additional-menu page by content id. The id is URI-escaped so that characters such as
 * & or spaces cannot break the query string.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Core.DL
{
	public class HtmlContentSource: BaseSource
	{
		public Task<ApiCallCompletedEventArgs> GetContent(CancellationToken token, string contentId, string langIso3)
		{
			var api = "/INTAPI/api" + API_METHOD_GET_ADDITIONAL_MENU_PAGE + "?contentId=" + Uri.EscapeDataString(contentId);
			api += GetLangUrlParam(langIso3, false);
			return GetApiRequestTask(api, token);
		}
	}
}
