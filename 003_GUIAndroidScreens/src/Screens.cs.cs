/*
 * Hosts sport type selection inside a sliding-menu layout and chooses between a phone flow and a
 * tablet flow. The choice depends on whether the conteneurActivity container exists and is
 * visible. On phones, choosing sports opens BetsChampionshipsScreen. On tablets, a
 * ChampionshipsFragment is placed in that container, and choosing championships from it opens the
 * same screen. It also shows a begin-date filter screen, saves the chosen filter code to local
 * settings and goes back.
 */
using System;
using System.Linq;
using System.Text;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// The orientation, screen size and keyboard changes listed here are handled by the running
    /// activity rather than by recreating it.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class BetsSportTypesScreen : CommonFragmentScreen, IFilterableByBeginDate, ISportSelectionListener, IChampionshipSelectionListener
    {
        bool mIsTablet;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            
                SetContentView(Resource.Layout.LayoutWhithDrawer);
                SetSlidingMenuView(Resource.Layout.sportBetsLayout);
                CreateSlidingMenu(Resource.String.BetsSportTypesTitle);
                
                // With fragments already on the back stack, setup stops here, so mIsTablet keeps
                // its default of false on this path.
                if (SupportFragmentManager.BackStackEntryCount > 0)
                    return;

               
                var viewChampContainer = FindViewById<View>(Resource.Id.conteneurActivity);
                mIsTablet = viewChampContainer != null && viewChampContainer.Visibility == ViewStates.Visible;
                if (mIsTablet)
                    return;

            // An existing fragment with the tag is reused so that no second copy is created. The
            // tag passed to SwitchScreens is what lets this lookup find it.
            var main = SupportFragmentManager.FindFragmentByTag("MAIN_FRAGMENT") as SportTypesFragment;
            if (main == null)
                main = new SportTypesFragment();

            SwitchScreens(main, false, true, "MAIN_FRAGMENT");
        }

        #region ISportFilterable
        void IFilterableByBeginDate.ShowFilterRequested(string[] filterItems, int selectedItem)
        {
            var fragment = FilterByBeginDateFragment.NewInstance(filterItems, selectedItem);
            SwitchScreens(fragment, true);

            TriggerAnalyticsEvent(GAService.GAEventCategory.DataFiltering, Resources.GetString(Resource.String.cm_filter_by_date_title));
        }

        void IFilterableByBeginDate.OnFilterChanged(int filterCode)
        {
            // The filter code is committed before going back, so the saved value is already in
            // settings when the previous screen shows again.
            Core.BL.Managers.SettingsManager.localSettings.PutValue(Constants.CURRENT_BETS_FILTER_TYPE, filterCode).Commit();
            OnBackPressed();

        }

        void IFilterableByBeginDate.OnFilterCanceled()
        {
            OnBackPressed();

        }

        #endregion ISportFilterable
        #region ISportSelectionListener
        void ISportSelectionListener.SportTypeSelected(long[] sport_type_ids)
        {
            // The phone path passes the ids under Constants.DATA, while ChampionshipSelected uses
            // EXTRA_SPORT_IDS. It also launches even when the array is empty.
            if (!mIsTablet)
            {
                var ind = new Intent(this, typeof(BetsChampionshipsScreen));
                ind.PutExtra(Constants.DATA, sport_type_ids);
                StartActivity(ind);
                OverridePendingTransition(Resource.Animation.slideInDown, Resource.Animation.slideOutUp);
                return;
            }

            if (sport_type_ids.Count() <= 0)
                return;

            var champFragment = SupportFragmentManager.FindFragmentById(Resource.Id.conteneurActivity) as ChampionshipsFragment;
            // The != check compares array references, so a new array holding the same ids still
            // replaces the fragment.
            if (champFragment == null || champFragment.SportTypeIds != sport_type_ids)
            {
                champFragment = ChampionshipsFragment.NewInstance(sport_type_ids);
                var trans = SupportFragmentManager.BeginTransaction();
                // ChampionshipSelected looks up this tag, so the two must stay the same.
                trans.Replace(Resource.Id.conteneurActivity, champFragment, "CHAMP_FRAGMENT");
                trans.Commit();
            }
        }

        #endregion

        #region IChampionshipSelectionListener
        void IChampionshipSelectionListener.ChampionshipSelected(long[] championships_ids)
        {
            var champFragment = SupportFragmentManager.FindFragmentByTag("CHAMP_FRAGMENT") as ChampionshipsFragment;
            // When no fragment carries that tag, as on the phone path, the selection is ignored.
            if (champFragment == null)
                return;
         
            
            var ind = new Intent(this, typeof(BetsChampionshipsScreen));
            ind.PutExtra(BetsChampionshipsScreen.EXTRA_SPORT_IDS, champFragment.GetSportIds(championships_ids));

            StartActivity(ind);
            OverridePendingTransition(Resource.Animation.slideInDown, Resource.Animation.slideOutUp);
        }
        #endregion
    }
}
