/*
 * Builds each event row of an expandable championship list: the championship is picked by group
 * position and its event by child position, then a recycled or newly inflated row layout is filled
 * with start time, live clock, title, comments, score fields and flags. GetEventTime supplies the
 * live clock text, and the default shared preferences decide whether period names appear. Because
 * a row view can be reused for another event, each sub-view's visibility is set in both branches
 * so earlier state is overwritten. Score fields changed within the last six seconds are briefly
 * blinked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.DAL;
using Java.Lang;
using Exception = System.Exception;
using Math = System.Math;
using String = System.String;

namespace GUIAndroid.Screens
{
    public class LanleZaChampionshipsExpandableListAdapter : ChampionshipsExpandableListAdapter
    {
        /// <summary>
        /// Default shared preferences of the context, read on every row build for the
        /// "ShowTimeNames" switch.
        /// </summary>
        private ISharedPreferences _settings;

        public LanleZaChampionshipsExpandableListAdapter(Context context, Dictionary<long, Championship> championships)
            : base(context, championships)
        {
            _settings = PreferenceManager.GetDefaultSharedPreferences(context);
        }

        /// <summary>
        /// Returns the live clock text, or an empty string, which makes the caller hide the
        /// timestamp view. With TimeType None the result is empty; with Minutes it is the current
        /// minute plus the short minutes suffix, e.g. 37 gives "37" followed by that suffix; any
        /// other type computes minutes and seconds elapsed since StartTimeStamp.
        /// </summary>
        private string GetEventTime(SportEvent eventData)
        {
            if (eventData.TimeType != SportEvent.TimeTypesEnum.None)
            {
                if (eventData.TimeType != SportEvent.TimeTypesEnum.Minutes)
                {
                    DateTime time = DateTime.Now;
                    // Year 1 is the year of an unset DateTime, so a start stamp never filled in
                    // yields an empty string instead of a huge elapsed time.
                    if (eventData.StartTimeStamp.Year != 1)
                    {
                        time = time.AddMinutes(eventData.CurrentMinute);
                        // Elapsed time is now plus CurrentMinute minutes, minus
                        // BetsManager.TimeShift seconds, minus the start stamp; e.g. start
                        // 20:00:00, now 20:45:30, CurrentMinute 0, TimeShift 30 gives 45:00.
                        TimeSpan tspan = time.AddSeconds(-BetsManager.TimeShift) - eventData.StartTimeStamp;

                        // Total minutes are truncated to an int and seconds padded to two digits,
                        // so 65 minutes 7 seconds prints as "65:07".
                        return String.Format("{0}:{1}", (int) tspan.TotalMinutes, tspan.Seconds.ToString("00"));
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return eventData.CurrentMinute.ToString() + context.GetString(Resource.String.minutesShrt);
                }
            }
            else
            {
                return "";
            }
        }
        
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // ElementAt walks the dictionary in enumeration order to reach the requested position,
            // for both championships and their events.
            KeyValuePair<long, Championship> groupData = championships.ElementAt(groupPosition);

            KeyValuePair<long, SportEvent> eventDataGeneral= groupData.Value.Events.ElementAt(childPosition);
           
            SportEvent eventData = eventDataGeneral.Value;

            // A null convertView means there is no view to reuse, so the wide event row layout is
            // inflated without a parent.
            if (convertView == null)
            {
                LayoutInflater layoutInflater = (LayoutInflater)context.GetSystemService("layout_inflater");
                convertView = layoutInflater.Inflate(Resource.Layout.LanleZaExpandableEventWideTableRow, null);
            }
            // Scores whose modify date is later than this moment, six seconds ago, count as fresh
            // and get the blink animation below.
            DateTime timeBefore = DateTime.Now.AddSeconds(-6);

            // Closed, Disabled and OnlyAsTipsAvailable events show their text views disabled; any
            // other betting status leaves them enabled.
            bool isEnabled = eventData.BettingStatus != SportEvent.EventBettingStatus.Closed && eventData.BettingStatus != SportEvent.EventBettingStatus.Disabled && eventData.BettingStatus != SportEvent.EventBettingStatus.OnlyAsTipsAvailable;

            TextView txtEventStart = convertView.FindViewById<TextView>(Resource.Id.txtEventStartTime);
            txtEventStart.Enabled = isEnabled;
            // Start time is shown as two-digit hour and minute, e.g. 9:05 becomes "09:05".
            txtEventStart.Text = String.Format("{0}:{1}", eventData.BeginTime.Hour.ToString("00"), eventData.BeginTime.Minute.ToString("00"));
            
            // The preference defaults to true, so period names show until the user turns the
            // setting off.
            bool showTimeNames = _settings.GetBoolean("ShowTimeNames", true);
            
            TextView txtEventTime = convertView.FindViewById<TextView>(Resource.Id.txtEventTime);
            txtEventTime.Text = eventData.TimeName;
            txtEventTime.Visibility = ((!string.IsNullOrWhiteSpace(eventData.TimeName))
                && (showTimeNames ))
                ? Android.Views.ViewStates.Visible
                : Android.Views.ViewStates.Gone;
            txtEventTime.Enabled = isEnabled;

            TextView txtEventTimestamp = convertView.FindViewById<TextView>(Resource.Id.txtEventTimestamp);
            txtEventTimestamp.Text = GetEventTime(eventData);
            txtEventTimestamp.Visibility = string.IsNullOrWhiteSpace(txtEventTimestamp.Text)
                ? Android.Views.ViewStates.Gone
                : Android.Views.ViewStates.Visible;
            txtEventTimestamp.Enabled = isEnabled;

            TextView txtEventTitle = convertView.FindViewById<TextView>(Resource.Id.txtEventTitle);
            // The arrow marks the side given by CurrentGivesStatus: "» " before the name for Home,
            // " «" after it for Away, plain name otherwise.
            switch (eventData.CurrentGivesStatus)
            {
                case SportEvent.CurrentGivesStatusEnum.Home:
                    txtEventTitle.Text = "» " + eventData.Name;
                    break;

                case SportEvent.CurrentGivesStatusEnum.Away:
                    txtEventTitle.Text = eventData.Name + " «";
                    break;

                default:
                    txtEventTitle.Text = eventData.Name;
                    break;
            }
            txtEventTitle.Enabled = isEnabled;

            TextView txtEventComment = convertView.FindViewById<TextView>(Resource.Id.txtEventComment);
            txtEventComment.Enabled = isEnabled;
            List < string > comments =  new List<string>();
            comments.Add(eventData.Comment);
            comments.Add(eventData.TvChannel);
            // Only non-blank comment and TV channel values are joined with "⋅"; e.g. a comment
            // with a blank channel gives just the comment, and both present give
            // "comment⋅channel".
            string txt = string.Join("⋅", comments.Where(_ => !string.IsNullOrWhiteSpace(_)));
            // When both are blank the row still shows the only-tips note for OnlyAsTipsAvailable
            // events, and otherwise hides the comment view.
            if (string.IsNullOrWhiteSpace(txt))
            {
                if (eventData.BettingStatus == SportEvent.EventBettingStatus.OnlyAsTipsAvailable)
                {
                    txtEventComment.Text =  context.GetString(Resource.String.OnlyTips);
                    txtEventComment.Visibility = Android.Views.ViewStates.Visible;
                }
                else
                {
                    txtEventComment.Visibility = Android.Views.ViewStates.Gone;
                }
            }
            else
            {
                txtEventComment.Text = txt;
                txtEventComment.Visibility = Android.Views.ViewStates.Visible;
                if (eventData.BettingStatus == SportEvent.EventBettingStatus.OnlyAsTipsAvailable)
                {
                    // The only-tips note is appended with the same separator after any existing
                    // comment text.
                    txtEventComment.Text += "⋅" + context.GetString(Resource.String.OnlyTips);
                    txtEventComment.Visibility = Android.Views.ViewStates.Visible;
                }
            }
            
            TextView txtEventOdinarsOnly = convertView.FindViewById<TextView>(Resource.Id.txtEventOdinarsOnly);
            txtEventOdinarsOnly.Visibility = ((eventData.IsOdinarsOnly)
                ) ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
            txtEventOdinarsOnly.Enabled = isEnabled;
            
            TextView txtEventOnlineOnly = convertView.FindViewById<TextView>(Resource.Id.txtEventOnlineOnly);
            txtEventOnlineOnly.Visibility = ((eventData.IsOnline)
                ) ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
            
            TextView txtEventScore = convertView.FindViewById<TextView>(Resource.Id.txtEventScore);
            if ((!string.IsNullOrWhiteSpace(eventData.Score )
                ))
            {
                txtEventScore.Text = eventData.Score ;
                txtEventScore.Visibility = Android.Views.ViewStates.Visible;
                // ObjectAnimator exists only from Honeycomb on, so older devices show the score
                // without the blink.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
                {
                    if (eventData.ScoreModifyDate > timeBefore)
                    {
                        // Alpha runs from 1 to 0.35 in 500 ms and, with five reverse repeats,
                        // plays six times for 3 seconds, finishing back at full opacity.
                        ObjectAnimator anim = ObjectAnimator.OfFloat(txtEventScore, "alpha", 1f, 0.35f);
                        anim.SetDuration(500);
                        anim.RepeatCount = 5;
                        anim.RepeatMode = ValueAnimatorRepeatMode.Reverse;
                        anim.Start();
                    }
                }
            }
            else
            {
                txtEventScore.Visibility = Android.Views.ViewStates.Gone;
            }
            txtEventScore.Enabled = isEnabled;

            // The same variable is reused for the intermediate, additional and period score views,
            // each found anew in the row.
            txtEventScore = convertView.FindViewById<TextView>(Resource.Id.txtEventIntermediateScore);
            if (!string.IsNullOrWhiteSpace(eventData.IntermediateScores))
            {
                // Intermediate scores are wrapped in parentheses, e.g. "1:0, 0:1" becomes "(1:0,
                // 0:1)".
                txtEventScore.Text = string.Format("({0})", eventData.IntermediateScores);
                txtEventScore.Visibility = Android.Views.ViewStates.Visible;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
                {
                    if (eventData.IntermediateScoresModifyDate > timeBefore)
                    {
                        ObjectAnimator anim = ObjectAnimator.OfFloat(txtEventScore, "alpha", 1f, 0.35f);
                        anim.SetDuration(500);
                        anim.RepeatCount = 5;
                        anim.RepeatMode = ValueAnimatorRepeatMode.Reverse;
                        anim.Start();
                    }
                }
            }
            else
            {
                txtEventScore.Visibility = Android.Views.ViewStates.Gone;
            }
            txtEventScore.Enabled = isEnabled;
            
            txtEventScore = convertView.FindViewById<TextView>(Resource.Id.txtEventAdditionalScore);
            txtEventScore.Enabled = isEnabled;
            if (!string.IsNullOrWhiteSpace(eventData.AdditionalScore))
            {
                txtEventScore.Text = eventData.AdditionalScore;
                txtEventScore.Visibility = Android.Views.ViewStates.Visible;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
                    {
                        if (eventData.AdditionalScoreModifyDate > timeBefore)
                            {
                                ObjectAnimator anim = ObjectAnimator.OfFloat(txtEventScore, "alpha", 1f, 0.35f);
                                anim.SetDuration(500);
                                anim.RepeatCount = 5;
                                anim.RepeatMode = ValueAnimatorRepeatMode.Reverse;
                                anim.Start();
                            }
                    }
            }
            else
            {
                txtEventScore.Visibility = Android.Views.ViewStates.Gone;
            }

            // The period score view gets no text here; its visibility follows the main Score, so
            // it appears only beside a shown score.
            txtEventScore = convertView.FindViewById<TextView>(Resource.Id.txtPeriodScore);
            txtEventScore.Enabled = isEnabled;
            
            if ((!string.IsNullOrWhiteSpace(eventData.Score )) 
                )
            {
                txtEventScore.Visibility = Android.Views.ViewStates.Visible;
            }
            else
            {
                txtEventScore.Visibility = Android.Views.ViewStates.Gone;
            }

            // Even child positions use one background and odd positions the other, giving
            // alternating row shading within a championship.
            if (childPosition%2 == 0)
            {
                convertView.SetBackgroundResource(Resource.Drawable.MarketLVItemBS);
            }
            else
            {
                convertView.SetBackgroundResource(Resource.Drawable.MarketLVItemBS1);
            }

            TextView tv = convertView.FindViewById<TextView>(Resource.Id.txtExtrasCount);
            // A positive extras count is shown with a plus sign, e.g. 12 gives "+12"; zero or
            // negative hides the view.
            if (eventData.ExtrasCount > 0)
            {
                tv.Text = "+" + eventData.ExtrasCount.ToString();
                tv.Visibility = Android.Views.ViewStates.Visible;
            }
            else
            {
                tv.Visibility = Android.Views.ViewStates.Gone;
            }

            var additionalTimeGrid = convertView.FindViewById<View>(Resource.Id.AdditionalTimeGrid);
            // A positive AdditionalTime shows the grid with the minutes and short suffix, e.g. 3
            // gives "3" followed by the suffix; otherwise the whole grid is hidden.
            if ((eventData.AdditionalTime > 0 ) )
            {
                                    additionalTimeGrid.Visibility = ViewStates.Visible;
                                    TextView txtAdditionalTime = (TextView)additionalTimeGrid.FindViewById(Resource.Id.txtAdditionalTimeMinuteShort);
                                    txtAdditionalTime.Text = string.Format("{0}{1}", eventData.AdditionalTime, context.GetString(Resource.String.minutesShrt));
                                    
            }
            else
            {
                additionalTimeGrid.Visibility = ViewStates.Gone;
            }

            return convertView;
        }
    }
}
