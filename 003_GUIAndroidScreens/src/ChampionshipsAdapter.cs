/*
 * Backs an Android list of championships held in an id-keyed dictionary, showing each row's name,
 * event count and checkbox button, and tracking which ids are checked. Each newly inflated row's
 * checkbox calls one shared click handler, which toggles the id in checkedItems and raises
 * ItemsSelectionChanged. SetData, SelectAllItems and DeselectAllItems change that same list, and
 * GetCheckedItemIds returns it as an array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Core.BL;
using Android.Widget;
using Android.Views;
using Android.App;
using Android.OS;

namespace GUIAndroid.Screens
{
    public class ChampionshipsAdapter : BaseAdapter<Championship>
    {
        public delegate void ItemsSelectionChangedHandler(object sender);
        private ItemsSelectionChangedHandler itemsSelectionChangedEvent;
        /// <summary>
        /// Subscribers go into a private delegate field so the click handler can invoke it
        /// directly.
        /// </summary>
        public event ItemsSelectionChangedHandler ItemsSelectionChanged
        {
            add { itemsSelectionChangedEvent += value; }
            remove { itemsSelectionChangedEvent -= value; }
        }

        private Dictionary<long, Championship> items;
        /// <summary>
        /// Ids of checked championships, which GetView reads to restore each row's checkbox.
        /// </summary>
        private List<long> checkedItems;
        private Activity context;

        public ChampionshipsAdapter(Activity context, Dictionary<long, Championship> items) {
            this.context = context;
            this.items = items;
            this.checkedItems = new List<long>();
        }

        public void SetData(Dictionary<long, Championship> items)
        {
            this.items = items;
            // Drops checks for ids no longer in the data, e.g. checked {1,2,5} with new keys
            // {2,5,7} leaves {2,5}.
            checkedItems = checkedItems.Intersect(items.Keys).ToList();
        }

        public long[] GetCheckedItemIds() {
            return checkedItems.ToArray();
        }

        /// <summary>
        /// Replaces the checked list with every current key. Like DeselectAllItems it raises no
        /// selection event, and visible rows update only when GetView binds them again.
        /// </summary>
        public void SelectAllItems() {
            checkedItems = items.Keys.ToList();
        }
        public void DeselectAllItems() {
            checkedItems.Clear();
        }
        public override long GetItemId(int position) {
            return items.ElementAt(position).Value.Id;
        }
        public override Championship this[int position] {
            get {
                return items.ElementAt(position).Value;
            }
        }
        public override int Count {
            get {
                return items.Count; 
            }
        }

        void OnItemCheckboxIonfigurationChanged(object sender, EventArgs e)
        {
            // The Tag holds the id bound in GetView, so one handler serves every recycled row.
            var checkIcon = (ImageButton)sender;
            var itemId = (long)checkIcon.Tag;
            // Flips the visual state first, then mirrors it in checkedItems without adding
            // duplicates.
            checkIcon.Selected = !checkIcon.Selected;
            if (checkIcon.Selected)
            {
                if (!checkedItems.Contains(itemId)) {
                    checkedItems.Add(itemId);
                }
            }
            else {
                if (checkedItems.Contains(itemId))
                {
                    checkedItems.Remove(itemId);
                }
            }
            itemsSelectionChangedEvent(this);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var championshipCur = items.ElementAt(position).Value;

            View our_view = null;

            if (convertView == null)
            {

                // Only freshly inflated rows get the click handler, because recycled rows already
                // have it, and attaching it again would add a duplicate subscription.
                our_view = context.LayoutInflater.Inflate(Resource.Layout.ChampSportTypeRow, null);
                our_view.FindViewById<ImageButton>(Resource.Id.imageCheckbox).Click += OnItemCheckboxIonfigurationChanged;
            }
            else
            {
                our_view = convertView;

            }
            var checkIcon = our_view.FindViewById<ImageButton>(Resource.Id.imageCheckbox);
            // Rebinds on every call, because a recycled view may still carry another
            // championship's id and checked state.
            checkIcon.Tag = championshipCur.Id;
            checkIcon.Selected = checkedItems.Contains(championshipCur.Id);
            our_view.FindViewById<TextView>(Resource.Id.textSportName).SetText(championshipCur.Name, TextView.BufferType.Normal);
            our_view.FindViewById<TextView>(Resource.Id.textEventsCount).SetText(championshipCur.EventsCount.ToString(), TextView.BufferType.Normal);
            return our_view;
           
        }

        public override bool HasStableIds {
            get {
                return true; 
            }
        }
    }
}
