/*
 * Hosts the live scores list in an activity with a sliding menu and runs the sport-type filter
 * flow. A filter request opens a FilterBySportTypeFragment over the list. A confirmed selection is
 * handed to the list fragment, found by its tag, before OnBackPressed is called. The list fragment
 * is added only while the back stack is empty.
 */
#region Using Directives

using Android.App;
using Android.Content.PM;
using Android.OS;
using Core.BL;

#endregion

namespace GUIAndroid.Screens
{
	[Activity( Label = "" , ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class LiveScoresScreen : CommonFragmentScreen, IFilterableBySportTypes
	{
		#region Overriden methods
		protected override void OnCreate(Bundle bundle)
		{
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.LiveScoresFragment);
            SetSlidingMenuView(Resource.Layout.SlidingMenu);
            CreateSlidingMenu(Resource.String.live_scores);

            // A non-empty back stack means the fragment manager already holds screens, so the list
            // is not added a second time.
            int count = SupportFragmentManager.BackStackEntryCount;
            if (count == 0)
            {
                 // Reusing an instance found by tag avoids creating a second list when one is
                 // already registered under that tag.
                 LiveScoresEventsListFragment fragment = SupportFragmentManager.FindFragmentByTag(LiveScoresEventsListFragment.TAG) as LiveScoresEventsListFragment;
                 if (fragment == null)
                 {
                     fragment = new LiveScoresEventsListFragment();
                 }
                 SwitchScreens(fragment, false, true, LiveScoresEventsListFragment.TAG);
            }
		}
		#endregion

		void IFilterableBySportTypes.ShowFilterRequested( SportType[] availableSportTypes, long[] selectedIds)
		{
			var fragment = FilterBySportTypeFragment .NewInstance(availableSportTypes, selectedIds );
			SwitchScreens( fragment , true , false , null );
			TriggerAnalyticsEvent( GAService . GAEventCategory .DataFiltering , "FilterSport" );
		}

		void IFilterableBySportTypes.OnFilterChanged(long[] selected)
		{
			// If no list fragment is attached, the selection is dropped but OnBackPressed is still
			// called.
			var fragment = SupportFragmentManager.FindFragmentByTag(LiveScoresEventsListFragment.TAG) as LiveScoresEventsListFragment;
			if (fragment != null)
			{
				fragment.SetFilter( selected );
			}
			OnBackPressed();
		}

		void IFilterableBySportTypes.OnFilterCanceled()
		{
			OnBackPressed();
		}

		protected override void OnResume()
		{
            base.OnResume();
			HighlightItem(MenuItemId.LiveScores);
		}
	}
}
