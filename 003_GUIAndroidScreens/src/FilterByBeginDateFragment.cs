/*
 * Fragment that lists begin-date filter options as radio rows and reports a choice or cancel to
 * its host activity through IFilterableByBeginDate. NewInstance puts the items and the default
 * index into Arguments. OnViewCreated reads them from Arguments on first creation, or from saved
 * state otherwise, then builds the adapter and wires the click handlers. OnSaveInstanceState
 * writes both values back under the same keys, so either source gives the same result. The adapter
 * uses a row's position as its id, so a click hands the host an index into items.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;

namespace GUIAndroid.Screens
{
	public class FilterByBeginDateFragment : Android.Support.V4.App.Fragment
	{
		private ListView beginDateFilterList;
		private BeginDateFilterAdapter beginDateFilterAdapter;
		private string[] items;
		private Button btnCancel;
        private int defaultItem;

		/// <summary>
		/// Arguments are kept by the framework across re-creation, so the items and default index
		/// do not need to be passed again.
		/// </summary>
		public static FilterByBeginDateFragment NewInstance(string[] items, int defaultItem) 
		{
			FilterByBeginDateFragment fragment = new FilterByBeginDateFragment
			{
				Arguments = new Bundle()
			};
			fragment.Arguments.PutStringArray("items", items);
			fragment.Arguments.PutInt("defaultItem", defaultItem);
			return fragment;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.BeginDateFilter, container, false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			// Both branches must use the keys "items" and "defaultItem", which match those written
			// in NewInstance and OnSaveInstanceState.
			if (savedInstanceState == null)
			{
				this.items = this.Arguments.GetStringArray("items");
                defaultItem = this.Arguments.GetInt("defaultItem");
            }
			else
			{
				this.items = savedInstanceState.GetStringArray("items");
                defaultItem = savedInstanceState.GetInt("defaultItem");
            }

			this.beginDateFilterAdapter = new BeginDateFilterAdapter(Activity, items, defaultItem);

			this.btnCancel = View.FindViewById<Button>(Resource.Id.btnCancel);
			this.beginDateFilterList = View.FindViewById<ListView>(Resource.Id.beginDateFilterList);
			this.beginDateFilterList.Adapter= this.beginDateFilterAdapter;

			// a.Id comes from GetItemId, which returns the position, so tapping the third row
			// calls OnFilterChanged(2).
			this.beginDateFilterList.ItemClick += (e, a) => { (Activity as IFilterableByBeginDate).OnFilterChanged((int)a.Id); };
			this.btnCancel.Click += (e, a) => (Activity as IFilterableByBeginDate).OnFilterCanceled();
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
				outState.PutInt("defaultItem", this.defaultItem);
				outState.PutStringArray("items", this.items);
		}

		public override void OnAttach(Context context)
		{
			base.OnAttach(context);
			// Checking at attach time makes a host without the interface fail at once instead of
			// at the first click.
			if (!(context is IFilterableByBeginDate))
				throw new NotImplementedException("Added Activity must implement IFilterableByBeginDate interface");
		}
	}

	public class BeginDateFilterAdapter : BaseAdapter<string>
	{
		protected string[] _items;
		protected Android.App.Activity _context;
        protected long _default;

		/// <summary>
		/// The int default index is widened to long and compared with each row position in GetView.
		/// </summary>
		public BeginDateFilterAdapter(Android.App.Activity context, string[] items, long defaultItem)
		{
			_context = context;
			_items = items;
            _default = defaultItem;
		}
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var item = _items[position];
		
			var view = convertView;
			if (view == null)
			{
				// A recycled convertView may still hold the state of another row, so the radio
				// button, text and background below are always set again.
				view = _context.LayoutInflater.Inflate(Resource.Layout.BeginDateItem, null);
			}

            var item_rb = view.FindViewById<Android.Widget.RadioButton>(Resource.Id.item_rb);
            // Assigned in both directions, so only the row whose position equals the default is
            // checked.
            item_rb.Checked = position == _default;

            view.FindViewById<TextView>(Resource.Id.TextView01).SetText(item, TextView.BufferType.Normal);

            // Alternates the row backgrounds: even positions (0, 2, …) use the darker drawable.
            if (position % 2 == 0)
                view.SetBackgroundResource(Resource.Drawable.item_darker);
            else
                view.SetBackgroundResource(Resource.Drawable.item_background);

            return view;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override string this[int position]
		{
			get { return _items[position]; }
		}

		public override int Count
		{
			// LINQ Count() on an array returns its length.
			get { return _items.Count(); }
		}
	}
}
