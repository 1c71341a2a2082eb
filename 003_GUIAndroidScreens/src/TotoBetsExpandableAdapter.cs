/*
 * Adapts a two-level list of championships and their events for an expandable RecyclerView. Parent
 * rows show a championship name, a sport icon found by resource name, and a background colour from
 * a sport colour table, with fallbacks when either is missing. Child rows show an event's number,
 * date and time, title, three outcome percentages and selection states, on alternating
 * backgrounds. The constructor's list goes both to the base adapter and to this class, and SetData
 * replaces that list's contents in place.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Core.BL;
using XamDroid.ExpandableRecyclerView;
using String = System.String;

namespace GUIAndroid.Screens
{
    public class TotoBetsExpandableAdapter : ExpandableRecyclerAdapter<ChampionshipViewHolder, EventViewHolder>
    {
        /// <summary>
        /// Refers to the same list object that the constructor passes to the base adapter, so
        /// changes made here happen to that list.
        /// </summary>
        private List<IParentObject> _parentItemList;

        /// <summary>
        /// Empties the held list and refills it with the given items, keeping the same list object
        /// rather than assigning a new one.
        /// </summary>
        public void SetData(List<IParentObject> items)
        {
            _parentItemList.Clear();
            _parentItemList.AddRange(items);
        }

        private readonly LayoutInflater _layoutInflater;

        public TotoBetsExpandableAdapter(Context context, List<IParentObject> itemList) : base(context, itemList)
        {
            _layoutInflater = LayoutInflater.From(context);
            _parentItemList = itemList;
        }

        public override ChampionshipViewHolder OnCreateParentViewHolder(ViewGroup parentViewGroup)
        {
            return new ChampionshipViewHolder(_layoutInflater.Inflate(Resource.Layout.item_toto_expandable_parent, parentViewGroup, false));
        }

        public override EventViewHolder OnCreateChildViewHolder(ViewGroup childViewGroup)
        {
            // Passing false for attachToRoot leaves attaching the inflated row to the
            // RecyclerView.
            var eventViewHolder = new EventViewHolder(_layoutInflater.Inflate(Resource.Layout.item_toto_expandable_child, childViewGroup, false));
            eventViewHolder.FirstClicked += (sender, item) =>
            {
            };
            eventViewHolder.DrawClicked += (sender, item) =>
            {
            };
            eventViewHolder.SecondClicked += (sender, item) =>
            {
            };
            return eventViewHolder;
        }

        public override void OnBindParentViewHolder(ChampionshipViewHolder parentViewHolder, int position, object parentObject)
        {
            // Throws InvalidCastException if the parent object is not a TotoChampItem.
            var champ = (TotoChampItem) parentObject;

            parentViewHolder.Name.Text = champ.Name;
            // Builds a drawable name from the sport id, for example sport 3 gives
            // "toto_sport_icon_3". GetIdentifier returns 0 when no such drawable exists.
            int resId = Application.Context.Resources.GetIdentifier(String.Format("toto_sport_icon_{0}", champ.IdSport), "drawable", Application.Context.PackageName);
            if (resId > 0)
            {
                parentViewHolder.Icon.SetImageResource(resId);
            }
            else
            {
                parentViewHolder.Icon.SetImageResource(Resource.Drawable.sport_in_Game_big);
            }
            
            //Color set to background element
            if (SportTypeColors.Color.ContainsKey(champ.IdSport))
            {
                // Stored colours carry their alpha, e.g. 0xFF00AB31 becomes "#FF00AB31".
                parentViewHolder.ItemView.SetBackgroundColor(Color.ParseColor("#" + SportTypeColors.Color[champ.IdSport].ToString("X")));
            }
            else
            {
                // Default colour for sports that have no entry in the colour table.
                parentViewHolder.ItemView.SetBackgroundColor(Color.ParseColor("#ff009db7"));
            }
        }

        public override void OnBindChildViewHolder(EventViewHolder childViewHolder, int position, object childObject)
        {
            // Throws InvalidCastException if the child object is not a TotoBetItem.
            var champ = (TotoBetItem)childObject;
            childViewHolder.Number.Text = string.Format("{0} {1}", Application.Context.GetString(Resource.String.toto_event_num), champ.Order);
            // Hour and minute are zero-padded, so 9:05 shows as "09:05". The date part follows the
            // current culture's short date format.
            childViewHolder.Date.Text = string.Format("{0} {1}:{2}", champ.Date.ToShortDateString(), champ.Date.Hour.ToString("00"), champ.Date.Minute.ToString("00"));
            childViewHolder.Name.Text = champ.EventTitle;
            childViewHolder.FirstPercent.Text = string.Format("{0}", champ.PWinFirst.ToString());
            childViewHolder.DrawPercent.Text = string.Format("{0}", champ.PWinDraw.ToString());
            childViewHolder.SecondPercent.Text = string.Format("{0}", champ.PWinSecond.ToString());
            childViewHolder.First.Selected = champ.IsFirstChecked;
            childViewHolder.Draw.Selected = champ.IsDrawChecked;
            childViewHolder.Second.Selected = champ.IsSecondChecked;
            childViewHolder.totoBetItem = champ;

            //Select colors for events
            if (position % 2 == 0)
            {
                // Even positions, for example 0 and 2, get the odd-row drawable, and odd positions
                // get the even-row drawable.
                childViewHolder.ItemView.SetBackgroundResource(Resource.Drawable.table_item_odd_toto);
            }
            else
            {
                childViewHolder.ItemView.SetBackgroundResource(Resource.Drawable.table_item_even);
            }
        }
    }
}
