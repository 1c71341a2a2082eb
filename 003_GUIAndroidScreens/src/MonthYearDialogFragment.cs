/*
 * Shows a dialog with a month picker and a year picker, and raises DateSelected with the first day
 * of the chosen month when the positive button is pressed. The constructor stores the title and
 * date in the fragment's Arguments bundle, and OnCreateDialog reads them back from that bundle
 * before building the pickers. This lets the values survive the fragment being re-created through
 * its parameterless constructor. A listener on the month picker shifts the year when the month
 * rolls over between December and January.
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

namespace GUIAndroid.Screens
{
    public class MonthYearDialogFragment : Android.Support.V4.App.DialogFragment
    {
        private NumberPicker monthPicker;
        private NumberPicker yearPicker;
        private string mTitle;
        // Fields
        private AlertDialog alertDialog;
        private DateTime time;
        /// <summary>
        /// Starts with an empty delegate, so the positive button can raise the event even when
        /// nothing has subscribed.
        /// </summary>
        public event EventHandler<DateTime> DateSelected = delegate { };

        public MonthYearDialogFragment()
        {
        }

        public MonthYearDialogFragment(string title, DateTime initialDate)
        {
            this.mTitle = title;
            this.time = initialDate;
            var args = new Bundle();
            args.PutString("title", title);
            // The date is stored as its tick count and rebuilt with new DateTime(ticks) in
            // OnCreateDialog, which gives a value of Kind Unspecified.
            args.PutLong("time", initialDate.Ticks);
            this.Arguments = args;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            if (this.Arguments != null)
            {
                this.mTitle = this.Arguments.GetString("title");
                this.time = new DateTime(this.Arguments.GetLong("time"));
            }
            var view = this.Activity.LayoutInflater.Inflate(Resource.Layout.month_year_picker, null);

            List<String> months;
            months = new List<string>();

            // Month names come from a fixed 1970 date formatted with "MMMM" in the current
            // culture. Entry 0 is shown for picker value 1, so picker values stay equal to
            // calendar month numbers.
            for (int month = 1; month <= 12; month++)
                months.Add(new DateTime(1970, month, 1).ToString("MMMM"));

            this.monthPicker =(NumberPicker)view.FindViewById(Resource.Id.monthPicker);

            monthPicker.MinValue = 1;
            monthPicker.MaxValue = 12;

            monthPicker.SetDisplayedValues(months.ToArray());

            this.monthPicker.Value = this.time.Month;
            this.yearPicker = (NumberPicker)view.FindViewById(Resource.Id.yearPicker);
            this.yearPicker.MinValue = 1000;
            this.yearPicker.MaxValue = 3000;

            this.yearPicker.Value = this.time.Year;

            var dialog = new AlertDialog.Builder(this.Activity)
                    .SetTitle(this.mTitle)
                    .SetPositiveButton(this.GetString(Resource.String.select), delegate(object sender, DialogClickEventArgs args)
                    {
                        // The day is always 1, so only the month and year of the selection are
                        // passed on.
                        this.DateSelected(this, new DateTime(yearPicker.Value, monthPicker.Value, 1));
                        this.Dismiss();
                    })
                    .SetNegativeButton(this.GetString(Resource.String.cancel), delegate(object sender, DialogClickEventArgs args)
                    {
                        this.Dismiss();
                    })
                    .SetView(view);

            monthPicker.ValueChanged += (sender, args) =>
                    {
                        if ((args.OldVal == 12) && (args.NewVal == 1)) {//Setting year exceed issue when both picker jumping from 12 to 1
                            yearPicker.Value = yearPicker.Value + 1;
                        }

                        if ((args.OldVal == 1) && (args.NewVal == 12)) {//Setting year exceed issue when both picker jumping from 1 to 12
                            yearPicker.Value = yearPicker.Value - 1;
                        }
                    };

            this.alertDialog = dialog.Create();

            return this.alertDialog;
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
