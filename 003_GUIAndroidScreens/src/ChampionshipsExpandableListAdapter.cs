/*
 * Feeds an Android expandable list with championships as groups and their sport events as
 * children, both read by position from dictionaries passed in at construction or through SetData.
 * Group rows show the championship name, a per-sport icon and a background colour. Child rows show
 * start time, name, score and intermediate scores, and blink any score changed in the last six
 * seconds. Views handed back by the list are reused, so each getter rewrites every field it
 * touches. The nested RecyclerListener clears sport images from rows the list scraps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Core.BL;

namespace GUIAndroid.Screens {

    /// <summary>
    /// Group position n is the n-th entry in the dictionary's enumeration order, and child position
    /// m is the m-th entry of that championship's Events. ElementAt walks the entries on each call,
    /// so positions stay meaningful only while neither dictionary changes between calls.
    /// </summary>
    public class ChampionshipsExpandableListAdapter : BaseExpandableListAdapter {
        protected Context context;
        protected Dictionary<long, Championship> championships;

        /// <summary>
        /// Replaces the data without notifying the list, so the caller has to call
        /// NotifyDataSetChanged afterwards for rows to be rebuilt.
        /// </summary>
        public void SetData(Dictionary<long, Championship> championships) {
            this.championships = championships;
        }

        public ChampionshipsExpandableListAdapter(Context context, Dictionary<long, Championship> championships) {
            this.context = context;
            this.championships = championships;
        }

        /// <summary>
        /// Returns the event name, which converts implicitly to a Java string object.
        /// </summary>
        public override Java.Lang.Object GetChild(int groupPosition, int childPosition) {
            var championship = championships.ElementAt(groupPosition);
            var sportEvent = championship.Value.Events.ElementAt(childPosition);
            return sportEvent.Value.Name;
        }

        public override long GetChildId(int groupPosition, int childPosition) {
            var championship = championships.ElementAt(groupPosition);
            var sportEvent = championship.Value.Events.ElementAt(childPosition);
            return sportEvent.Value.Id;
        }

        public override Android.Views.View GetChildView(int groupPosition, int childPosition, bool isLastChild, Android.Views.View convertView, Android.Views.ViewGroup parent) {
            var championship = championships.ElementAt(groupPosition);
            var sportEvent = championship.Value.Events.ElementAt(childPosition).Value;

            // Inflates a row only when the list offers no recycled one; otherwise the old view is
            // refilled below.
            if (convertView == null) {
                convertView = context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>().Inflate(Resource.Layout.EventDataLayout, null);
            }

            TextView tvEventTime = (TextView)convertView.FindViewById(Resource.Id.txtEventTime);
            // Scores whose modify date is later than six seconds before now count as fresh and
            // blink.
            var thresholdDate = DateTime.Now.AddSeconds(-6);
            // Shows the start as a two-digit hour and minute, so 9:05 becomes "09:05".
            tvEventTime.Text = string.Format("{0}:{1}", sportEvent.BeginTime.Hour.ToString("00"), sportEvent.BeginTime.Minute.ToString("00"));

            TextView tvEventName = (TextView)convertView.FindViewById(Resource.Id.txtEventName);
            tvEventName.Text = sportEvent.Name;

            TextView tvEventScore = (TextView)convertView.FindViewById(Resource.Id.txtEventScore);
            tvEventScore.Text = sportEvent.Score;
            // The score is drawn enabled only while the event status is Running.
            tvEventScore.Enabled = sportEvent.Status == SportEvent.EventStatus.Running;
            // ObjectAnimator exists from API level 11, so older devices skip the blink.
            if ((int)Build.VERSION.SdkInt >= 11) {
                if (sportEvent.ScoreModifyDate > thresholdDate) {
                    // Fades alpha from 1 to 0.35 over 500 ms. With five reverse repeats it runs
                    // six legs, about three seconds, and ends back at full opacity.
                    var scoreAnimator = ObjectAnimator.OfFloat(tvEventScore, "Alpha", new float[] { 1, 0.35f });
                    scoreAnimator.SetDuration(500);
                    scoreAnimator.RepeatCount = 5;
                    scoreAnimator.RepeatMode = ValueAnimatorRepeatMode.Reverse;
                    scoreAnimator.Start();
                }
            }

            TextView tvEventIntermediateScore = (TextView)convertView.FindViewById(Resource.Id.txtEventIntermediateScore);
            tvEventIntermediateScore.Enabled = sportEvent.Status == SportEvent.EventStatus.Running;
            // Visibility is set in both branches because a reused row may still carry the other
            // state.
            if (string.IsNullOrWhiteSpace(sportEvent.IntermediateScores)) {
                tvEventIntermediateScore.Visibility = ViewStates.Gone;
            }
            else {
                tvEventIntermediateScore.Visibility = ViewStates.Visible;
                tvEventIntermediateScore.Text = $"{sportEvent.IntermediateScores}";
                if ((int)Build.VERSION.SdkInt >= 11) {
                    if (sportEvent.IntermediateScoresModifyDate > thresholdDate) {
                        var intermediateAnimator = ObjectAnimator.OfFloat(tvEventIntermediateScore, "Alpha", new float[] { 1, 0.35f });
                        intermediateAnimator.SetDuration(500);
                        intermediateAnimator.RepeatCount = 5;
                        intermediateAnimator.RepeatMode = ValueAnimatorRepeatMode.Reverse;
                        intermediateAnimator.Start();
                    }
                }
            }

            // Alternates backgrounds by child index: 0 and 2 get the even drawable, and 1 and 3
            // the odd one.
            if ((childPosition % 2) == 0) {
                convertView.SetBackgroundResource(Resource.Drawable.CBEvenRowsUnit);
            }
            else {
                convertView.SetBackgroundResource(Resource.Drawable.CBOddRowsUnit);
            }

            return convertView;
        }

        public override int GetChildrenCount(int groupPosition) {
            return championships.ElementAt(groupPosition).Value.Events.Count;
        }

        public override Java.Lang.Object GetGroup(int groupPosition) {
            var championship = championships.ElementAt(groupPosition).Value;
            return championship.Name;
        }

        public override long GetGroupId(int groupPosition) {
            var championship = championships.ElementAt(groupPosition).Value;
            return championship.Id;
        }

        public override Android.Views.View GetGroupView(int groupPosition, bool isExpanded, Android.Views.View convertView, Android.Views.ViewGroup parent) {
            var championship = championships.ElementAt(groupPosition).Value;

            if (convertView == null) {
                convertView = context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>().Inflate(Resource.Layout.ListGroupWithImage, null);
            }
            convertView.FindViewById<TextView>(Resource.Id.lblListHeader).SetText(championship.Name, TextView.BufferType.Normal);

            var imageView = convertView.FindViewById<ImageView>(Resource.Id.imgSportType);
            // The icon and colour are keyed by the championship's parent id. For example, parent
            // id 7 looks up the drawable named "sport_7", and GetIdentifier returns 0 when no such
            // drawable exists, which selects the placeholder.
            long sportId = championship.Parent.Id;
            var resId = context.Resources.GetIdentifier($"sport_{sportId}", "drawable", context.PackageName);
            if (resId > 0) {
                imageView.SetImageResource(resId);
            }
            else {
                imageView.SetImageResource(Resource.Drawable.icnSportsPlaceholder);
            }

            // Sports without a stored colour fall back to one fixed colour.
            if (SportTypeColors.Color.ContainsKey(sportId)) {
                // Stored colours carry their opacity: 0xFF1A2B3C becomes "#FF1A2B3C".
                convertView.SetBackgroundColor(Color.ParseColor("#" + SportTypeColors.Color[sportId].ToString("X")));
            } else {
                convertView.SetBackgroundColor(Color.ParseColor("#FF686b73"));
            }
            return convertView;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition) {
            return true;
        }

        public override int GroupCount {
            get {
                return championships.Count;
            }
        }

        /// <summary>
        /// True tells the list that these Id values identify the same item across data changes.
        /// </summary>
        public override bool HasStableIds {
            get {
                return true;
            }
        }

        /// <summary>
        /// Registered on the list, it clears the sport image when a row is moved to the scrap heap,
        /// so the scrapped view holds no bitmap. Views where FindViewById finds no imgSportType
        /// return null and are skipped.
        /// </summary>
        public class RecyclerListener : Java.Lang.Object, AbsListView.IRecyclerListener {
            public void OnMovedToScrapHeap(View view) {
                var imgSportType = view.FindViewById<ImageView>(Resource.Id.imgSportType);
                if (imgSportType != null) {
                    imgSportType.SetImageBitmap(null);
                }
            }
        }
    }
}
