/*
 * Fetches and parses user notifications, and marks a notification as read, through one shared
 * instance. Each static async method awaits a raw call on the shared NotificationsSource, then
 * passes the completed call to a private method that builds the public result. For the list call,
 * each entry of the reply's notifications array is parsed into a Notification. Any parse failure
 * discards the whole list and replaces the error with a parse error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using GetNotificationsCompletedEventArgs = Core.BL.Managers.NotificationsManager.GetNotificationsCompletedEventArgs;
using NotificationReadedCompletedEventArgs = Core.BL.Managers.NotificationsManager.NotificationReadedCompletedEventArgs;

namespace Core.DAL
{
	public class NotificationsManager
	{
		// Thread-safe singleton
		private static NotificationsManager instance;
		private NotificationsSource notificationsSource;

		// Explicit static constructor to tell C# compiler
		// not to mark type as beforefieldinit
		static NotificationsManager()
		{
			// The static constructor creates the instance once, before any static member runs, so
			// both static methods share one NotificationsSource.
			instance = new NotificationsManager();
		}

		protected NotificationsManager()
		{
			notificationsSource = new NotificationsSource();
		}


		public static async Task<GetNotificationsCompletedEventArgs> GetNotificationsTaskAsync(CancellationToken token, string accessToken, string LangIso3)
		{
			NotificationsManager manager = instance;
			ApiCallCompletedEventArgs completedEvent = await instance.notificationsSource.GetNotificationsTask(token, accessToken, LangIso3);
			return manager.GetNotificationsCompleted(completedEvent);
		}

		public static async Task<NotificationReadedCompletedEventArgs> NotificationReadedTaskAsync(CancellationToken token, string accessToken, long id)
		{
			NotificationsManager manager = instance;
			ApiCallCompletedEventArgs completedEvent = await instance.notificationsSource.NotificationReadedTask(token, accessToken, id);
			return manager.NotificationReadedCompleted(completedEvent);
		}


		#region Результаты

		private GetNotificationsCompletedEventArgs GetNotificationsCompleted(ApiCallCompletedEventArgs e)
		{
			List<Notification> notifications = null;

			// When the call already failed, notifications stays null and the source's error is
			// passed through unchanged.
			if (e.Error == null)
			{
				try
				{
					// If the reply has no notifications array, HasOptionalAttribute returns false
					// and the result is an empty list rather than null.
					notifications = new List<Notification>();
					if (BaseParser.HasOptionalAttribute(e.Reply, BaseParser.notifications, typeof(List<object>), BaseParser.id))
					{
						foreach (var r in (e.Reply[BaseParser.notifications] as List<object>))
						{
							notifications.Add(ParseNotifications(r, BaseParser.NotifpushMessageParser));
						}
					}
				}
				catch (Exception ex)
				{
					// One bad entry discards every entry parsed so far. The new parse error keeps
					// the call URL and the exception message.
					notifications = null;
					e.Error = new Core.DL.CallError(CallError.ErrorTypes.Parse, 2L, e.Url, ex.Message);
				}
			}
			GetNotificationsCompletedEventArgs args = new GetNotificationsCompletedEventArgs(notifications, e.Error);

			return args;
		}

		private NotificationReadedCompletedEventArgs NotificationReadedCompleted(ApiCallCompletedEventArgs e)
		{
			// No reply content is read here; the result carries only the error from the call.
			NotificationReadedCompletedEventArgs args = new NotificationReadedCompletedEventArgs(e.Error);

			return args;
		}
		#endregion


		#region Парсер

		private Notification ParseNotifications(object var_comREG, string name)
		{
			DateTime dt;
			string formatDate;

			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;

			formatDate = "yyyy-MM-dd HH:mm:ss";

			// All four fields are checked before any of them is read below.
			BaseParser.CheckAttribute(var_comREG, BaseParser.id, typeof(Int64), name);
			BaseParser.CheckAttribute(var_comREG, BaseParser.message, typeof(string), name);
			BaseParser.CheckAttribute(var_comREG, BaseParser.title, typeof(string), name);
			BaseParser.CheckAttribute(var_comREG, BaseParser.date, typeof(string), name);

			// The time must be 24-hour with seconds. A value such as "14:30" without seconds makes
			// ParseExact throw FormatException, which GetNotificationsCompleted turns into a parse
			// error.
			dt = DateTime.ParseExact(Convert.ToString((var_comREG as Dictionary<string, object>)[BaseParser.date]), formatDate, culture);

			// The id is unboxed straight to Int64, so the stored value must already be a boxed
			// long.
			Notification notificationResponse =
			new Notification((Int64)(var_comREG as Dictionary<string, object>)[BaseParser.id])
			{
				Message = Convert.ToString((var_comREG as Dictionary<string, object>)[BaseParser.message]),
				Title = Convert.ToString((var_comREG as Dictionary<string, object>)[BaseParser.title]),
				Timestamp = dt
			};

			return notificationResponse;
		}
		#endregion
	}
}
