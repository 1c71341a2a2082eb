/*
 * Adapts the championship adapter for live scores by keeping its data and views but marking every
 * child row as not selectable.
 */
using System.Collections.Generic;
using Android.Content;
using Core.BL;

namespace GUIAndroid.Screens
{
    public class LiveScoresExpandableListAdapter : ChampionshipsExpandableListAdapter
    {
        public LiveScoresExpandableListAdapter(Context context, Dictionary<long, Championship> championships) : base(context, championships) { }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            return false;
        }
    }
}
