/*
 * Presents sport types as expandable groups with their championships as checkable child rows, and
 * tracks which championship ids are checked. SetData swaps in new sport types and prunes the
 * selection to championships that still exist, and the select/deselect helpers read or rewrite
 * that same id list. Each child row carries its championship id in the checkbox tag, so the tap
 * handler can update the checked list and raise ItemsSelectionChanged. Rows show either a
 * per-period event count or the total, depending on PeriodFilterKey. RecyclerListener clears group
 * images when views are scrapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using Android.Content;
using Android.Views;
using Core.BL;
using Android.Graphics;
using Android;

namespace GUIAndroid.Screens
{
    public class SportTypesExpandableListAdapter : BaseExpandableListAdapter
    {
        public event ItemsSelectionChangedHandler ItemsSelectionChanged;

        protected Context context;
        /// <summary>
        /// Ids of checked championships; this is what GetCheckedItemIds returns.
        /// </summary>
        private List<long> CheckedItems;
        protected Dictionary<long, SportType> items;
        /// <summary>
        /// Flattened championship ids from every sport type, filled only by SetData, so
        /// SelectAllItems selects nothing until SetData has run.
        /// </summary>
        private List<long> ItemIds;
        /// <summary>
        /// Read each time a child row is bound, so changing it only affects rows bound afterwards.
        /// </summary>
        public string PeriodFilterKey;

        public delegate void ItemsSelectionChangedHandler(object sender);

        public void SetData(Dictionary<long, SportType> sportTypes)
        {
            items = sportTypes;

            ItemIds = new List<long>();
            foreach (var sportType in sportTypes.Values)
                ItemIds.AddRange(sportType.Championships.Keys.ToList());

            // Drops checked ids whose championship is no longer present; Intersect also removes
            // any duplicate ids from the list.
            CheckedItems = CheckedItems.Intersect(ItemIds).ToList();
        }

        public SportTypesExpandableListAdapter(Context context, Dictionary<long, SportType> sportTypes)
        {
            this.context = context;
            CheckedItems = new List<long>();
            items = sportTypes;
            ItemIds = new List<long>();
        }

        public void SelectAllItems() { CheckedItems.Clear(); foreach (var i in ItemIds) CheckedItems.Add(i); }
        public void DeselectAllItems() { CheckedItems.Clear(); }
        public long[] GetCheckedItemIds() { return CheckedItems.ToArray(); }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // Positions map to dictionary entries through ElementAt, in the dictionary's
            // enumeration order, which costs a linear walk per call.
            var sport = items.ElementAt(groupPosition);
            var championship = sport.Value.Championships.ElementAt(childPosition);

            return championship.Value.Name;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            var sport = items.ElementAt(groupPosition);
            var championship = sport.Value.Championships.ElementAt(childPosition);

            return championship.Value.Id;
        }

        private void OnCheckBox_Tap(object a, EventArgs e)
        {
            var toggler = a as ImageButton;
            // The tag was set to the championship id in GetChildView; it is read from the tag
            // rather than captured because recycled rows change championships.
            var id = (long)toggler.Tag;
            
            // Flips the visual state first, then makes CheckedItems match it, with Contains checks
            // keeping the list free of duplicates.
            toggler.Selected = !toggler.Selected;

            if (toggler.Selected)
            {
                if (!CheckedItems.Contains(id))
                {
                    CheckedItems.Add(id);
                }
            }
            else
            {
                if (CheckedItems.Contains(id))
                {
                    CheckedItems.Remove(id);
                }
            }

            this.ItemsSelectionChanged(this);
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var sport = items.ElementAt(groupPosition);
            var championship = sport.Value.Championships.ElementAt(childPosition);
            
            ImageButton checkBox;
            if (convertView == null)
            {
                convertView = ((Android.Views.LayoutInflater)(context
                    .GetSystemService(Context.LayoutInflaterService)))
                    .Inflate(Resource.Layout.SportTypesExpandableListView_ChildItem, null);
                
                checkBox = convertView.FindViewById<ImageButton>(Resource.Id.ChampionshipSelector);
                // The click handler is attached only when a row is first inflated, so recycled
                // rows do not gain extra handlers.
                checkBox.Click += OnCheckBox_Tap;
            }
            else
            {
                checkBox = convertView.FindViewById<ImageButton>(Resource.Id.ChampionshipSelector);
            }

            checkBox.Tag = championship.Value.Id;
            // Recycled views keep their old selected state, so it is reset from CheckedItems on
            // every bind.
            checkBox.Selected = CheckedItems.Contains(championship.Value.Id);

            TextView eventCountField = convertView.FindViewById<TextView>(Resource.Id. ChampionshipEventCount);
            if (!String.IsNullOrEmpty(PeriodFilterKey))
            {
                // If the filter key is present, the per-period count is shown; if the key is
                // missing, or no filter is set, the total EventsCount is used instead.
                if (championship.Value.EventsCountByPeriod.ContainsKey(PeriodFilterKey))
                {
                    eventCountField.Text = championship.Value.EventsCountByPeriod[PeriodFilterKey].ToString();
                }
                else
                {
                    eventCountField.Text = championship.Value.EventsCount.ToString();
                }
            }
            else
            {
                eventCountField.Text = championship.Value.EventsCount.ToString();
            }

            convertView.FindViewById<TextView>(Resource.Id.ChampionshipName).SetText(championship.Value.Name, TextView.BufferType.Normal);


            // Alternates row styles by position: children 0, 2, 4 use the even drawable and 1, 3,
            // 5 the uneven one. The checkbox gets the same background so it blends with its row.
            if (childPosition % 2 == 0)
            {
                convertView.SetBackgroundResource(Resource.Drawable.SportTypesExpandableListItemFirtsLevelEvenItemsStyle);
                checkBox.SetBackgroundResource(Resource.Drawable.SportTypesExpandableListItemFirtsLevelEvenItemsStyle);
            }
            else
            {
                convertView.SetBackgroundResource(Resource.Drawable.SportTypesExpandableListItemFirtsLevelUnevenItemsStyle);
                checkBox.SetBackgroundResource(Resource.Drawable.SportTypesExpandableListItemFirtsLevelUnevenItemsStyle);
            }

            return convertView;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            return items.ElementAt(groupPosition).Value.Championships.Count;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return items.ElementAt(groupPosition).Value.Name;
        }

        public override long GetGroupId(int groupPosition)
        {
            return items.ElementAt(groupPosition).Value.Id;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            var sport = items.ElementAt(groupPosition).Value;
            if (convertView == null)
            {
                convertView = ((Android.Views.LayoutInflater)(context
                    .GetSystemService(Context.LayoutInflaterService)))
                    .Inflate(Resource.Layout.SportTypesExpandableListView_GroupItem, null);
            }

            if (Core.BL.SportTypeColors.Color.ContainsKey(sport.Id))
            {
                // The stored colour is written as uppercase hex after "#", e.g. a value shown as
                // FF336699 becomes "#FF336699". Sport ids without an entry fall back to red.
                convertView.SetBackgroundColor(Android.Graphics.Color.ParseColor("#" + Core.BL.SportTypeColors.Color[sport.Id].ToString("X")));
            }
            else
            {
                convertView.SetBackgroundColor(Android.Graphics.Color.ParseColor("#ff0000"));
            }

            convertView.FindViewById<TextView>(Resource.Id.SportTypeName).Text = sport.Name;

            ImageView imageView = convertView.FindViewById<ImageView>(Resource.Id.SportTypeImage);
            // Looks up a drawable named after the id, e.g. sport 5 looks for "sporttype_5".
            // GetIdentifier returns 0 when no such drawable exists, which selects the default
            // image.
            var resid = this.context.Resources.GetIdentifier(string.Format("sporttype_{0}", sport.Id), "drawable", context.PackageName);

            if (resid > 0)
                imageView.SetImageResource(resid);
            else
                imageView.SetImageResource(Resource.Drawable.SportTypeButton_DefaultImage);

            return convertView;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }

        public override int GroupCount
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Ids come from the sport type and championship Id values rather than from positions.
        /// </summary>
        public override bool HasStableIds
        {
            get { return true; }
        }

        /// <summary>
        /// Meant to be registered on the list so that views moving to the recycle heap release
        /// their sport image.
        /// </summary>
        public class RecyclerListener : Java.Lang.Object, AbsListView.IRecyclerListener
        {
            public void OnMovedToScrapHeap(View view)
            {
                var imageView = view.FindViewById<ImageView>(Resource.Id.SportTypeImage);

                // Views without a SportTypeImage view return null here and are skipped.
                if (imageView != null)
                {
                    imageView.SetImageBitmap(null);
                }
            }
        }
    }
}
