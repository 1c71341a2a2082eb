/*
 * Supplies rows for an Android expandable list of championships and their sporting events, and
 * lets that list be narrowed by a text search over event names. GetChildView fills a recycled or
 * newly inflated row from the event at the given group and child positions. The nested filter
 * saves the full championship dictionary on its first run and picks championships with a matching
 * event. It passes them across as Java objects. Publishing converts them back, replaces the
 * adapter's dictionary and notifies the list. Searches run against the saved set, not the
 * currently narrowed one.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Core.BL;
using ICharSequence = Java.Lang.ICharSequence;
using Object = Java.Lang.Object;
using String = System.String;
using A = Android.Views.View;
using Android.Graphics;

namespace GUIAndroid.Screens
{
    public class OfflineBetsChampionshipsExpandableListAdapter : ChampionshipsExpandableListAdapter, IFilterable
    {
        /// <summary>
        /// Full set captured the first time the filter runs; later searches read this instead of
        /// the narrowed championships, and a null filter result restores it.
        /// </summary>
        private Dictionary<long, Championship> m_initial_championships;

        public OfflineBetsChampionshipsExpandableListAdapter(Context context, Dictionary<long, Championship> championships) :
            base(context, championships)
        {
            Filter = new ListFilter(this);
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // Positions index the dictionaries' enumeration order through ElementAt, so each call
            // walks from the start of the group and event collections.
            var championship = this.championships.ElementAt(groupPosition);

            SportEvent sport_event = championship.Value.Events.ElementAt(childPosition).Value;

            var parentView = convertView;

            // Inflates only when there is no recycled view; a reused view keeps its earlier
            // visibility, so each optional label below sets Visibility in both branches.
            if (parentView == null)
                parentView = ((LayoutInflater)(context.GetSystemService(Context.LayoutInflaterService))).Inflate(Resource.Layout.childitem, null);

            var label = parentView.FindViewById<TextView>(Resource.Id.textViewTime);
            // Hours and minutes are zero-padded, so 9 and 5 show as "09:05".
            label.Text = string.Format("{0}:{1}",
                sport_event.BeginTime.Hour.ToString("00"),
                sport_event.BeginTime.Minute.ToString("00"));

            label = parentView.FindViewById<TextView>(Resource.Id.textViewName);
            // A blank Home falls back to the event Name.
            label.Text = string.IsNullOrWhiteSpace(sport_event.Home) ? sport_event.Name : sport_event.Home;

            label = parentView.FindViewById<TextView>(Resource.Id.textViewDate);
            // Day and month are padded to two digits and the year to four, so day 7 of month 3
            // starts "07.03.".
            label.Text = string.Format("{0}.{1}.{2}",
                sport_event.BeginTime.Day.ToString("00"),
                sport_event.BeginTime.Month.ToString("00"),
                sport_event.BeginTime.Year.ToString("0000"));

            label = parentView.FindViewById<TextView>(Resource.Id.textViewAway);

            if (string.IsNullOrWhiteSpace(sport_event.Away))
            {
                label.Visibility = ViewStates.Gone;
            }
            else
            {
                label.Text = sport_event.Away;
                label.Visibility = ViewStates.Visible;
            }

            string extra_info_str = null;
            {
                var extra_info = new List<string>();
                extra_info.Add(sport_event.Comment);
                extra_info.Add(sport_event.TvChannel);

                // Blank parts are dropped, so only a Comment gives just that text, and both
                // present join as "comment - channel".
                extra_info_str = string.Join(" - ", extra_info.Where(s => !string.IsNullOrWhiteSpace(s)));
            }
            label = parentView.FindViewById<TextView>(Resource.Id.textViewAdditionaInfo);
            label.Text = extra_info_str;
            if (string.IsNullOrWhiteSpace(extra_info_str))
            {
                label.Visibility = ViewStates.Gone;
            }
            else
            {
                label.Visibility = ViewStates.Visible;
            }

            var odinarsAndTotal = parentView.FindViewById<TextView>(Resource.Id.odinarsAndTotal);

            odinarsAndTotal.Visibility = sport_event.IsOdinarsOnly ? ViewStates.Visible : ViewStates.Gone;

            // Even child indexes get event_item and odd ones event_item_blue; the pattern restarts
            // at 0 in each group.
            if (childPosition % 2 == 0)
            {
                parentView.SetBackgroundResource(Resource.Drawable.event_item);
            }
            else
            {
                parentView.SetBackgroundResource(Resource.Drawable.event_item_blue);
            }

            label = parentView.FindViewById<TextView>(Resource.Id.textViewExtrasCount);

            // A count of 3 shows "+ 3"; zero or less hides the label.
            if (sport_event.ExtrasCount > 0)
            {
                label.Text = "+ " + sport_event.ExtrasCount.ToString();
                label.Visibility = ViewStates.Visible;
            }
            else
                label.Visibility = ViewStates.Gone;

            return parentView;
        }

        public global::Android.Widget.Filter Filter { get; private set; }

        class ListFilter : Filter
        {
            /// <summary>
            /// Adapter whose championship fields this filter reads and replaces.
            /// </summary>
            OfflineBetsChampionshipsExpandableListAdapter rialc;

            public ListFilter(OfflineBetsChampionshipsExpandableListAdapter adapter)
            {
                rialc = adapter;
            }

            protected override FilterResults PerformFiltering(ICharSequence constraint)
            {
                var filter_results = new FilterResults();

                var result_list = new List<Championship>();

                // Lazy snapshot of the full set, taken before any narrowing.
                if (rialc.m_initial_championships == null)
                    rialc.m_initial_championships = rialc.championships;

                // Returning with no Values makes PublishResults restore the full set.
                if (constraint == null)
                    return filter_results;

                if(rialc.m_initial_championships != null)
                {
                    if (rialc.m_initial_championships.Any())
                    {
                        // Case-insensitive substring match on event Name only; an empty constraint
                        // keeps every championship that has at least one event.
                        result_list.AddRange(
                            rialc.m_initial_championships.Values
                            .Where(c =>
                                c.Events.Values.Count(e =>
                                    e.Name.ToLower().Contains(constraint.ToString().ToLower())
                                ) > 0
                            )
                        );
                    }
                }

                // Championships are wrapped as Java objects to travel in FilterResults and are
                // unwrapped with ToNetObject in PublishResults.
                filter_results.Values = Java.Lang.Object.FromArray(result_list.Select(c => c.ToJavaObject()).ToArray());

                filter_results.Count = result_list.Count;

                constraint.Dispose();

                return filter_results;
            }

            protected override void PublishResults(ICharSequence constraint, FilterResults results)
            {
                var jo = results.Values;

                // Null Values comes from the null-constraint path and restores the saved set.
                if (jo == null)
                    rialc.championships = rialc.m_initial_championships;
                else
                    using (jo)
                    {
                        var o = jo.ToArray<Object>();
                        // Rebuilt keyed by Championship Id; two results with the same Id would
                        // make ToDictionary throw.
                        rialc.championships = o.Select(item => item.ToNetObject<Championship>()).ToDictionary(c => c.Id);
                    }

                // Tells the list to redraw from the replaced dictionary.
                rialc.NotifyDataSetChanged();

                constraint?.Dispose();
                results.Dispose();
            }
        }
    }
}
