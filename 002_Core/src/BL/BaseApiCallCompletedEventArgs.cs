/*
 * Carries a call's error, URL and reply, and keeps a static queue of error reports keyed by hash
 * that a background loop flushes. The static constructor starts a task that sleeps, calls
 * SendPayloadErrorReports, logs any exception and repeats forever. AddNotifications queues
 * reports. SendPayloadErrorReports takes a snapshot of the unsent ones, sends their string forms
 * and, on success, marks them sent through ProcessSendedNotifications. Sent reports stay in the
 * dictionary; nothing here removes them.
 */
using Core.BL.Managers;
using Core.DL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

using System.Threading;

using System.Threading.Tasks;

namespace Core.BL
{
	[Serializable]
	public class BaseApiCallCompletedEventArgs
	{
		public CallError Error{ get; set; }

		public string Url{ get; set; }

		/// <summary>
		/// Only Error is set at construction; Url and Reply are assigned afterwards.
		/// </summary>
		public BaseApiCallCompletedEventArgs (CallError Error)
		{
			this.Error = Error;
		}

		[NonSerialized]
		public Dictionary<string, object> Reply;

		//хранилится список неотосланных отчетов об ошибках
		[NonSerialized]
		protected static Dictionary<string, PayloadErrorReport> NotificationsDictionary = new Dictionary<string, PayloadErrorReport>();
		/// <summary>
		/// 300000 ms is five minutes between send attempts.
		/// </summary>
		private  const int SendReportInterval = 300000;

		#region static (notifications)
		static BaseApiCallCompletedEventArgs()
		{
			System.Threading.Tasks.Task.Factory.StartNew(async ()=> {
				while (true) {   
					// The sleep comes before the send, so the first attempt runs five minutes
					// after the type is first used.
					Thread.Sleep(SendReportInterval);
					try {
						await SendPayloadErrorReports();
					}
					catch (Exception ex)
					{
						Logging.Error(String.Format("Error sending error reports ({0})", ex.Message));
					}
				}
			});
		}
		static readonly object lockNotificationsDictionary = new object();
		public static bool HasUnsentNotifications {
			get {
				return NotificationsDictionary.Values.Where (a => !a.IsSent).Count ()>0;
			}
		}
		public static IEnumerable<PayloadErrorReport> UnsentNotifications {
			get {
				return NotificationsDictionary.Values.Where (a => !a.IsSent);
			}
		}
		//пометка о том, что отчеты отправлены 
		public static void ProcessSendedNotifications(params PayloadErrorReport[] NotificationsCollection) {
			for (int i = 0; i < NotificationsCollection.Length; i++) {
				var a = NotificationsCollection [i];
				// A report that is not among the dictionary's values is ignored, even if it is
				// unsent.
				if (NotificationsDictionary.Values.Contains (a)) {
					if (a.IsSent == false) {
						a.IsSent = true;
					}
				}
			}
		}
		public static void AddNotifications(params PayloadErrorReport[] Notifications) 
		{     
			lock (lockNotificationsDictionary) { 
				for (int i = 0; i < Notifications.Length; i++) {
					var a = Notifications [i];
					// A report whose hash is already queued is dropped, even when the queued one
					// was sent long ago, so the same hash is not reported twice.
					if (!NotificationsDictionary.ContainsKey (a.Hash)) {            
						NotificationsDictionary.Add (a.Hash, a);
					} 
				}
			}
		}

		//отправка отчета об ошибках, вернет флаг того, что отчеты успешно отправлены
		public static async Task<bool> SendPayloadErrorReports() 
		{   
			var Continue = false; 
			// ToArray fixes the batch, so the reports marked sent are exactly those in the
			// request.
			var Sending = UnsentNotifications.ToArray();
			if (Sending.Length > 0) { 
				// With nothing unsent, no request is made and the method returns false.
				Continue = await ErrorReportingManager.SendErrorReport (CancellationToken.None, Sending.Select (a => a.ToString ()).ToArray ()); 
			}
			if (Continue) { 
				// Only the reports that were in the request are marked sent; a report added during
				// the await stays unsent for the next attempt.
				ProcessSendedNotifications (Sending); 
			}
			return Continue;
		}
		#endregion
	}
}
