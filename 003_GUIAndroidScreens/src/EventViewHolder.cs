/*
 * Binds one child row of an expandable list: three toggle buttons for the first, draw and second
 * outcomes, plus text views for number, date, name and three percentages. The constructor looks up
 * every view once and wires the button clicks. Each click flips the button's Selected state,
 * copies it into the matching flag of totoBetItem, then raises the matching event. totoBetItem
 * must be assigned before any button is clicked.
 */
using Android.Views;
using Android.Widget;
using Core.BL;
using System;
using XamDroid.ExpandableRecyclerView;

namespace GUIAndroid.Screens
{
    public class EventViewHolder : ChildViewHolder
    {
        /// <summary>
        /// Row data that the click handlers write the toggled flags into.
        /// </summary>
        public TotoBetItem totoBetItem;

        public event EventHandler<TotoBetItem> FirstClicked;

        public event EventHandler<TotoBetItem> DrawClicked;

        public event EventHandler<TotoBetItem> SecondClicked;

        public ImageButton First { get; private set; }

        public ImageButton Draw { get; private set; }

        public ImageButton Second { get; private set; }

        public TextView Number { get; private set; }

        public TextView Date { get; private set; }

        public TextView Name { get; private set; }

        public TextView FirstPercent { get; private set; }

        public TextView DrawPercent { get; private set; }

        public TextView SecondPercent { get; private set; }

        public EventViewHolder(View itemView) : base(itemView)
        {
            First = itemView.FindViewById<ImageButton>(Resource.Id.first_checkbox);
            Draw = itemView.FindViewById<ImageButton>(Resource.Id.draw_checkbox);
            Second = itemView.FindViewById<ImageButton>(Resource.Id.second_checkbox);
            Number = itemView.FindViewById<TextView>(Resource.Id.event_number);
            Date = itemView.FindViewById<TextView>(Resource.Id.event_date);
            Name = itemView.FindViewById<TextView>(Resource.Id.event_name);
            FirstPercent = itemView.FindViewById<TextView>(Resource.Id.first_checkbox_percent);
            DrawPercent = itemView.FindViewById<TextView>(Resource.Id.draw_checkbox_percent);
            SecondPercent = itemView.FindViewById<TextView>(Resource.Id.second_checkbox_percent);

            // These handlers are wired once per holder, so when a holder is reused they act on
            // whatever totoBetItem holds at click time.
            First.Click += OnFirstClicked;
            Draw.Click += OnDrawClicked;
            Second.Click += OnSecondClicked;
        }

        protected void OnFirstClicked(object sender, EventArgs e)
        {
            var item = (ImageButton)sender;
            // The button toggles first, so the flag and the event both see the post-click state.
            // For example, an unselected button becomes Selected true and sets IsFirstChecked
            // true.
            item.Selected = !item.Selected;

            totoBetItem.IsFirstChecked = item.Selected;

            // The sender passed on is the ImageButton, not this holder.
            if (FirstClicked != null) FirstClicked.Invoke(sender, totoBetItem);
        }

        protected void OnDrawClicked(object sender, EventArgs e)
        {
            var item = (ImageButton)sender;
            item.Selected = !item.Selected;

            totoBetItem.IsDrawChecked = item.Selected;

            if (DrawClicked != null) DrawClicked.Invoke(sender, totoBetItem);
        }


        protected void OnSecondClicked(object sender, EventArgs e)
        {
            var item = (ImageButton)sender;
            item.Selected = !item.Selected;

            // Same toggle, copy and raise sequence as the first button, applied to
            // IsSecondChecked.
            totoBetItem.IsSecondChecked = item.Selected;

            if (SecondClicked != null) SecondClicked.Invoke(sender, totoBetItem);
        }
    }
}
