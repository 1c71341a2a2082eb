/*
 * Hosts the pre-match scores list with a date filter and a sport-type filter, each opened as a
 * fragment over the list registered under ScoresEventsListFragment.TAG. The availableTypes field
 * merges every sport-type set offered so far and is narrowed to the chosen ids when a filter is
 * confirmed. OnSaveInstanceState writes it out as parallel id and name arrays, which OnCreate
 * rebuilds. The date field keeps the date passed when the picker opened, so a confirmed choice can
 * be compared with it. On each return from a filter, the list's DoNotRefetchData flag is set.
 */
#region Using Directives

using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Widget;
using Core.BL;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace GUIAndroid.Screens
{
	[Activity( Label = "" , ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class ScoresScreen : CommonFragmentScreen , IFilterableBySportTypes , IFilterableByDate
	{
		/// <summary>
		/// Distinct by Id. Stays null until the first sport filter request or a restore from the
		/// bundle.
		/// </summary>
		private SportType[] availableTypes;
		private DateTime date;

		#region Overriden methods

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.ScoresFragment);
			SetSlidingMenuView(Resource.Layout.SlidingMenu);
			CreateSlidingMenu(Resource.String.pre_match_scores);

			if (bundle != null)
			{
				long [] ids = bundle.GetLongArray(BundleConstants.AVAILABLE_SPORT_TYPES_IDS);
				string[] names = bundle.GetStringArray(BundleConstants.AVAILABLE_SPORT_TYPES_NAMES);
				// ids[i] pairs with names[i], so the arrays are used only when both exist and have
				// equal length. Otherwise availableTypes stays null until the next filter request
				// fills it.
				if (ids != null && names != null &&
				     ids.Count() == names.Count())
				{
					var types = new List< SportType >();
					for (int i = 0, n = ids.Length; i < n; i++)
					{
						types.Add( new SportType( ids[i] , names [i] ) );
					}
					availableTypes = types.ToArray();
				}	
			}

			int count = SupportFragmentManager.BackStackEntryCount;
			if (count == 0)
			{
				ScoresEventsListFragment fragment = SupportFragmentManager.FindFragmentByTag(ScoresEventsListFragment.TAG) as ScoresEventsListFragment;
				if (fragment == null)
				{
					// A newly created list starts at today's date.
					fragment = ScoresEventsListFragment.NewInstance(DateTime.Today);
				}
				SwitchScreens(fragment, false, true, ScoresEventsListFragment.TAG);
			}
		}

		protected override void OnClickableTitleClicked(object sender, EventArgs e)
		{
			var items = SupportFragmentManager.Fragments;
			if (items != null)
			{
				var top = items.Last();
				var bySportTypeFragment = top as FilterBySportTypeFragment;
				var dateFragment = top as DateSelectFragment;
				// When the title is tapped while a filter screen is on top, the list is flagged
				// before the base handler runs.
				if (bySportTypeFragment != null || dateFragment != null)
				{
					ScoresEventsListFragment selectedFragment = SupportFragmentManager.FindFragmentByTag(ScoresEventsListFragment.TAG) as ScoresEventsListFragment;
					if (selectedFragment != null)
					{
						selectedFragment.DoNotRefetchData = true;
					}
				}
			}
			
			base.OnClickableTitleClicked(sender, e);
		}
		#endregion

		void IFilterableByDate.ShowFilterRequested(DateTime initial_date , DateTime maxDate )
		{
			var fragment = SupportFragmentManager.FindFragmentByTag( ScoresEventsListFragment . TAG ) as ScoresEventsListFragment ;
			if (fragment != null)
			{
				fragment.DoNotRefetchData = true;
			}
			// Kept so that OnFilterChanged can tell whether the picked date differs from this one.
			date = initial_date;
			SwitchScreens(DateSelectFragment.NewInstance(date, maxDate ), true, false, null);
			TriggerAnalyticsEvent(GAService.GAEventCategory.DataFiltering, "FilterDate");
		}

		void IFilterableByDate.OnFilterChanged(DateTime initial_date)
		{
			var fragment = SupportFragmentManager.FindFragmentByTag( ScoresEventsListFragment . TAG ) as ScoresEventsListFragment ;
			if (fragment != null)
			{
				// Confirming the same day it opened with sets true. Confirming a different day
				// sets false and moves the stored date to it. The date is only stored while the
				// list fragment exists.
				fragment.DoNotRefetchData = initial_date == date;
				fragment.setDate(initial_date);
				date = initial_date;
			}
			
			OnBackPressed();
		}

		void IFilterableByDate.OnFilterCanceled()
		{
			OnBackPressed();
		}

		void IFilterableBySportTypes.ShowFilterRequested(SportType[] availableSportTypes, long[] selectedSportTypes)
		{
			if (availableTypes == null)
			{
				availableTypes = availableSportTypes;
			}
			else
			{
				// Newly offered types come first, and First() keeps the earliest entry per Id, so
				// new entries win. For example, offered {1,2} with stored {2,3} gives {1,2,3},
				// with 1 and 2 taken from the offered array.
				availableTypes = availableSportTypes.Concat( availableTypes )
					.GroupBy(sport => sport.Id)
					.Select(sport => sport.First()).ToArray();
			}
			var fragment = FilterBySportTypeFragment.NewInstance( availableTypes , selectedSportTypes);
			SwitchScreens(fragment, true, false, null);
			TriggerAnalyticsEvent(GAService.GAEventCategory.DataFiltering, "FilterSport");
		}

		void IFilterableBySportTypes.OnFilterChanged(long[] selected)
		{
			var fragment = SupportFragmentManager.FindFragmentByTag(ScoresEventsListFragment.TAG) as ScoresEventsListFragment;
			if (fragment != null)
			{
				fragment.SetFilter(selected);
				fragment.DoNotRefetchData = true;
			}
			// Unselected types are discarded, so the next request offers the current selection
			// merged with whatever the list passes then.
			availableTypes = availableTypes.Where(x => selected.Contains(x.Id)).ToArray();
			OnBackPressed();
		}

		void IFilterableBySportTypes.OnFilterCanceled()
		{
			var fragment = SupportFragmentManager.FindFragmentByTag(ScoresEventsListFragment.TAG) as ScoresEventsListFragment;
			if (fragment != null)
			{
				fragment.DoNotRefetchData = true;
			}
			OnBackPressed();
		}
		protected override void OnResume()
		{
            base.OnResume();
			HighlightItem(MenuItemId.LiveScores);
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			// Nothing is written while availableTypes is null. OnCreate reads the resulting
			// missing arrays as no saved types.
			if (availableTypes != null)
			{
				outState.PutLongArray(BundleConstants.AVAILABLE_SPORT_TYPES_IDS, availableTypes.Select(item => item.Id).ToArray());
				outState.PutStringArray(BundleConstants.AVAILABLE_SPORT_TYPES_NAMES, availableTypes.Select(item => item.Name).ToArray());
			}
		}
	}
}
