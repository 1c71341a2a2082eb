using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Android.Support.V7.Widget;

using Core.BL;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// Rows come from the dictionary's enumeration order; position N is the Nth entry, so clicks
    /// and binding depend on that order staying the same between calls.
    /// </summary>
    public class TotoListAdapter : RecyclerView.Adapter
    {
        Dictionary<long, TotoItem> items;

        // Event handler for item clicks:
        public event EventHandler<TotoItem> ItemClick;

        // Load the adapter with the data set at construction time:
        public TotoListAdapter(Dictionary<long, TotoItem> items)
        {
            this.items = items;
        }

        /// <summary>
        /// Only swaps the reference; the caller must notify the adapter for the list to refresh.
        /// </summary>
        public void SetData(Dictionary<long, TotoItem> items)
        {
            this.items = items;
        }

        // Handle the item clicked event:
        void OnClick(int position)
        {
            // ElementAt walks the dictionary each time, so a click costs time linear in the
            // position.
            if (ItemClick != null)
                ItemClick(this, items.ElementAt(position).Value);
        }

        // Create a new row view (invoked by the layout manager): 
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflate the row layout:
            View itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.TotoList_RowLayout, parent, false);

            // Create a ViewHolder to find and hold these view references, and 
            // register OnClick with the view holder:
            TotoViewHolder vh = new TotoViewHolder(itemView, OnClick);
            return vh;
        }

        // Fill in the contents of the row (invoked by the layout manager):
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            TotoViewHolder vh = holder as TotoViewHolder;

            // Set the ViewHolder's data:
            var totoItem = items.ElementAt(position).Value;

            vh.Name.Text = totoItem.Name;
            // Shows day-month/hour:minute with two digits each, so 5 March 9:07 becomes
            // "05-03/09:07"; the year is dropped.
            vh.Date.Text = string.Format("{0:" + "D2" + "}-{1:"+"D2"+"}/{2:"+"D2"+"}:{3:"+"D2"+"}", totoItem.Date.Day, totoItem.Date.Month, totoItem.Date.Hour , totoItem.Date.Minute);

            string jackpot;

            if (totoItem.JackpotType == TotoItem.JackpotTypeEnum.Guaranteed)
            {
                // Guaranteed jackpots are prefixed with the scheduled label, e.g. "label/1000.00".
                jackpot = Android.App.Application.Context.GetString(Resource.String.scheduled) + "/" + totoItem.Jackpot.ToString("F2");
            }
            else
            {
                jackpot = totoItem.Jackpot.ToString("F2");
            }
            // The row shows jackpot and pool with two decimals, e.g. "1000.00/2500.50".
            vh.Jackpot.Text = string.Format("{0}/{1}", jackpot, totoItem.Pool.ToString("F2"));
            vh.BetsCount.Text = totoItem.BetsCount.ToString();

            // Alternating backgrounds are chosen on every bind because recycled views keep the
            // previous row's background.
            if (position % 2 == 0)
            {
                vh.ItemView.SetBackgroundResource(Resource.Drawable.background_disabled_gradient);

            }
            else
            {
                vh.ItemView.SetBackgroundResource(Resource.Drawable.background_enable_focus);

            }
        }

        // Return the number of items in the data set:
        public override int ItemCount
        {
            get { return items.Count; }
        }
    }
    public class TotoViewHolder : RecyclerView.ViewHolder
    {

        // Get references to the views defined in the CardView layout.
        public TextView Date { get; private set; }
        public TextView Name { get; private set; }
        public TextView Jackpot { get; private set; }
        public TextView BetsCount { get; private set; }

        // Get references to the views defined in the CardView layout.
        public TotoViewHolder(View itemView, Action<int> listener)
            : base(itemView)
        {
            // Locate and cache view references:
            Date = itemView.FindViewById<TextView>(Resource.Id.totoTextViewData);
            Name = itemView.FindViewById<TextView>(Resource.Id.totoTextViewName);
            Jackpot = itemView.FindViewById<TextView>(Resource.Id.totoTextViewJackpot);
            BetsCount = itemView.FindViewById<TextView>(Resource.Id.totoTextViewCountBet);

            // Detect user clicks on the item view and report which item
            // was clicked (by layout position) to the listener:
            itemView.Click += (sender, e) => listener(base.Position);
        }
    }


    /// <summary>
    /// Prize rows per number of correct outcomes, for a ListView.
    /// </summary>
    public class PrizeDistributionAdapter : BaseAdapter<TotoItem.WinList>
    {
        List<TotoItem.WinList> items;
        Activity context;
        public void SetData(List<TotoItem.WinList> items)
        {
            this.items = items;
        }
        public PrizeDistributionAdapter(Activity context, List<TotoItem.WinList> items)
            : base()
        {
            this.context = context;
            this.items = items;
        }
        public override long GetItemId(int position)
        {
            // The position doubles as the id; HasStableIds is false, so ids are not kept across
            // data changes.
            return position;
        }
        public override TotoItem.WinList this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            var view = convertView; // re-use an existing view, if one is available
            if (view == null) // otherwise create a new one
                view = context.LayoutInflater.Inflate(Resource.Layout.PrizeDistrubutionRow_Layout, null);
            view.FindViewById<TextView>(Resource.Id.prizeDistributionTextCountSuccess).Text = item.EventsCount.ToString();
            view.FindViewById<TextView>(Resource.Id.totoTextViewCountBet).Text = item.BetsCount.ToString();
            // The sum uses default formatting, unlike the fixed two decimals in the draw list.
            view.FindViewById<TextView>(Resource.Id.prizeDistributionTextViewPriceMoney).Text = item.BetSum.ToString();
            if (position % 2 == 0)
                
                view.SetBackgroundResource(Resource.Drawable.background_disabled_gradient);
            else
                
                view.SetBackgroundResource(Resource.Drawable.background_enable_focus);
            return view;
        }
        public override bool HasStableIds
        {
            get { return false; }
        }
    }
}
