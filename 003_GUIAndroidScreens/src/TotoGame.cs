/*
 * Two expandable-list adapters supply rows for Android toto-bet screens. TotoCheckoutedAdapter
 * turns a dictionary of championships into groups, and each championship's BetsList entries into
 * child rows, finding entries by position through ElementAt. TotoWonBetsAdapter turns a list of
 * win records into groups that report no children. It shows each record's win table inside the
 * group row itself while that group is expanded. Both adapters inflate a layout only when the list
 * passes no view to reuse, then refill its fields, and stripe rows with two backgrounds by even or
 * odd position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// Adapter for checked-out toto bets, with one group per championship entry and one child per
    /// bet in that entry's BetsList.
    /// </summary>
    public class TotoCheckoutedAdapter : BaseExpandableListAdapter
    {
        /// <summary>
        /// Group order is the dictionary's enumeration order, and every call finds its entry again
        /// with ElementAt, so positions stay consistent only while the dictionary is not modified.
        /// </summary>
        protected Dictionary<long, TotoChampItem> items;
        protected Android.Content.Context context;

        public TotoCheckoutedAdapter(Android.Content.Context context, Dictionary<long, TotoChampItem> items)
        {
            this.context = context;
            this.items = items;
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            var outerItem = items.ElementAt(groupPosition);
            var item = outerItem.Value.BetsList.ElementAt(childPosition);
            // Each child reports its bet's championship name as the child object.
            return item.Value.ChampName;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            var outerItem = items.ElementAt(groupPosition);
            var item = outerItem.Value.BetsList.ElementAt(childPosition);
            // Child ids come from the bet's Id and group ids from the championship's Id;
            // HasStableIds returning true relies on these staying fixed for the same item.
            return item.Value.Id;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild,
            View view, ViewGroup parent)
        {
            var outerItem = items.ElementAt(groupPosition);
            var item = outerItem.Value.BetsList.ElementAt(childPosition).Value;
            // A recycled view keeps the previous row's content, so every field below is
            // overwritten on each call.
            if (view == null)
            {
                view = ((LayoutInflater) context.GetSystemService("layout_inflater"))
                    .Inflate(Resource.Layout.totobetdescr, null);
            }

            view.FindViewById<TextView>(Resource.Id.order_number).Text = string.Format("{0} {1}",
                context.GetString(
                    Resource.String.order_number),
                item.Order);
            view.FindViewById<TextView>(Resource.Id.toto_descr_event).Text = item.EventTitle;
            // Gives the culture's short date, two spaces, then zero-padded hours and minutes, so
            // 9:07 shows as "09:07".
            view.FindViewById<TextView>(Resource.Id.toto_descr_time).Text =
                string.Format("{0}  {1}:{2}", item.Date.ToShortDateString(), item.Date.Hour.ToString("00"),
                    item.Date.Minute.ToString("00"));

            var checkedBets = view.FindViewById<TextView>(Resource.Id.toto_descr_checked_bets);
            // Lists the checked outcomes in the fixed order 1, X, 2; first and draw checked gives
            // "1, X", and none checked gives an empty string.
            var parts = new List<string>();
            if (item.IsFirstChecked)
                parts.Add("1");
            if (item.IsDrawChecked)
                parts.Add("X");
            if (item.IsSecondChecked)
                parts.Add("2");
            checkedBets.Text = string.Join(", ", parts);


            // Striping restarts in every group: child 0 gets table_row_4, child 1 gets
            // table_row_5, and so on.
            if (childPosition%2 == 0)
            {
                view.SetBackgroundResource(Resource.Drawable.table_row_4);
            }
            else
            {
                view.SetBackgroundResource(Resource.Drawable.table_row_5);
            }

            return view;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            var outerItem = items.ElementAt(groupPosition);
            return outerItem.Value.BetsList.Count;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return items.ElementAt(groupPosition).Value.Name;
        }

        public override long GetGroupId(int groupPosition)
        {
            return items.ElementAt(groupPosition).Value.Id;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View view, ViewGroup parent)
        {
            var outerItem = items.ElementAt(groupPosition);
            var item = outerItem.Value;
            if (view == null)
            {
                view = ((LayoutInflater) context.GetSystemService("layout_inflater"))
                    .Inflate(Resource.Layout.toto_wintablegroup, null);
            }

            var group = view.FindViewById<TextView>(Resource.Id.toto_champname);

            group.Text = item.Name;
            var img = view.FindViewById<ImageView>(Resource.Id.sport_image);
            // Looks up a drawable by name at runtime, so IdSport 3 resolves "sport_3_icon";
            // GetIdentifier returns 0 when no such resource exists.
            Int32 resID =
                context.Resources.GetIdentifier(string.Format("sport_{0}_icon", item.IdSport), "drawable",
                    context.PackageName);

            if (resID > 0)
            {
                img.SetImageResource(resID);
            }
            else
            {
                // Sports without their own icon fall back to the generic sport_0_icon.
                img.SetImageResource(Resource.Drawable.sport_0_icon);
            }


            // The stored number is written as uppercase hex without leading zeros, so 0xFF3366
            // becomes "#FF3366". ParseColor accepts only six or eight hex digits here, so stored
            // values must format to one of those lengths.
            if (SportTypeColors.Color.ContainsKey(item.IdSport))
            {
                view.SetBackgroundColor(
                    Android.Graphics.Color.ParseColor("#" + SportTypeColors.Color[item.IdSport].ToString("X")));
            }
            else
            {
                // Default background for sports that have no entry in the color table.
                view.SetBackgroundColor(Android.Graphics.Color.ParseColor("#8484fa"));
            }


            return view;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            // Every bet row can be selected.
            return true;
        }

        public override int GroupCount
        {
            get { return items.Count; }
        }

        public override bool HasStableIds
        {
            get { return true; }
        }
    }


     //класс адаптера
    public class TotoWonBetsAdapter : BaseExpandableListAdapter{

        /// <summary>
        /// One group per win record; SetData can replace the whole list after construction.
        /// </summary>
        protected List<BetsManager.GetTotoWinBetsCompletedEventArgs.TotoWinBet> items;
        protected Android.Content.Context context;

        

        /// <summary>
        /// Only swaps the reference; the adapter raises no change notification here, so the list
        /// redraws only when the caller notifies it.
        /// </summary>
        public void SetData(List<BetsManager.GetTotoWinBetsCompletedEventArgs.TotoWinBet> items)
        {
            this.items = items;
        }

        public TotoWonBetsAdapter(Android.Content.Context context, List<BetsManager.GetTotoWinBetsCompletedEventArgs.TotoWinBet> items)
        {
            this.context = context;
            this.items = items;
        }


       
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return items[groupPosition].Mark;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // Ids are plain positions, which is why HasStableIds reports false.
            return childPosition;
        }


        /// <summary>
        /// Joins the amount and percentage with a bar, so 1500 and 12.5 give "1500|12.5"; the
        /// percentage uses the current culture's decimal separator.
        /// </summary>
        string MakeText(long win, double percent)
        {
            return win.ToString() + "|" + percent.ToString();
        }

        /// <summary>
        /// Fills the seven win-table cells as index to category: 0→12, 1→13, 2→11, 3→9, 4→J, 5→10,
        /// 6→14.
        /// </summary>
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild,
            View view, ViewGroup parent)
        {

            var item = items[groupPosition];

            if (view == null)
                view = ((LayoutInflater)context.GetSystemService("layout_inflater"))
                    .Inflate(Resource.Layout.toto_wintableitem, null);

            view.FindViewById<TextView>(Resource.Id.toto_TabWinValue3).Text =
                MakeText(item.Win9, item.Percent9);
            view.FindViewById<TextView>(Resource.Id.toto_TabWinValue4).Text =
                MakeText(item.WinJ, item.PercentJ);
            view.FindViewById<TextView>(Resource.Id.toto_TabWinValue0).Text =
                MakeText(item.Win12, item.Percent12);
            view.FindViewById<TextView>(Resource.Id.toto_TabWinValue1).Text =
                MakeText(item.Win13, item.Percent13);
            view.FindViewById<TextView>(Resource.Id.toto_TabWinValue5).Text =
                MakeText(item.Win10, item.Percent10);
            view.FindViewById<TextView>(Resource.Id.toto_TabWinValue6).Text =
                MakeText(item.Win14, item.Percent14);
            view.FindViewById<TextView>(Resource.Id.toto_TabWinValue2).Text =
                MakeText(item.Win11, item.Percent11);

            // Striping follows the group position, because each group holds a single record.
            if (groupPosition%2 == 0)
            {
                view.SetBackgroundResource(Resource.Drawable.table_row_4);
            }
            else
            {
                view.SetBackgroundResource(Resource.Drawable.table_row_5);
            }
            return view;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            // Groups have no child rows; the expanded details are drawn inside the group view
            // instead.
            return 0;

        }


        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return items[groupPosition].Mark;
        }

        public override long GetGroupId(int groupPosition)
        {
            // Positions serve as ids because records carry no id here.
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View view, ViewGroup parent)
        {

            var toto = items[groupPosition];

            if (view == null)
            {
                view = ((LayoutInflater)context.GetSystemService("layout_inflater"))
                    .Inflate(Resource.Layout.toto_wintablegroup, null);
            }
       

            var group = view.FindViewById<TextView>(Resource.Id.toto_champname);
            var totoSum = view.FindViewById<TextView>(Resource.Id.toto_bets_totalsum);
            
            var totoSumToPay = view.FindViewById<TextView>(Resource.Id.sum_to_pay);

            

            group.Text = toto.Mark;
            // Shows the sum and the bet count separated by a slash, for example "300/4".
            totoSum.Text = toto.Sum.ToString() + "/"
                           + toto.BetsCount.ToString();
            totoSumToPay.Text = toto.ToPay.ToString();

            // Visibility is reset on every bind, because a recycled view may come from a group
            // that was expanded.
            view.FindViewById<LinearLayout>(Resource.Id.toto_wins_details).Visibility = isExpanded ? ViewStates.Visible : ViewStates.Gone;
            

            // Win cells are filled only when expanded; a collapsed row can keep stale values from
            // a reused view, but they stay hidden.
            if (isExpanded)
            {
                view.FindViewById<TextView>(Resource.Id.toto_TabWinValue3).Text =
                   MakeText(toto.Win9, toto.Percent9);
                view.FindViewById<TextView>(Resource.Id.toto_TabWinValue4).Text =
                    MakeText(toto.WinJ, toto.PercentJ);
                view.FindViewById<TextView>(Resource.Id.toto_TabWinValue0).Text =
                    MakeText(toto.Win12, toto.Percent12);
                view.FindViewById<TextView>(Resource.Id.toto_TabWinValue1).Text =
                    MakeText(toto.Win13, toto.Percent13);
                view.FindViewById<TextView>(Resource.Id.toto_TabWinValue5).Text =
                    MakeText(toto.Win10, toto.Percent10);
                view.FindViewById<TextView>(Resource.Id.toto_TabWinValue6).Text =
                    MakeText(toto.Win14, toto.Percent14);
                view.FindViewById<TextView>(Resource.Id.toto_TabWinValue2).Text =
                    MakeText(toto.Win11, toto.Percent11);
            }

            // Same even/odd striping as the child rows, keyed by group position.
            if (groupPosition%2 == 0)
            {
                view.SetBackgroundResource(Resource.Drawable.table_row_4);
            }
            else
            {
                view.SetBackgroundResource(Resource.Drawable.table_row_5);
            }


            return view;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            // Nothing here is selectable, since groups never expose child rows.
            return false;
        }

        public override int GroupCount
        {
            get { return items.Count; }
        }

        public override bool HasStableIds
        {
            // Ids are positions, so they shift whenever SetData replaces or reorders the list.
            get { return false; }
        }
    }
}
