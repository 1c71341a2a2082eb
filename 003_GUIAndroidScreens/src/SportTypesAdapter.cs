/*
 * Backs an Android list of sport types held in an id-keyed dictionary, showing each row's icon,
 * colored background, name, event count and checkbox button, and tracking the checked ids. Each
 * newly inflated row's checkbox calls OnItemCheckboxClicked, which toggles the id in checkedItems
 * and raises ItemsSelectionChanged. SetData, SetCheckedItemIds and the select and deselect methods
 * change that list outside user clicks. PeriodFilterKey chooses which event count GetView shows,
 * and the nested RecyclerListener clears icon bitmaps from rows that leave the screen.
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
    
    public class SportTypesAdapter : BaseAdapter<SportType>
    {
        public delegate void ItemsSelectionChangedHandler(object sender);
        private ItemsSelectionChangedHandler itemsSelectionChanged;
        public event ItemsSelectionChangedHandler ItemsSelectionChanged
        {
            add { itemsSelectionChanged += value; }
            remove { itemsSelectionChanged -= value; }
        }

        protected Dictionary<long, SportType> items;
        protected List<long> checkedItems;
        protected Activity context;
        /// <summary>
        /// When this is set and found in a sport type's EventsCountByPeriod, GetView shows that
        /// period's count. When it is null or empty, GetView shows the total.
        /// </summary>
        public string PeriodFilterKey;


        public SportTypesAdapter(Activity context, Dictionary<long, SportType> items) {
            this.context = context;
            this.items = items;
            checkedItems = new List<long>();
           
        }
        public void SetData(Dictionary< long,SportType> items)
        {
            this.items = items;
            // Keeps only checked ids that are still in the new data, so GetCheckedItemIds never
            // returns stale ids.
            checkedItems = checkedItems.Intersect(items.Keys).ToList();
        }

        public void SelectAllItems() {
            checkedItems = items.Keys.ToList();
        }
        public void DeselectAllItems() {
            checkedItems.Clear();
        }
        public long[] GetCheckedItemIds() {
            return checkedItems.ToArray();
        }

        public void SetCheckedItemIds(long[] ids) {
            checkedItems.Clear();
            // Ids not among the current keys are dropped and duplicates collapse, e.g. ids {3,9,3}
            // with keys {3,4} check only 3.
            checkedItems = ids.Intersect(items.Keys).ToList();
        }

        public override long GetItemId(int position) {

            // Returns the sport type's own Id, which matches the stable ids HasStableIds reports.
            return items.ElementAt(position).Value.Id;
        }
        public override SportType this[int position] {
            
            get {               
                return items.ElementAt(position).Value;                
            }
        }
        public override int Count {
            get {
                return items.Count; 
            }
        }

        protected void OnItemCheckboxClicked(object sender, EventArgs e)
        {
            // The Tag holds the id bound in GetView, so one handler serves every recycled row. The
            // visual state flips first, and then checkedItems is updated to match it.
            var imgBtn = (View)sender;
            var itemId = (long)imgBtn.Tag;
            imgBtn.Selected = !imgBtn.Selected;
            if (imgBtn.Selected) {
                if (!checkedItems.Contains(itemId))
                {
                    checkedItems.Add(itemId);
                }
            }
            else
            {
                if (checkedItems.Contains(itemId))
                {
                    checkedItems.Remove(itemId);
                }
            }

            // If there are no subscribers, nothing is raised.
            itemsSelectionChanged?.Invoke(this);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var sportCurrent = items.ElementAt(position).Value;

            View our_view = null;
            

            if (convertView == null)
            {
            

                our_view = context.LayoutInflater.Inflate(Resource.Layout.SportTypeRow, null);
                var btn = our_view.FindViewById<ImageButton>(Resource.Id.imageCheckbox);
                // Attached only on inflation, because recycled views keep their handler. A second
                // subscription would flip Selected twice per click.
                btn.Click += new EventHandler(OnItemCheckboxClicked);
               
                
            }
            else
            {
                our_view = convertView;
              
            }
            var image = our_view.FindViewById<ImageView>(Resource.Id.imageIcon);
            var checkBox =  our_view.FindViewById<ImageButton>(Resource.Id.imageCheckbox);

            // Looks up a drawable named after the id. GetIdentifier returns 0 when no such
            // drawable exists, which selects the fallback icon.
            int imageResourceId = context.Resources.GetIdentifier(string.Format("{0}", sportCurrent.Id), "drawable", context.PackageName);
            if (imageResourceId > 0)
            {
                image.SetImageResource(imageResourceId);
            }
            else
            {

                image.SetImageResource(Resource.Drawable.flascat3);
                
            }
            // The mapped value is written as uppercase hex after a '#', e.g. 0xFF336699 becomes
            // #FF336699. Unmapped ids get a fixed gray.
            if (SportTypeColors.Color.ContainsKey(sportCurrent.Id))
                image.SetBackgroundColor(Android.Graphics.Color.ParseColor("#" + SportTypeColors.Color[sportCurrent.Id].ToString("X")));
            else
                image.SetBackgroundColor(Android.Graphics.Color.ParseColor("#bfbfbf"));
            checkBox.Tag = sportCurrent.Id;
            // Restores the checked state for this id, because a recycled view may still show
            // another row's state.
            checkBox.Selected = checkedItems.Contains(sportCurrent.Id);
            
            our_view.FindViewById<TextView>(Resource.Id.textSportName).SetText(sportCurrent.Name, TextView.BufferType.Normal);
            var eventsCountView = our_view.FindViewById<TextView>(Resource.Id.textEventsCount);
         
            if (!string.IsNullOrEmpty(PeriodFilterKey) && sportCurrent.EventsCountByPeriod.ContainsKey(PeriodFilterKey))
            {
                eventsCountView.Text = sportCurrent.EventsCountByPeriod[PeriodFilterKey].ToString();
            }
            else
            {
                eventsCountView.Text = sportCurrent.EventsCount.ToString();
            }
            
            // Alternates row backgrounds by position parity, and gives the checkbox the same
            // drawable so it matches its row.
            if (position % 2 == 0)
            {
                our_view.SetBackgroundResource(Resource.Drawable.only_bottom_border);
                checkBox.SetBackgroundResource(Resource.Drawable.only_bottom_border);
            }
            else
            {
                our_view.SetBackgroundResource(Resource.Drawable.only_bottom_border_gray);
                checkBox.SetBackgroundResource(Resource.Drawable.only_bottom_border_gray);
            }
            return our_view;

        }

        public override bool HasStableIds {
            get {
                return true; 
            }
        }

        /// <summary>
        /// Once registered as a list's recycler listener, it clears the icon bitmap of each row
        /// moved to the scrap heap. Rows without an imageIcon are skipped.
        /// </summary>
        public class RecyclerListener : Java.Lang.Object, AbsListView.IRecyclerListener {

            public void OnMovedToScrapHeap(View view) {
                ImageView image = view.FindViewById<ImageView>(Resource.Id.imageIcon);
                if(image != null) { 
                    image.SetImageBitmap(null); 
                }
            }
        }
    }
}
