/*
 * Builds helpdesk chat requests. Each method joins a helpdesk base address to an endpoint
 * template, fills the template's placeholders with identifiers (mostly escaped) and appends
 * language and sometimes modify-date parameters. It then passes the URL, plus form fields for
 * POSTs, to the inherited GET or POST request helpers. Every method resolves the base address
 * through GetHelpdeskBaseUrl, so a per-user helpdesk host setting redirects all of them at once.
 * When the TEST flag is set, TestString is added to the end of each URL.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;

namespace Core.DL
{
	public class HelpdeskSource : BaseSource
	{
		/// <summary>
		/// When the user's HostHelpdesk setting is non-empty, the address is the shared scheme
		/// prefix, that host and the HOST and SERVER suffixes joined together. When it is null or
		/// empty, the general BaseUrl is used instead.
		/// </summary>
		protected string GetHelpdeskBaseUrl()
		{
			if (string.IsNullOrEmpty(SettingsManager.CurrentUserSettings.HostHelpdesk))
				return BaseUrl;
			return SecureModeHandler.HTTP_START + SettingsManager.CurrentUserSettings.HostHelpdesk +
				BaseSource.HOST + BaseSource.SERVER;
		}

		public Task<ApiCallCompletedEventArgs> AddMessageTask(CancellationToken token, long id, long accessToken, string message, long timestamp, string deviceId, string langIso3)
		{
			var url = GetHelpdeskBaseUrl() + API_METHOD_HELPDESK;
			// Placeholders {0}, {1} and {2} take the dialog id, the access token and the device
			// id. The numeric token is turned into its string form before escaping.
			url = string.Format(url, id, Uri.EscapeDataString(accessToken.ToString()), Uri.EscapeDataString(deviceId));
			// The modify-date and language parameters are appended after the Format call, so their
			// text is never parsed as a format string.
			url += GetModifyDateParam(timestamp);
			url += GetLangUrlParam(langIso3);
			if (TEST)
				url += TestString;
			var post = new List<KeyValuePair<string, string>>();
			post.Add(new KeyValuePair<string, string>("message", message));
			return PostApiRequestTask(url, post, token);
		}

		/// <summary>
		/// Builds the same URL as AddMessageTask but sends it as a GET with md as the modify date
		/// and no body.
		/// </summary>
		public Task<ApiCallCompletedEventArgs> ListMessagesTask(CancellationToken token, long id, long accessToken, long md, string deviceId, string langIso3)
		{
			var url = GetHelpdeskBaseUrl() + API_METHOD_HELPDESK;
			url = string.Format(url, id, Uri.EscapeDataString(accessToken.ToString()), Uri.EscapeDataString(deviceId));
			url += GetModifyDateParam(md);
			url += GetLangUrlParam(langIso3);
			if (TEST)
				url += TestString;
			return GetApiRequestTask(url, token);
		}

		public Task<ApiCallCompletedEventArgs> AuthorizeTask(CancellationToken token, string login, long? uid, long group, string message, string deviceId, string langIso3)
		{
			var url = GetHelpdeskBaseUrl() + API_METHOD_HELPDESK_AUTHORIZE;
			var post = new List<KeyValuePair<string, string>>();
			url = string.Format(url, Uri.EscapeDataString(login), group, Uri.EscapeDataString(deviceId));
			url += GetLangUrlParam(langIso3);
			// Both posted fields are optional. With no uid and a blank or whitespace message, the
			// POST body is empty.
			if (uid.HasValue)
			{
				post.Add(new KeyValuePair<string, string>("username", uid.ToString()));
			}
			if (!string.IsNullOrWhiteSpace(message))
			{
				post.Add(new KeyValuePair<string, string>("message", message));
			}
			if (TEST)
				url += TestString;
			return PostApiRequestTask(url, post, token);
		}

		public Task<ApiCallCompletedEventArgs> CallOperatorsTask(CancellationToken token, string deviceId, string langIso3)
		{
			var url = GetHelpdeskBaseUrl() + API_METHOD_HELPDESK_CALL_OPERATORS;
			url = string.Format(url, Uri.EscapeDataString(deviceId));
			url += GetLangUrlParam(langIso3);
			if (TEST)
				url += TestString;
			return GetApiRequestTask(url, token);
		}

		public Task<ApiCallCompletedEventArgs> SendMailTask(CancellationToken token, string message, string email, string username, long group, long? uid, string deviceId, string langIso3)
		{
			// This template takes only the group and the device id. The message, email and name
			// always travel in the POST body.
			var url = string.Format(GetHelpdeskBaseUrl() + API_METHOD_HELPDESK_SEND_MAIL, group, Uri.EscapeDataString(deviceId));
			url += GetLangUrlParam(langIso3);
			var post = new List<KeyValuePair<string, string>>();
			post.Add(new KeyValuePair<string, string>("message", message));
			post.Add(new KeyValuePair<string, string>("email", email));
			post.Add(new KeyValuePair<string, string>("name", username));
			if (uid.HasValue)
			{
				post.Add(new KeyValuePair<string, string>("username", uid.ToString()));
			}
			if (TEST)
				url += TestString;
			return PostApiRequestTask(url, post, token);
		}

		public Task<ApiCallCompletedEventArgs> HistoryRequestTask(CancellationToken token, long id, long accessToken, string email, string deviceId, string langIso3)
		{
			var url = GetHelpdeskBaseUrl() + API_METHOD_HELPDESK_HISTORY_REQUEST;
			url = string.Format(url, id, accessToken, Uri.EscapeDataString(deviceId));
			url += GetLangUrlParam(langIso3);
			var post = new List<KeyValuePair<string, string>>();
			// The email is the only posted field.
			post.Add(new KeyValuePair<string, string>("email", email));
			if (TEST)
				url += TestString;
			return PostApiRequestTask(url, post, token);
		}

		public Task<ApiCallCompletedEventArgs> CloseDialogTask(CancellationToken token, long id, long accessToken, string deviceId, string langIso3)
		{
			var url = GetHelpdeskBaseUrl() + API_METHOD_HELPDESK_CLOSE_DIALOG;
			url = string.Format(url, id, accessToken, Uri.EscapeDataString(deviceId));
			url += GetLangUrlParam(langIso3);
			if (TEST)
				url += TestString;
			return GetApiRequestTask(url, token);
		}
	}
}
