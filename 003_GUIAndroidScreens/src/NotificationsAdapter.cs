/*
 * Binds notifications to list rows that show a title, an HTML-formatted message and a
 * day.month.year date. When a row's read button is tapped, it raises ItemReaded with that
 * notification's id.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Core.BL;
using Object = Java.Lang.Object;
using Notification = Core.BL.Notification;
using Android.Text;
using Core.BL.Managers;

namespace GUIAndroid.Screens
{
	public class NotificationsAdapter : BaseAdapter<Notification>
	{
		/// <summary>
		/// Kept as an IEnumerable, so Count and ElementAt enumerate it again on each call and
		/// reflect the source's current contents.
		/// </summary>
		private IEnumerable<Notification> items;
		private Activity context;
		public NotificationsAdapter (Activity context, IEnumerable<Notification> items) : base ()
		{
			this.context = context; 
			this.items = items;
		}

		public override long GetItemId (int position)
		{
			return items.ElementAt(position).Id;
		}

		public override Notification this [int position] {
			get { return items.ElementAt(position); }
		}

		public override int Count {
			get { return items.Count(); }
		}

		public override View GetView (int position, View view, ViewGroup parent)
		{
			var item = items.ElementAt (position);

			Button readButton;
			if (view == null) // no view to re-use, create new
			{
				view = context.LayoutInflater.Inflate (Resource.Layout.NotificationItemForList, null);
				readButton = view.FindViewById<Button>(Resource.Id.notificationItemReadButton);
				// The click handler is attached only when a row is inflated. It reads the id from
				// the button's Tag at click time because recycled rows are rebound to other items.
				readButton.Click += (o, e) => 
				{
					if (ItemReaded != null)
						ItemReaded(o, (long)(o as Button).Tag);
				};
			}
			else
				readButton = view.FindViewById<Button>(Resource.Id.notificationItemReadButton);
			readButton.Tag = item.Id;

			view.FindViewById<TextView>(Resource.Id.notificationItemMessageText).TextFormatted = Android.Text.Html.FromHtml(item.Message);
			view.FindViewById<TextView>(Resource.Id.notificationItemTitleText).Text = item.Title;
			// Day and month are zero-padded to two digits and the year is printed as is, so Day 5
			// and Month 3 give 05.03. followed by the year.
			view.FindViewById<TextView>(Resource.Id.notificationItemDateText).Text = string.Format("{0}.{1}.{2}", item.Timestamp.Day.ToString("00"), item.Timestamp.Month.ToString("00"), item.Timestamp.Year);
				

			return view;
		}
		public delegate void ItemReadedEventHandler(object sender, long id);
		public event ItemReadedEventHandler ItemReaded = delegate { };
	}
}
