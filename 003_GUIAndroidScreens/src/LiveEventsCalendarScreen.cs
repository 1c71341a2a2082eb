/*
 * Activity that hosts the live events calendar and the sport-type filter screen. On a fresh start
 * it shows an EventsListCalendarFragment as the root screen, reusing one already registered under
 * the class-name tag. As IFilterableBySportTypes it opens the filter fragment on request and logs
 * an analytics event. It passes a confirmed selection to the calendar fragment, then goes back to
 * it.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Core;
using Core.BL;
using Core.Utils;
using GUIAndroid.Screens;

namespace GUIAndroid.Screens
{
    [Activity(ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize, Label = "")]
    public class LiveEventsCalendarScreen : CommonFragmentScreen, IFilterableBySportTypes
    {
        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate(bundle);
            
            this.SetContentView(Resource.Layout.LiveEventsCalendarScreenLayout);
            
            this.SetSlidingMenuView(Resource.Layout.SlidingMenu);
            
            this.CreateSlidingMenu(Resource.String.live_calendar);
            
            EventsListCalendarFragment fragment = null;
            
            // A non-empty back stack means the fragments were restored with the activity, so
            // adding the root again would duplicate it.
            if (this.SupportFragmentManager.BackStackEntryCount == 0)
            {
                fragment = this.SupportFragmentManager.FindFragmentByTag(typeof(EventsListCalendarFragment).ToString()) as EventsListCalendarFragment;
                
                if (fragment == null)
                {
                    fragment = new EventsListCalendarFragment();
                }
                
                this.SwitchScreens(fragment, animated: true, isRoot: true, tag: typeof(EventsListCalendarFragment).ToString());
            }
        }

        #region Обработка события: пользователь запросил фильтр

        void IFilterableBySportTypes.ShowFilterRequested (SportType[] availableSportTypes, long[] selectedIds)
        {
            var fragment = FilterBySportTypeFragment.NewInstance(availableSportTypes, selectedIds);
            // Added as a non-root screen with no tag, so going back returns to the calendar list.
            this.SwitchScreens(fragment, true, false, null);

            this.TriggerAnalyticsEvent(GAService.GAEventCategory.DataFiltering, GAService.GAEventAction.FilterEvents);
        }

        #region Обработка события: пользователь изменил значения фильтра

        void IFilterableBySportTypes.OnFilterChanged (long[] selected)
        {
            // Looked up by the same tag used in OnCreate; if it is not found, the selection is
            // dropped but the filter screen still closes.
            var fragment = this.SupportFragmentManager.FindFragmentByTag(typeof(EventsListCalendarFragment).ToString()) as EventsListCalendarFragment;

            if (fragment != null)
            {
                fragment.SetFilter(selected);
            }
            // Going back removes the filter fragment and shows the calendar again.
            this.OnBackPressed();
        }

        #endregion

        #region Обработка события: пользователь не изменил значения фильтра

        void IFilterableBySportTypes.OnFilterCanceled ()
        {
            // Cancel leaves the calendar fragment's filter unchanged and only closes the filter
            // screen.
            this.OnBackPressed();
        }

        #endregion

        #endregion
        
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            this.MenuInflater.Inflate(Resource.Menu.LiveEventsCalendarMenu, menu);
            
            return base.OnCreateOptionsMenu(menu);
        }
    }
}
