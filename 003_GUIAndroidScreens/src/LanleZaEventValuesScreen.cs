/*
 * Deserializes a sport event passed in the launching intent and shows it in an event-values
 * fragment, reusing one that already exists when possible. The activity also hosts a bet-type
 * filter fragment: a confirmed selection stores the chosen visual group ids, and both confirm and
 * cancel leave the filter through back navigation. If the event cannot be read, the activity logs
 * the error and closes before any fragment is added.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Core.BL;
using Core.Utils;
using GUIAndroid.Screens;
using System.Collections.Generic;
using System.Linq;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// Listing orientation and screen-size changes keeps the activity from being recreated when the
    /// device rotates.
    /// </summary>
    [Activity(
        Label = "",
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation
        | Android.Content.PM.ConfigChanges.ScreenSize
        )]

    public class LanleZaEventValuesScreen : CommonFragmentScreen, IFilterableByBetTypes
    {
        SportEvent sportEvent;
        public const string EXRTA_EVENT = "EVENT";

        /// <summary>
        /// Stays null until the filter is confirmed at least once.
        /// </summary>
        public long[] selectedVisualGroups = null;

        public SportEvent SportEvent { get { return sportEvent; } }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.CommonLayout);
            SetSlidingMenuView(Resource.Layout.LanleZaEventValuesMenu);
            CreateSlidingMenu(Resource.String.LanleZaEventValuesTitle);

            try
            {
                // A missing or unreadable extra lands in the catch block, which closes the screen
                // instead of showing an empty event.
                sportEvent = Serializer.BinaryDeserializeObject<SportEvent>(Intent.GetByteArrayExtra(EXRTA_EVENT));
            }
            catch (System.Exception e)
            {
                LogAnalyticsException(e);
                this.Finish();
                return;
            }

            // Entries already on the back stack mean fragments are in place, so nothing new is
            // added.
            if (this.SupportFragmentManager.BackStackEntryCount > 0)
                return;

            LanleZaEventValuesFragment eventValuesFragment = null;

            if (this.SupportFragmentManager.Fragments != null)
                eventValuesFragment = this.SupportFragmentManager.Fragments.FirstOrDefault(f => f is LanleZaEventValuesFragment) as LanleZaEventValuesFragment;

            if (eventValuesFragment == null)
                eventValuesFragment = LanleZaEventValuesFragment.NewInstance(this.sportEvent);

            this.SwitchScreens(eventValuesFragment, false, true);
        }

        void IFilterableByBetTypes.ShowFilterRequested(Dictionary<VisualGroup, long> vGroups, long[] selectedItems)
        {
            FilterByBetTypeFragment fragment = FilterByBetTypeFragment.NewInstance(vGroups, selectedItems);
            SwitchScreens(fragment, true, false);
            TriggerAnalyticsEvent(GAService.GAEventCategory.DataFiltering, GetString(Resource.String.SelectionMenu));
        }

        void IFilterableByBetTypes.OnFilterChanged(long[] selected)
        {
            // Stored before going back, so the selection is already set when the filter fragment
            // is removed.
            this.selectedVisualGroups = selected;
            OnBackPressed();
        }

        void IFilterableByBetTypes.OnFilterCanceled()
        {
            OnBackPressed();
        }
    }
}
