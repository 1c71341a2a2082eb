/*
 * Feeds an Android expandable list with sport events grouped by date. Each dictionary key becomes
 * a group header showing the long date, and each event in that key's list becomes a child row.
 * Groups and children are found by position through ElementAt, so row order follows the
 * dictionary's enumeration order. A second map keyed by event Id is rebuilt whenever data is set.
 * Clickable rows store the event Id in their container's Tag, and the click handler turns it back
 * into an event for EventClicked.
 */
namespace GUIAndroid.Screens
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Views;
    using Android.Widget;

    using Core.BL;

    public class CalendarEventsListAdapter : BaseExpandableListAdapter
    {
        private Dictionary<DateTime, List<SportEvent>> eventsByDate;

        private Activity activity;

        private Dictionary<long, SportEvent> eventsById;

        private Action<SportEvent> eventClicked;
        public Action<SportEvent> EventClicked
        {
            get
            {
                return eventClicked;
            }
            set
            {
                eventClicked = value;
            }
        }

        public CalendarEventsListAdapter(Activity context, Dictionary<DateTime, List<SportEvent>> items)
        {
            activity = context;
            eventsByDate = items;
            // ToDictionary throws on a repeated key, so every event Id must be unique across all
            // dates, not just within one list.
            eventsById = items.SelectMany(a => a.Value).ToDictionary(a => a.Id);
            // A no-op default lets Container_Click invoke the callback without a null check.
            EventClicked = a => { };
        }
        /// <summary>
        /// Replaces both maps together so Id lookups match the rows being shown. It does not itself
        /// notify the list view of the change.
        /// </summary>
        public void SetData(Dictionary<DateTime, List<SportEvent>> items)
        {
            eventsByDate = items;
            eventsById = items.SelectMany(a => a.Value).ToDictionary(a => a.Id);
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            return eventsByDate.ElementAt(groupPosition).Value[childPosition].Name;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            return eventsByDate.ElementAt(groupPosition).Value[childPosition].Id;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            return eventsByDate.ElementAt(groupPosition).Value.Count;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return eventsByDate.ElementAt(groupPosition).Value.ToString();
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View view, ViewGroup parent)
        {
            if (view == null)
            {
                // The header layout's root must be a TextView, because the cast below uses it
                // directly as one.
                view = ((LayoutInflater)activity.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.event_child_group_header, null);
            }

            (view as TextView).Text = eventsByDate.Keys.ElementAt(groupPosition).ToLongDateString();

            return view;
        }

        /// <summary>
        /// Rows that share a championship (Parent) are drawn as one block. For parents X, X, Y, the
        /// marker shows on the first and third rows and is hidden on the second.
        /// </summary>
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var item = eventsByDate.ElementAt(groupPosition);
            var ev = item.Value[childPosition];
            var sameChampionshipFollows = true;
            var child = convertView;

            if (child == null)
            {
                child = activity.LayoutInflater.Inflate(Resource.Layout.event_child_item, null);
            }

            var champOrSportMarker = child.FindViewById<TextView>(Resource.Id.champOrSportMarker);
            champOrSportMarker.Text = ev.Parent.Name;

            if(childPosition > 0)
            {
                if (item.Value[childPosition - 1].Parent == ev.Parent)
                    champOrSportMarker.Visibility = ViewStates.Gone;
                else
                    champOrSportMarker.Visibility = ViewStates.Visible;
            }
            else
            {                
                champOrSportMarker.Visibility = ViewStates.Visible;
            }

            var color = Color.White;
            // The marker colour is looked up by the sport's Id (the parent's Parent) and stays
            // white when no entry exists.
            if (SportTypeColors.Color.ContainsKey(ev.Parent.Parent.Id))
            {
                color = new Color((int)SportTypeColors.Color[ev.Parent.Parent.Id]);
            }
            champOrSportMarker.SetBackgroundColor(color);

            var time = child.FindViewById<TextView>(Resource.Id.time);
            // Fills the translated templates' hour, minute, day and month placeholders with the
            // event's begin time.
            time.Text = STR.RES["at-time"].TranslationText.Replace("%hr%", ev.BeginTime.Hour.ToString(STR.FORMAT)).Replace("%min%", ev.BeginTime.Minute.ToString(STR.FORMAT));
            var date = child.FindViewById<TextView>(Resource.Id.date);
            date.Text = STR.RES["date-message-inbox"].TranslationText.Replace("%day%", ev.BeginTime.Day.ToString(STR.FORMAT)).Replace("%mnth%", ev.BeginTime.Month.ToString(STR.FORMAT));

            // Invisible rather than Gone keeps the time column's width, so titles stay aligned
            // when a repeated start time is hidden.
            if (childPosition > 0)
            {
                if (item.Value[childPosition - 1].BeginTime != ev.BeginTime)
                    time.Visibility = ViewStates.Visible;
                else
                    time.Visibility = ViewStates.Invisible;
            }
            else
            {
                time.Visibility = ViewStates.Visible;
            }

            date.Visibility = ViewStates.Gone;

            // The same variable is reused for the title view and later for the warning view.
            champOrSportMarker = child.FindViewById<TextView>(Resource.Id.eventTitle);

            champOrSportMarker.Text = ev.Name;

            var container = child.FindViewById<LinearLayout>(Resource.Id.addEvent);
            // Only events found among offline events get the red title and a clickable container
            // carrying their Id. Other rows get Tag 0 and cannot be clicked.
            if (ev.IsExistsInOfflineEvents)
            {
                champOrSportMarker.SetTextColor(activity.Resources.GetColor(Resource.Color.watch_redbg));

                container.Tag = ev.Id;
                container.Clickable = true;
            }
            else
            {
                champOrSportMarker.SetTextColor(activity.Resources.GetColor(Resource.Color.grey_color));

                container.Tag = 0;
                container.Clickable = false;
            }

            // The handler is attached only when the view is freshly inflated. A recycled view
            // already has it, and the Tag set above points it at the current event.
            if (convertView == null)
            {
                container.Click += Container_Click;
            }

            champOrSportMarker = child.FindViewById<TextView>(Resource.Id.infoWarning);
            champOrSportMarker.Text = ev.Comment;
            champOrSportMarker.Visibility = string.IsNullOrWhiteSpace(champOrSportMarker.Text) ? ViewStates.Gone : ViewStates.Visible;

            // The last row, or a row whose next neighbour has a different Parent, ends a
            // championship block.
            if (item.Value.Count == childPosition + 1)
            {
                sameChampionshipFollows = false;
            }
            else if (item.Value[childPosition + 1].Parent != ev.Parent)
            {
                sameChampionshipFollows = false;
            }

            // Rows inside a block get the joining background drawable. The last row of a block
            // gets a transparent one.
            if (sameChampionshipFollows)
            {                
                child.FindViewById<LinearLayout>(Resource.Id.addEvent)
                    .SetBackgroundResource(Resource.Drawable.cat_expand_group_normal_calendar);
            }
            else
            {
                child.FindViewById<LinearLayout>(Resource.Id.addEvent)
                    .SetBackgroundColor(Color.Transparent);
            }
            
            return child;
        }

        private void Container_Click(object sender, EventArgs e)
        {
            SportEvent ev;
            // Tag holds the event Id set in GetChildView. Ids not in the current map are ignored.
            if (eventsById.TryGetValue((long)(sender as LinearLayout).Tag, out ev))
            {
                EventClicked(ev);
            }
        }

        public override int GroupCount { get { return eventsByDate.Count; } }

        public override bool HasStableIds { get { return true; } }

        /// <summary>
        /// Every child row reports itself as selectable.
        /// </summary>
        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return true;
        }
    }
}
