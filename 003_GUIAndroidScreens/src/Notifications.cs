/*
 * Shows the current notifications in a list inside the sliding-menu layout and keeps the list
 * refreshed while the screen is in the foreground. The adapter reads
 * NotificationsManager.Notifications directly. Its read buttons pass the tapped notification's id
 * to the manager's read call. HandleNotificationsCountChange refreshes the list and shows a hint
 * when no notifications remain. It runs once at creation and then on each NotificationsChanged
 * event while the screen is resumed.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Linq;
using Android.Text;
using Core;
using Core.BL;
using Core.BL.Managers;
using MonoDroid.TimesSquare;
using Java.Util;
using GUIAndroid.Screens;

namespace GUIAndroid.Screens
{
	[Activity (Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.KeyboardHidden)]			
	public class Notifications : AuthorizationRequiredActivity
	{
		ListView m_ListView;
		NotificationsAdapter m_Adapter;
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.Notifications);

			CreateSlidingMenu (Resource.String.Notifications_Title);
			SetSlidingMenuView (Resource.Layout.Menu_Common);


			// Locate the ListView in notifications.xml
			m_ListView = FindViewById<ListView>(Resource.Id.notificationsListView);

			// Pass results to NotificationsAdapter Class

			m_Adapter = new NotificationsAdapter (this, Core.BL.Managers.NotificationsManager.Notifications);

			// Binds the Adapter to the ListView
			m_ListView.Adapter = m_Adapter;



			SetSupportProgressBarVisibility (false);
			// Passes the tapped notification's id to the manager with CancellationToken.None, so
			// this screen never cancels the request.
			m_Adapter.ItemReaded += async (sender, id) => { await Core.BL.Managers.NotificationsManager.NotificationReadedTaskAsync (System.Threading.CancellationToken.None, id); };
			HandleNotificationsCountChange ();			
		}

		protected void HandleNotificationsCountChange()
		{
			m_Adapter.NotifyDataSetChanged ();
			if (Core.BL.Managers.NotificationsManager.Notifications.Count () < 1)
				ShowHint (Resource.String.Notifications_Hint);
		}

		protected override void OnResume ()
		{
			base.OnResume ();

			SetAnalyticsScreen("/notifications");


			HighlightItem (MenuItemId.Notifications);
			// The handler is added here and removed in OnPause, which keeps one subscription per
			// resume, so repeated resumes do not stack duplicate handlers.
			Core.BL.Managers.NotificationsManager.NotificationsChanged += HandleNotificationsCountChange;
		}

		protected override void OnPause ()
		{
			base.OnPause ();
			Core.BL.Managers.NotificationsManager.NotificationsChanged -= HandleNotificationsCountChange;
		}
	}
}
