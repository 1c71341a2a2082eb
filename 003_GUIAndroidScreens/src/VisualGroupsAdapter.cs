/*
 * Adapter for a list of visual groups with a checkbox and a count per row, plus a leading "all
 * events" row. Rows are stored in a dictionary keyed by group id. Positions map to ids through the
 * dictionary's enumeration order, which the constructor fills with the sentinel first and then the
 * groups by Order. Checked ids are kept in a separate list that the owner reads and writes through
 * the public methods and that checkbox clicks update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Core.BL;
using Java.Lang;

namespace GUIAndroid.Screens
{
    public class VisualGroupsAdapter : BaseAdapter<VisualGroup>
    {
        /// <summary>
        /// Sentinel id for the synthetic all-events row. It is also stored as that row's count,
        /// which is never shown.
        /// </summary>
        public const long ALL_EVENTS_ID = long.MinValue;

        public delegate void ItemsSelectionChangedHandler(object sender);
        public event ItemsSelectionChangedHandler ItemsSelectionChanged;

        protected Dictionary<long, VisualGroup> items;
        protected Dictionary<long, long> itemsCount;
        protected List<long> checkedItems;

        protected Android.App.Activity context;

        public VisualGroupsAdapter(Android.App.Activity context, Dictionary<VisualGroup, long> startItems)
        {
            this.context = context;

            items = new Dictionary<long, VisualGroup>();
            itemsCount = new Dictionary<long, long>();

            items.Add(ALL_EVENTS_ID, new VisualGroup(ALL_EVENTS_ID, context.GetString(Resource.String.filtering_show_all_events), ALL_EVENTS_ID));
            itemsCount.Add(ALL_EVENTS_ID, ALL_EVENTS_ID);

            // Groups are sorted by Order and keyed by Id. ToDictionary throws on a duplicate Id,
            // and items.Add throws if an Id equals the sentinel.
            foreach (var vGroup in startItems.Keys.OrderBy(a => a.Order).ToDictionary(a => a.Id))
            {
                items.Add(vGroup.Key, vGroup.Value);
                // Each count is looked up with the original key object, because vGroup.Value is
                // the same instance taken from startItems.Keys.
                itemsCount.Add(vGroup.Key, startItems[vGroup.Value]);
            }

            checkedItems = new List<long>();
        }

        public void SelectAllItems()
        {
            // Checks every real group but never the sentinel. No ItemsSelectionChanged is raised,
            // so the caller must redraw.
            checkedItems = items.Keys.Where(a => a != ALL_EVENTS_ID).ToList();
        }

        public void DeselectAllItems()
        {
            checkedItems.Clear();
        }

        public long[] GetCheckedItemIds()
        {
            return checkedItems.ToArray();
        }

        public void SetCheckedItemIds(long[] ids)
        {
            checkedItems.Clear();
            // Intersect drops unknown ids and duplicates. For example, { 5, 5, 99 } against rows {
            // sentinel, 5, 7 } gives { 5 }. A null array throws.
            checkedItems = ids.Intersect(items.Keys).ToList();
        }

        public override long GetItemId(int position)
        {
            // ElementAt walks the dictionary on every call, so the cost grows with the position.
            return items.ElementAt(position).Value.Id;
        }

        public override VisualGroup this[int position]
        {
            get { return items.ElementAt(position).Value; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        protected void OnItemCheckboxClicked(object sender, EventArgs e)
        {
            var checkbox = (ImageButton)sender;
            // The tag holds the group id that GetView bound to this button, so a recycled button
            // reports its current row.
            long id = (long) checkbox.Tag;
            // The visual state flips first, and the list is then made to match it without adding
            // duplicates.
            checkbox.Selected = !checkbox.Selected;

            if (checkbox.Selected)
            {
                if(!checkedItems.Contains(id))
                    checkedItems.Add(id);
            } else if(checkedItems.Contains(id))
                    checkedItems.Remove(id);

            if (ItemsSelectionChanged != null)
                ItemsSelectionChanged(this);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var itemKV = items.ElementAt(position);
            var item = itemKV.Value;
            View view;

            if (convertView != null)
                view = convertView;
            else
                view = context.LayoutInflater.Inflate(Resource.Layout.BetTypeListItemLayout, null);

            ImageButton checkBox = view.FindViewById<ImageButton>(Resource.Id.betTypeItemCheckBox);
            // The handler is attached only to newly inflated views, so recycled views do not
            // collect duplicate handlers.
            if (convertView == null)
                checkBox.Click += OnItemCheckboxClicked;
            TextView countTextView = view.FindViewById<TextView>(Resource.Id.betTypeItemCountTextView);

            if (item.Id != ALL_EVENTS_ID)
                checkBox.Visibility = ViewStates.Visible;
            else
                checkBox.Visibility = ViewStates.Invisible;

            TextView titleTextView = view.FindViewById<TextView>(Resource.Id.betTypeTitleTextView);
            titleTextView.SetText(item.Title, TextView.BufferType.Normal);

            countTextView.Visibility = checkBox.Visibility;

            // Only real group rows get a tag, a checked state and a count; the all-events row
            // keeps whatever the recycled view had, hidden.
            if (checkBox.Visibility == ViewStates.Visible)
            {
                checkBox.Tag = item.Id;
                checkBox.Selected = checkedItems.Contains(item.Id);

                countTextView.Text = itemsCount[item.Id].ToString();
            }

            // Rows alternate backgrounds starting with the even row 0, and the checkbox gets the
            // same background as its row.
            if (position % 2 == 0)
            {
                view.SetBackgroundResource(Resource.Drawable.pinky_selector);
                checkBox.SetBackgroundResource(Resource.Drawable.pinky_selector);
            } else
            {
                view.SetBackgroundResource(Resource.Drawable.greenish_selector);
                checkBox.SetBackgroundResource(Resource.Drawable.greenish_selector);
            }

            return view;
        }

        /// <summary>
        /// Ids are group ids and do not change with position.
        /// </summary>
        public override bool HasStableIds
        {
            get { return true; }
        }
    }
}
