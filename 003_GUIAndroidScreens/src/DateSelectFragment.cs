/*
 * Shows a month calendar inside a fragment and reports the day the user picks to the host
 * activity, which must implement IFilterableByDate. NewInstance puts the start date, the upper
 * limit and optional per-day item counts into the Arguments bundle. OnSaveInstanceState writes
 * them back under the same keys, so a recreated view reads them from saved state instead.
 * OnViewCreated rebuilds these values, initialises the calendar with a window from the first of a
 * month to a week past its end, capped at maxDate, and wires the calendar events. The month arrows
 * and the month-year dialog both re-run Init with such a window and update initialDate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Core;
using Core.CoreUtils;
using Core.Utils;
using Serializer = Core.Serializer;
using Utils = Core.CoreUtils.Utils;


using MonoDroid.TimesSquare;

using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace GUIAndroid.Screens
{
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.ScreenSize
      | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]
    public class DateSelectFragment : Fragment
    {
        /// <summary>
        /// Bundle keys shared by NewInstance's Arguments and OnSaveInstanceState, so OnViewCreated
        /// reads both sources the same way. Dates are stored as binary-serialised bytes and item
        /// days as Unix timestamps.
        /// </summary>
        public const string EXTRA_INITIAL_DATE = "INITIAL_DATE";
        public const string EXTRA_MAX_DATE = "MAX_DATE";
        public const string EXTRA_ITEMS_DATES = "ITEMS_DATES";
        public const string EXTRA_ITEMS_COUNT = "ITEMS_COUNT";

        CalendarPickerView calendar;
        /// <summary>
        /// Maps a day to its item count. It stays null unless both item arrays were supplied with
        /// equal length, and when it is set its keys decide which days are selectable.
        /// </summary>
        public Dictionary<DateTime, long> itemsCount;
        DateTime? maxDate;
        DateTime initialDate;

        public static DateSelectFragment NewInstance(DateTime initialDate, DateTime maxDate)
        {
            var fragment = new DateSelectFragment() { Arguments = new Bundle() };
            fragment.Arguments.PutByteArray(EXTRA_INITIAL_DATE, Serializer.BinarySerializeObject(initialDate));
            fragment.Arguments.PutByteArray(EXTRA_MAX_DATE, Serializer.BinarySerializeObject(maxDate));

            return fragment;
        }

        /// <summary>
        /// Adds parallel arrays on top of the two-date overload: items_dates[i] is the Unix
        /// timestamp of the day whose count is items_count[i].
        /// </summary>
        public static DateSelectFragment NewInstance(DateTime initial_date, DateTime max_date, long[] items_dates, int[] items_count)
        {
            DateSelectFragment fragment = NewInstance(initial_date, max_date);
            fragment.Arguments.PutLongArray(EXTRA_ITEMS_DATES, items_dates);
            fragment.Arguments.PutIntArray(EXTRA_ITEMS_COUNT, items_count);

            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_date_select, container, false);

            return view;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            if (itemsCount != null)
            {
                // Both arrays come from enumerating the same unmodified dictionary, so their
                // orders match and index i still pairs a date with its count.
                outState.PutLongArray(EXTRA_ITEMS_DATES, itemsCount.Select(x => x.Key.ConvertToUnixTimestamp()).ToArray());
                outState.PutIntArray(EXTRA_ITEMS_COUNT, itemsCount.Select(x => (int)x.Value).ToArray());
            }
            outState.PutByteArray(EXTRA_INITIAL_DATE, Serializer.BinarySerializeObject(initialDate));
            outState.PutByteArray(EXTRA_MAX_DATE, Serializer.BinarySerializeObject(maxDate));
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Saved state takes precedence over Arguments because it holds initialDate as moved by
            // month navigation, so a recreated view reopens on the month last shown.
            if (savedInstanceState != null)
            {
                initialDate = Serializer.BinaryDeserializeObject<DateTime>(savedInstanceState.GetByteArray(EXTRA_INITIAL_DATE));
                var itemsdates = savedInstanceState.GetLongArray(EXTRA_ITEMS_DATES);
                var itemsvalues = savedInstanceState.GetIntArray(EXTRA_ITEMS_COUNT);
                maxDate = Serializer.BinaryDeserializeObject<DateTime>(savedInstanceState.GetByteArray(EXTRA_MAX_DATE));

                // Missing or mismatched arrays leave itemsCount null, which makes every day up to
                // maxDate selectable. A repeated timestamp would make Dictionary.Add throw.
                if (itemsdates != null && itemsvalues != null && itemsdates.Count() == itemsvalues.Count())
                {
                    itemsCount = new Dictionary<DateTime, long>();
                    for (int i = 0; i < itemsdates.Count(); i++)
                        itemsCount.Add(Utils.ConvertFromUnixTimestamp(itemsdates[i]), itemsvalues[i]);
                }
            }
            else
            {
                initialDate = Serializer.BinaryDeserializeObject<DateTime>(Arguments.GetByteArray(EXTRA_INITIAL_DATE));
                var itemsdates = Arguments.GetLongArray(EXTRA_ITEMS_DATES);
                var itemsvalues = Arguments.GetIntArray(EXTRA_ITEMS_COUNT);
                maxDate = Serializer.BinaryDeserializeObject<DateTime>(Arguments.GetByteArray(EXTRA_MAX_DATE));

                if (itemsdates != null && itemsvalues != null && itemsdates.Count() == itemsvalues.Count())
                {
                    itemsCount = new Dictionary<DateTime, long>();
                    for (int i = 0; i < itemsdates.Count(); i++)
                        itemsCount.Add(Utils.ConvertFromUnixTimestamp(itemsdates[i]), itemsvalues[i]);
                }
            }

            calendar = view.FindViewById<CalendarPickerView>(Resource.Id.calendar_view);
            calendar.OnDateSelected += Calendar_OnDateSelected;
            calendar.OnInvalidDateSelected += Calendar_OnInvalidDateSelected;

            // Despite its name, minDate is the end of the range passed to Init. For 15 March 2020,
            // d is 1 March, and 1 March plus 31 + 7 days gives 8 April.
            DateTime d = new DateTime(initialDate.Year, initialDate.Month, 1);
            DateTime minDate = d.AddDays(DateTime.DaysInMonth(initialDate.Year, initialDate.Month) + 7);

            // An earlier limit cuts the window short: with maxDate on 20 March, the range above
            // ends on 20 March instead of 8 April.
            if (maxDate != null && maxDate.Value < minDate)
                minDate = maxDate.Value;

            DateTime activeMonth = new DateTime(initialDate.Year, initialDate.Month, 1);

            calendar
                .Init(activeMonth, minDate, itemsCount)
                .WithSelectedDate(initialDate);

            calendar.OnTitleClicked += Calendar_OnTitleClicked;
            // The handler works out the target month from ActiveMonth and the arrow direction. It
            // then calls Init itself with the same week-past-month-end window, capped at maxDate.
            calendar.OnMonthChanged += (sender, a) =>
            {
                var date = calendar.ActiveMonth;
                if (a == CalendarPickerView.ChangeDirectionEnum.Right)
                {
                    date = date.AddMonths(1);
                }
                else
                {
                    date = date.AddMonths(-1);
                }

                DateTime firstDate = new DateTime(date.Year, date.Month, 1);
                DateTime lastDate = firstDate.AddDays(DateTime.DaysInMonth(date.Year, date.Month) + 7);

                if (this.maxDate != null)
                {
                    if (this.maxDate.Value < lastDate)
                        lastDate = this.maxDate.Value;
                }

                // A month that begins at or after maxDate has no day to show: the calendar stays on its month.
                if (lastDate <= firstDate)
                    return;

                // Recording the new month lets the title dialog and a later save start from it.
                initialDate = date;

                calendar.Init(firstDate, lastDate, itemsCount);
            };
            calendar.OnDateSelectable += IsDateSelectable;
        }

        /// <summary>
        /// Forwards the picked day to the host; the cast relies on the check in OnAttach.
        /// </summary>
        void Calendar_OnDateSelected(object sender, DateSelectedEventArgs e)
        {
            ((Activity as IFilterableByDate)).OnFilterChanged(e.SelectedDate);
        }

        /// <summary>
        /// A day the calendar rejected is still forwarded if it falls on or before maxDate and,
        /// when counts exist, has an entry in them. With no maxDate nothing is forwarded.
        /// </summary>
        void Calendar_OnInvalidDateSelected(object sender, DateSelectedEventArgs e)
        {
            var date = e.SelectedDate;
            if (maxDate == null || date > maxDate.Value)
                return;
            if (itemsCount != null && !itemsCount.ContainsKey(e.SelectedDate))
                return;
            ((Activity as IFilterableByDate)).OnFilterChanged(e.SelectedDate);
        }

        void Calendar_OnTitleClicked(object sender, EventArgs e)
        {
            // The dialog starts on initialDate, which the month handlers keep on the shown month.
            // Cancelable false stops a back press or an outside touch from dismissing it.
            var dlg = new MonthYearDialogFragment(GetString(Resource.String.month_year_title), initialDate) { Cancelable = false };
            dlg.DateSelected += Dlg_DateSelected;
            dlg.Show(Activity.SupportFragmentManager, "month_year_dialog");
        }

        /// <summary>
        /// Without maxDate every day is selectable. With counts, only days present in itemsCount
        /// are selectable, whatever maxDate is. Otherwise days up to and including maxDate are.
        /// </summary>
        bool IsDateSelectable(DateTime d)
        {
            if (maxDate == null)
                return true;

            if (itemsCount != null)
                return itemsCount.ContainsKey(d);

            return d <= maxDate.Value;
        }

        void Dlg_DateSelected(object sender, DateTime e)
        {
            DateTime minDate = new DateTime(e.Year, e.Month, 1);
            // Here the local maxDate is the window end, while this.maxDate is the field limit.
            // Picking June 2021 gives a window from 1 June to 8 July, that is 1 June plus 30 + 7
            // days.
            DateTime maxDate = minDate.AddDays(DateTime.DaysInMonth(e.Year, e.Month) + 7);

            if (this.maxDate != null)
            {
                if (this.maxDate.Value < maxDate)
                    maxDate = this.maxDate.Value;
            }

            // As for the arrows, a month after maxDate leaves the calendar on its month.
            if (maxDate <= e)
                return;

            // The picked value itself is stored, so the dialog reopens on it next time.
            initialDate = e;

            // The first of the picked month becomes the active month.
            calendar.Init(minDate, maxDate, itemsCount);
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // Failing here when the host lacks IFilterableByDate keeps the casts in the selection
            // handlers from yielding null.
            if (!(context is IFilterableByDate))
                throw new NotImplementedException("DateSelectionFragment must be attached to Activity implement IFilterableByDate");
        }
    }
}
