/*
 * Builds notification requests against the general BaseUrl. One GET lists notifications for an
 * escaped access token with a language parameter; the other marks one notification id as read and
 * sends no language parameter.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Core.DL
{
	public class NotificationsSource : BaseSource
	{
		public Task<ApiCallCompletedEventArgs> GetNotificationsTask(CancellationToken token, string accessToken, string langIso3)
		{
			var url = BaseUrl + API_METHOD_GET_NOTIFICATIONS + "?auth={0}";
			url = string.Format(url, System.Uri.EscapeDataString(accessToken));
			url += GetLangUrlParam(langIso3);
			if (TEST)
				url += TestString;
			return GetApiRequestTask(url, token);
		}

        public Task<ApiCallCompletedEventArgs> NotificationReadedTask(CancellationToken token, string accessToken, long id)
        {
            // The id is formatted as its decimal text into nid, so only the token needs escaping.
            var url = BaseUrl + API_METHOD_MARK_NOTIFICATION_READED + "?auth={0}&nid={1}";
            url = string.Format(url, System.Uri.EscapeDataString(accessToken), id);
            if (TEST)
                url += TestString;
            return GetApiRequestTask(url, token);
        }
	}
}
