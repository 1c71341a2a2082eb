/*
 * Renders each event row of an expandable championship list with its name, start time, date and an
 * HTML score block, and lets the user change per-event display state by tapping. GetChildView
 * reads the event at the given group and child position, fills a recycled or newly inflated row,
 * and tags the tappable views with the event id. The two click handlers read that id back, toggle
 * it in one of two id lists, and call NotifyDataSetChanged so the list asks for its rows again.
 * GetChildView then checks both lists to pick line limits and to decide whether to rebuild the
 * extra-score text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Text;

namespace GUIAndroid.Screens
{
    public class OfflineChampionshipsExpandableListAdapter : ChampionshipsExpandableListAdapter
    {

        /// <summary>
        /// Event ids toggled by ImageViewShortClick; only the extra-score check in GetChildView
        /// reads this list.
        /// </summary>
        private List<long> longTextViewList;
        /// <summary>
        /// Event ids toggled by MainRelativeLayoutClick. An id here lets that event's score and
        /// rebuilt extra-score text wrap without a line limit; any other id is cut to one
        /// ellipsized line.
        /// </summary>
        private List<long> shortTextViewList;

        public OfflineChampionshipsExpandableListAdapter(Context context, Dictionary<long, Core.BL.Championship> championships) : base(context, championships)
        {
            longTextViewList = new List<long>();
            shortTextViewList = new List<long>();

        }

        /// <summary>
        /// Action true removes the one-line limit and the ellipsis so all text wraps; false shows a
        /// single line ending in an ellipsis. Both branches set all three properties, so a recycled
        /// view never keeps settings from the other state.
        /// </summary>
        private void ScoreTextViewExpand(TextView tv, bool action)
        {
            if (action)
            {
                tv.SetMaxLines(-1);
                tv.SetSingleLine(false);
                tv.Ellipsize = null;
                

            }
            else
            {
                tv.SetMaxLines(1);
                tv.SetSingleLine(true);
                tv.Ellipsize = TextUtils.TruncateAt.End;
            }
        }

        public override Android.Views.View GetChildView(int groupPosition, int childPosition, bool isLastChild, Android.Views.View convertView, ViewGroup parent)
        {

            // Positions index into dictionary enumeration order through ElementAt, so rows follow
            // the order in which the championships and events dictionaries enumerate.
            var currentChampionshipItem = championships.ElementAt(groupPosition);
            TextView nameTextView;
            ImageView shortImageView;
            RelativeLayout mainRelativeLayout;
            var currentEventItem = currentChampionshipItem.Value.Events.ElementAt(childPosition);

            var currentEvent = currentEventItem.Value;
            // Click handlers are attached only when a row is inflated, so a recycled row never
            // gets a second handler. Handlers find out which event was tapped from the Tag set
            // below.
            if (convertView == null)
            {
                convertView = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.ScoreLayout, null);
                mainRelativeLayout = (RelativeLayout)convertView.FindViewById(Resource.Id.MainLayout);
                shortImageView = (ImageView)convertView.FindViewById(Resource.Id.ImageViewShort);
                shortImageView.Click += new EventHandler(ImageViewShortClick);
                mainRelativeLayout.Click += new EventHandler(MainRelativeLayoutClick);

            }
            else
            {

                mainRelativeLayout = (RelativeLayout)convertView.FindViewById(Resource.Id.MainLayout);
                shortImageView = (ImageView)convertView.FindViewById(Resource.Id.ImageViewShort);
            }
                // Tags are rewritten on every call because a recycled row may last have shown
                // another event.
                shortImageView.Tag = currentEvent.Id;
                mainRelativeLayout.Tag = currentEvent.Id;
                
                nameTextView = (TextView)convertView.FindViewById(Resource.Id.NameTextView);
                nameTextView.Text = currentEvent.Name;
                nameTextView = (TextView)convertView.FindViewById(Resource.Id.TimeTextView);
                // Hours and minutes are zero-padded, so 9:05 becomes 09:05. The date below is
                // day.month, so 7 March becomes 07.03.
                nameTextView.Text = string.Format("{0}:{1}", currentEvent.BeginTime.Hour.ToString("00"), currentEvent.BeginTime.Minute.ToString("00"));


                nameTextView = (TextView)convertView.FindViewById(Resource.Id.DateTextView);
                nameTextView.Text = string.Format("{0}.{1}", currentEvent.BeginTime.Day.ToString("00"), currentEvent.BeginTime.Month.ToString("00"));

                string scoreText;
                // The score block is HTML that starts with a line break. The intermediate line is
                // added only for non-empty text, while the comment line is added whenever the
                // comment is not null, even if it is empty.
                scoreText = string.Format("<br/><b>Счет:</b> {0}", currentEvent.Score);
                if (!String.IsNullOrEmpty(currentEvent.IntermediateScores))
                {
                    scoreText += string.Format("<br/><b>Доп:</b> {0}", currentEvent.IntermediateScores);
                }
                if (currentEvent.Comment != null)
                {
                    scoreText += string.Format("<br/><b>Коммент:</b> {0}", currentEvent.Comment);
                }
              
                    nameTextView = (TextView)convertView.FindViewById(Resource.Id.ScoreTextView);
                    nameTextView.TextFormatted = Html.FromHtml(scoreText);
                    // The score view expands only for ids the user has tapped into
                    // shortTextViewList.
                    ScoreTextViewExpand(nameTextView, shortTextViewList.Contains(currentEvent.Id));
              
                    if (currentEvent.ExtraScores.Count > 0)
                    {

                        // An id in longTextViewList skips rebuilding the extra-score text and only
                        // makes the view visible, when the view already holds this event's text.
                        if (!longTextViewList.Contains(currentEvent.Id) || Convert.ToString(convertView.FindViewById(Resource.Id.ExtraScoreTextView).Tag) != currentEvent.Id.ToString())
                        {
                            
                            shortImageView.Visibility = ViewStates.Visible;
                            nameTextView = (TextView)convertView.FindViewById(Resource.Id.ExtraScoreTextView);
                            ScoreTextViewExpand(nameTextView, shortTextViewList.Contains(currentEvent.Id));
                            nameTextView.Visibility = ViewStates.Visible;
                            // Single scores share one line, separated by two spaces. A group
                            // starts its own line and pushes the next single onto a new line.
                            // addSpacerInsteadNL is true exactly when the builder ends with those
                            // two spaces, which is why each Remove takes two characters. For
                            // singles A=1 and B=2 followed by a group G with x=3 and an empty y,
                            // the result is <br/><b>A:</b> 1  <b>B:</b> 2<br/><b>G:</b> <b> x:</b>
                            // 3  <b> y</b>.
                            StringBuilder extraScores = new StringBuilder();
                            bool addSpacerInsteadNL = false;
                            foreach (Core.BL.ExtraScore singleExtraScore in currentEvent.ExtraScores)
                            {

                                if (singleExtraScore is Core.BL.ExtraScoreSingle)
                                {
                                    if (!addSpacerInsteadNL)
                                    {
                                        extraScores.Append("<br/>");
                                    }
                                    extraScores.AppendFormat("<b>{0}:</b> ", singleExtraScore.Name);
                                    extraScores.Append((singleExtraScore as Core.BL.ExtraScoreSingle).Value);
                                    extraScores.Append("  ");
                                    addSpacerInsteadNL = true;
                                }
                                else
                                {
                                    if (addSpacerInsteadNL)
                                    {
                                        // Drops the spacing after the preceding singles, so the
                                        // group's line break follows the last value directly.
                                        extraScores.Remove(extraScores.Length - 2, 2);
                                        addSpacerInsteadNL = false;
                                    }
                                    extraScores.Append(string.Format("<br/><b>{0}:</b> ", singleExtraScore.Name));
                                    foreach (Core.BL.ExtraScoreSingle currentValue in (singleExtraScore as Core.BL.ExtraScoreGroup).Values)
                                    {
                                        // A null or empty value shows only the bold name, without
                                        // a colon.
                                        if (currentValue.Value != null && currentValue.Value != "")
                                        {
                                            extraScores.AppendFormat("<b> {0}:</b> ",currentValue.Name);
                                            extraScores.Append(currentValue.Value);

                                        } else {
                                            extraScores.AppendFormat("<b> {0}</b> ",currentValue.Name);
                                        }
                                        extraScores.Append("  ");
                                        addSpacerInsteadNL = true;
                                    }
                                    // Resetting the flag here makes a single that follows a group
                                    // open a fresh line.
                                    if (addSpacerInsteadNL)
                                    {
                                        extraScores.Remove(extraScores.Length - 2, 2);
                                        addSpacerInsteadNL = false;
                                    }


                                }
                            }
                            // Strips the spacing left by a trailing run of singles.
                            if (addSpacerInsteadNL)
                            {
                                extraScores.Remove(extraScores.Length - 2, 2);
                                addSpacerInsteadNL = false;
                            }
                            nameTextView.TextFormatted = Html.FromHtml(extraScores.ToString());
                            // Tagging the view with the id lets a later call see that it already
                            // holds this event's text.
                            nameTextView.Tag = currentEvent.Id;
                        }
                        else
                        {
                            nameTextView = (TextView)convertView.FindViewById(Resource.Id.ExtraScoreTextView);
                            nameTextView.Visibility = ViewStates.Visible;
                        }
                    }
                    else
                    {
                        // Rows without extra scores hide both the image and the text, because a
                        // recycled view may have shown them for another event.
                        shortImageView.Visibility = ViewStates.Gone;
                        nameTextView = (TextView)convertView.FindViewById(Resource.Id.ExtraScoreTextView);
                        nameTextView.Visibility = ViewStates.Gone;
                    }
            


                
               


                // Odd child positions get Resulttable2 and even ones Resulttable1, so rows
                // alternate. Both backgrounds are set on every call so that a recycled row drops
                // its old shade.
                if (childPosition % 2 != 0)
                {
                    mainRelativeLayout.SetBackgroundResource(Resource.Drawable.Resulttable2);
                    convertView.SetBackgroundResource(Resource.Drawable.Resulttable2);
                }
                else
                {
                    mainRelativeLayout.SetBackgroundResource(Resource.Drawable.Resulttable1);
                    convertView.SetBackgroundResource(Resource.Drawable.Resulttable1);
                }

                return convertView;
        }

        private void ImageViewShortClick(object sender, EventArgs e)
        {
            // The Tag holds the event id set in GetChildView. A tap adds the id if it is absent
            // and removes it if it is present, and NotifyDataSetChanged makes the list redraw its
            // rows with the new state.
            long currentId = (long)(sender as ImageView).Tag;
            if(longTextViewList.Contains(currentId))
            {
                longTextViewList.Remove(currentId);
            }
            else
            {
                longTextViewList.Add(currentId);
            }
            NotifyDataSetChanged();
        }

        private void MainRelativeLayoutClick(object sender, EventArgs e)
        {
            // Toggles whether this event's score text is expanded. The redraw triggered below
            // passes the new membership to ScoreTextViewExpand.
            long currentId = (long)(sender as RelativeLayout).Tag;
            if (shortTextViewList.Contains(currentId))
            {
                shortTextViewList.Remove(currentId);
            }
            else
            {
                shortTextViewList.Add(currentId);
            }

            NotifyDataSetChanged();
        }

    }
}
