/*
 * Supplies HelpdeskMessageGroup items to a list view and shows each group's Name in the platform's
 * built-in single-line item layout. Row ids come from each group's Id.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using Android.Preferences;
using Core.BL;

namespace GUIAndroid.Screens
{
	public class HelpdeskGroupsAdapter : BaseAdapter<HelpdeskMessageGroup>
	{
		private List<HelpdeskMessageGroup> items;
		private Activity context;
		public HelpdeskGroupsAdapter (Activity context, List<HelpdeskMessageGroup> items) : base ()
		{
			this.context = context;
			this.items = items;
		}

		public override long GetItemId (int position)
		{
			return items.ElementAt(position).Id;
		}

		public override HelpdeskMessageGroup this [int position] {
			get { 
				return items.ElementAt(position); 
			}
		}

		public override View GetView (int position, View view, ViewGroup parent)
		{
			var item = items.ElementAt (position);

			if (view == null) // no view to re-use, create new
				view = context.LayoutInflater.Inflate (Android.Resource.Layout.SimpleListItem1, null);

			// Recycled rows are rebound on every call, so the text always matches the item at this
			// position.
			view.FindViewById<TextView> (Android.Resource.Id.Text1).Text = item.Name;

			return view;
		}

		public override int Count { 
			get { 
				return items.Count; 
			}
		}
	}
}
