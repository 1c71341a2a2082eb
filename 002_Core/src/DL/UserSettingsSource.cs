/*
 * Reads and updates per-user settings. A read is a GET request keyed by the numeric user code, and
 * an update is a POST request that carries key-value pairs, each going through the shared helpers.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;

namespace Core.DL
{
	internal class UserSettingsSource:BaseSource
	{
		/// <summary>
		/// Получение пользовательских настроек.
		/// </summary>
		public Task<ApiCallCompletedEventArgs> GetUserSettingsTask(CancellationToken token, long userCode, string mileCardNumber = null)
		{
            string api = "/INTAPI/api" + string.Format("{0}?userCode={1}", API_METHOD_GET_USER_SETTINGS, userCode);

            // A null or empty card number leaves the Mile parameter out entirely. Otherwise the
            // number is escaped, so a value such as "12 3" is sent as "12%203".
            if (!string.IsNullOrEmpty(mileCardNumber))
            {
                api += string.Format("&Mile={0}", Uri.EscapeDataString(mileCardNumber));
            }

			return GetApiRequestTask(api, token);
		}

		/// <summary>
		/// Обновить пользовательские настройки.
		/// </summary>
		public Task<ApiCallCompletedEventArgs> UpdateUserSettingsTask(CancellationToken token, string langIso3, string contentId)
		{
			List<KeyValuePair<string, string>> innerData = new List<KeyValuePair<string, string>>();
			// The content id is sent in the POST body as a ContentId pair, not in the URL.
			innerData.Add(new KeyValuePair<string, string>("ContentId", contentId));
			var api = "/INTAPI/api" + string.Format("{0}?userCode={1}", API_METHOD_UPDATE_USER_SETTINGS, Uri.EscapeDataString(langIso3));
			return PostApiRequestTask(api, innerData, token);
		}
	}
}
