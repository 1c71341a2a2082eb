// Stand-in for MonoDroid.TimesSquare's CalendarPickerView: a month of days between a first and a last date. The view
// shows a title (tapping it raises OnTitleClicked), "<" and ">" to change month (OnMonthChanged), and one cell per
// day; tapping a day that is in range and selectable raises OnDateSelected, any other day OnInvalidDateSelected.
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace MonoDroid.TimesSquare
{
	public delegate bool DateSelectableHandler(DateTime date);

	public class DateSelectedEventArgs : EventArgs
	{
		public DateSelectedEventArgs(DateTime date) { SelectedDate = date; }
		public DateTime SelectedDate { get; }
	}

	public class CalendarPickerView : LinearLayout
	{
		public enum ChangeDirectionEnum { Backward, Right }

		DateTime minDate, maxDate;
		DateTime? selected;
		IDictionary<DateTime, long> counts;

		public CalendarPickerView(Context context) : base(context) { }
		public CalendarPickerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler<DateSelectedEventArgs> OnDateSelected;
		public event EventHandler<DateSelectedEventArgs> OnInvalidDateSelected;
		public event EventHandler OnTitleClicked;
		public event EventHandler<ChangeDirectionEnum> OnMonthChanged;
		public event DateSelectableHandler OnDateSelectable;

		/// <summary>The month shown: the month of the first date of the range.</summary>
		public DateTime ActiveMonth => new DateTime(minDate.Year, minDate.Month, 1);

		public DateTime? SelectedDate => selected;

		/// <summary>Shows the days from minDate up to (not including) maxDate; counts, when given, are the items of each day.</summary>
		public FluentInitializer Init(DateTime minDate, DateTime maxDate, IDictionary<DateTime, long> counts = null)
		{
			if (maxDate <= minDate)
				throw new ArgumentException("minDate must be before maxDate");
			this.minDate = minDate.Date;
			this.maxDate = maxDate.Date;
			this.counts = counts;
			selected = null;
			Build();
			return new FluentInitializer(this);
		}

		bool Selectable(DateTime day)
		{
			if (day < minDate || day >= maxDate)
				return false;
			var handler = OnDateSelectable;
			return handler == null || handler(day);
		}

		void Build()
		{
			RemoveAllViews();
			var culture = CultureInfo.CurrentCulture;
			var title = new TextView(Context) { Text = ActiveMonth.ToString("MMMM yyyy", culture) };
			title.Click += (s, e) => OnTitleClicked?.Invoke(this, EventArgs.Empty);
			AddView(title);
			var back = new Button(Context) { Text = "<" };
			back.Click += (s, e) => OnMonthChanged?.Invoke(this, ChangeDirectionEnum.Backward);
			AddView(back);
			var next = new Button(Context) { Text = ">" };
			next.Click += (s, e) => OnMonthChanged?.Invoke(this, ChangeDirectionEnum.Right);
			AddView(next);
			for (var day = minDate; day < maxDate; day = day.AddDays(1))
			{
				var d = day;
				var text = d.Month == ActiveMonth.Month ? d.Day.ToString() : d.ToString("d MMM", culture);
				if (counts != null && counts.TryGetValue(d, out var n))
					text += " (" + n + ")";
				AddView(new DayCell(Context, () => Tap(d)) { Text = text, Enabled = Selectable(d), Selected = selected == d });
			}
		}

		void Tap(DateTime day)
		{
			if (Selectable(day))
			{
				selected = day;
				Build();
				OnDateSelected?.Invoke(this, new DateSelectedEventArgs(day));
			}
			else
				OnInvalidDateSelected?.Invoke(this, new DateSelectedEventArgs(day));
		}

		/// <summary>A day: shown disabled when it can't be selected, yet a tap on it still reaches the picker.</summary>
		sealed class DayCell : TextView
		{
			readonly Action tapped;

			public DayCell(Context context, Action tapped) : base(context) { this.tapped = tapped; }

			public override bool PerformClick()
			{
				tapped();
				return true;
			}
		}

		public class FluentInitializer
		{
			readonly CalendarPickerView view;

			internal FluentInitializer(CalendarPickerView view) { this.view = view; }

			public FluentInitializer WithSelectedDate(DateTime date)
			{
				if (date.Date >= view.minDate && date.Date < view.maxDate)
				{
					view.selected = date.Date;
					view.Build();
				}
				return this;
			}
		}
	}
}
