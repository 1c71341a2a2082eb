using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using GUIAndroid;
using GUIAndroid.Screens;

namespace GUIAndroidService
{
	/// <summary>
	/// Keeps the helpdesk chat going while the chat screen is not shown: the chat stops this
	/// service when it appears and starts it when it goes, if the user is signed in to the
	/// helpdesk. It asks for new messages every few seconds; the operator's new messages are
	/// counted for the menu badge and posted as notification 1, which opens the helpdesk.
	/// </summary>
	[Service]
	public class Helpdesk : Service
	{
		public const int NOTIFICATION_ID = 1;
		const int POLL_INTERVAL_MS = 5000;

		/// <summary>Operator messages that came while the chat was not shown.</summary>
		public static int UnreadedMessages;

		CancellationTokenSource cts;

		/// <summary>Started, not bound.</summary>
		public override IBinder OnBind(Intent intent)
		{
			return null;
		}

		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			if (cts == null)
			{
				cts = new CancellationTokenSource();
				PollMessages(cts.Token);
			}
			return StartCommandResult.Sticky;
		}

		public override void OnDestroy()
		{
			if (cts != null)
			{
				cts.Cancel();
				cts = null;
			}
			// The chat stops the service when it is shown, so its messages are read then.
			UnreadedMessages = 0;
			base.OnDestroy();
		}

		async void PollMessages(CancellationToken token)
		{
			while (!token.IsCancellationRequested && HelpdeskManager.IsAuthorized())
			{
				try
				{
					var known = new HashSet<long>(HelpdeskManager.Messages == null ? Enumerable.Empty<long>() : HelpdeskManager.Messages.Select(m => m.Id));
					var result = await HelpdeskManager.ListMessagesTaskAsync(token, LanguageMapper.CurrentLanguage);
					if (token.IsCancellationRequested)
						break;
					if (result.Error == null && result.Messages != null)
					{
						int received = result.Messages.Values.Count(m => m.Status == HelpdeskMessage.StatusEnum.OperatorMessage && !known.Contains(m.Id));
						if (received > 0)
						{
							UnreadedMessages += received;
							ShowNotification();
						}
					}
					await Task.Delay(POLL_INTERVAL_MS, token);
				}
				catch (OperationCanceledException)
				{
					break;
				}
				catch (Exception)
				{
					try { await Task.Delay(POLL_INTERVAL_MS, token); }
					catch (OperationCanceledException) { break; }
				}
			}
		}

		void ShowNotification()
		{
			var intent = new Intent(this, typeof(HelpdeskScreen));
			var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent);
			var notification = new Android.Support.V4.App.NotificationCompat.Builder(this)
				.SetContentIntent(pendingIntent)
				.SetSmallIcon(Resource.Drawable.notification_small_icon)
				.SetAutoCancel(true)
				.SetContentTitle(GetString(Resource.String.Helpdesk))
				.SetContentText(GetString(Resource.String.helpdesk_new_messages))
				.Build();
			(GetSystemService(NotificationService) as NotificationManager).Notify(NOTIFICATION_ID, notification);
		}
	}
}
