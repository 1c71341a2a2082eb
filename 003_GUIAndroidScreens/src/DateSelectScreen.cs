/*
 * An Android activity that shows a calendar of one month plus a week and returns the day the user
 * picks to its caller as a Unix timestamp under the start-date extra, with Result.Ok. The intent
 * supplies the initial date, an optional end date, and parallel arrays of event timestamps and
 * ids. Each move to another month, by paging or through the month/year dialog, re-initialises the
 * picker with a new window that is capped at the end date.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;

using Core.CoreUtils;

using MonoDroid.TimesSquare;

namespace GUIAndroid.Screens{
	[Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class DateSelectScreen : SlidingMenuActivity{

		CalendarPickerView calendarPicker;
		long[] arrEventDate;
		Dictionary<DateTime, long> dicEventIdDateTime;
		DateTime? maxDate;
		DateTime selectedDate;
		
		protected override void OnCreate(Bundle bundle){

			base.OnCreate(bundle);
			SetContentView(Resource.Layout.DateSelectScreen);
			SetSlidingMenuView(Resource.Layout.LayoutSlidingMenu_Portal);
			CreateSlidingMenu(Resource.String.calcualtedBets);

			selectedDate = Utils.ConvertFromUnixTimestamp(Intent.GetLongExtra(CalendarExtra.StartDateKey, Utils.ConvertToUnixTimestamp(DateTime.Today)));
			arrEventDate = Intent.GetLongArrayExtra(CalendarExtra.EventDatesKey);
			long[] arrEventId = Intent.GetLongArrayExtra(CalendarExtra.EventIdsKey);

			if (arrEventDate != null)
			{
				dicEventIdDateTime = new Dictionary<DateTime, long>();
				for (int i = 0; i < arrEventDate.Count(); i++)
				{
					// Event ids are paired with dates by index, so the id array must be at least
					// as long as the date array; a repeated date makes Dictionary.Add throw.
					dicEventIdDateTime.Add(Utils.ConvertFromUnixTimestamp(arrEventDate[i]), arrEventId[i]);
				}
			}

			// An end-date extra of -1, or a missing one, means there is no upper limit.
			maxDate = (Intent.GetLongExtra(CalendarExtra.EndDateKey,-1) > -1) ? new DateTime?(Utils.ConvertFromUnixTimestamp(Intent.GetLongExtra(CalendarExtra.EndDateKey,-1))) : null;

			calendarPicker = FindViewById<CalendarPickerView>(Resource.Id.calendar_view);

			calendarPicker.OnDateSelected += _calendarPicker_OnDateSelected;

			calendarPicker.OnInvalidDateSelected += delegate(object sender, DateSelectedEventArgs e)
			{
				DateTime invalidDate = e.SelectedDate;
				// A tap the picker rejects is still accepted only when an end date exists, the day
				// is not after it, and either no event dates were passed or the day's timestamp is
				// among them.
				if (maxDate.HasValue && invalidDate <= maxDate.Value)
				{
					if (arrEventDate == null || arrEventDate.Contains(Utils.ConvertToUnixTimestamp(invalidDate)))
					{
						Intent intent = new Intent(this, typeof(DateSelectScreen));
						intent.PutExtra(CalendarExtra.StartDateKey, Utils.ConvertToUnixTimestamp(invalidDate));

						SetResult(Result.Ok, intent);
						Finish();
					}
				}
			};

			DateTime minDate = new DateTime(selectedDate.Year, selectedDate.Month, 1);
			// The window runs from the 1st through seven days past the month's end; for a 30-day
			// month, 1 + 30 + 7 days gives the 8th of the next month.
			DateTime pickerMaxDate = new DateTime(selectedDate.Year, selectedDate.Month, 1).AddDays(DateTime.DaysInMonth(selectedDate.Year, selectedDate.Month) + 7);

			if(maxDate.HasValue){
				if(maxDate.Value < pickerMaxDate) pickerMaxDate = maxDate.Value;
			}

			calendarPicker.Init(minDate, pickerMaxDate, dicEventIdDateTime).WithSelectedDate(selectedDate);

			calendarPicker.OnTitleClicked += calendarPicker_OnTitleClicked;
			calendarPicker.OnMonthChanged += calendarPicker_OnMonthChanged;
			calendarPicker.OnDateSelectable += new DateSelectableHandler(IsDateSelectable);

		}


		void calendarPicker_OnMonthChanged(object sender, CalendarPickerView.ChangeDirectionEnum direction)
		{
			if (direction == CalendarPickerView.ChangeDirectionEnum.Backward)
			{
				// The new month is taken one step from the picker's ActiveMonth, and selectedDate
				// keeps it as the dialog's starting value.
				selectedDate = calendarPicker.ActiveMonth.AddMonths(-1);
			}
			else
			{
				selectedDate = calendarPicker.ActiveMonth.AddMonths(1);
			}

			DateTime minDate = new DateTime(selectedDate.Year, selectedDate.Month, 1);
			DateTime pickerMaxDate = new DateTime(selectedDate.Year, selectedDate.Month, 1).AddDays(DateTime.DaysInMonth(selectedDate.Year, selectedDate.Month) + 7);

			if(maxDate.HasValue){
				if(maxDate.Value < pickerMaxDate) pickerMaxDate = maxDate.Value;
			}

			// Unlike OnCreate, no date is re-selected here.
			calendarPicker.Init(minDate, pickerMaxDate, dicEventIdDateTime);
		}

		void _calendarPicker_OnDateSelected(Object sender, DateSelectedEventArgs e){

			Intent newIntent = new Intent(this, typeof(DateSelectScreen));

			newIntent.PutExtra(CalendarExtra.StartDateKey, Utils.ConvertToUnixTimestamp(e.SelectedDate));
			SetResult(Result.Ok, newIntent);

			Finish();
		}

		void calendarPicker_OnTitleClicked(object sender, EventArgs e)
		{
			MonthYearDialogFragment f = new MonthYearDialogFragment(GetString(Resource.String.month_year_picker_text), selectedDate){ Cancelable = false };
			f.DateSelected += (yearMonthSelectSender, yearMonthSelectEvent) =>
			{
				DateTime pickerMaxDate = new DateTime(yearMonthSelectEvent.Year, yearMonthSelectEvent.Month, 1).AddDays(DateTime.DaysInMonth(yearMonthSelectEvent.Year, yearMonthSelectEvent.Month) + 7);

				if(maxDate.HasValue){
					if(maxDate.Value < pickerMaxDate) pickerMaxDate = maxDate.Value;
				}

				selectedDate = yearMonthSelectEvent;
				// The dialog's returned date becomes the window's start as it is, while the other
				// two paths use the 1st of the month.
				calendarPicker.Init(yearMonthSelectEvent, pickerMaxDate, dicEventIdDateTime);
			};

			f.Show(SupportFragmentManager, "monthDialog");
		}

		bool IsDateSelectable(DateTime date)
		{
			if (!maxDate.HasValue) return true;
			// With event dates present, only exact DateTime keys are selectable, and the end date
			// itself is not checked.
			if (dicEventIdDateTime != null) return dicEventIdDateTime.ContainsKey(date);
			return date <= maxDate.Value;
		}
	}
}
