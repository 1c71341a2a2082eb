/*
 * Three Android activities form a drill-down for bets: selected sport ids lead to a championships
 * list, chosen championships to an events list, and a chosen event to a screen of its bet values.
 * Each activity takes its selection from the saved-state bundle when one is given and from the
 * launching Intent otherwise, and writes it back in OnSaveInstanceState under the same key. On a
 * fresh start with an empty back stack, each reuses a fragment of the right type already held by
 * the fragment manager, or creates one, and shows it with SwitchScreens. Events travel between
 * screens as binary-serialized clones linked to cloned parents. Filter fragments are pushed over
 * the list and dismissed through OnBackPressed whether the filter is changed or canceled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Core;
using Core.BL;
using Core.BL.Managers;
using Core.Utils;
using Serializer = Core.Serializer;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// Declaring these configuration changes lets Android handle rotation, keyboard and screen-size
    /// changes without recreating the activity, so the bundle branch in OnCreate serves other kinds
    /// of recreation.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    public class BetsChampionshipsScreen : CommonFragmentScreen, IFilterableByBeginDate, IChampionshipSelectionListener, IEventSelectionListener
    {
        /// <summary>
        /// One key serves both as the Intent extra and as the saved-state entry.
        /// </summary>
        public static string EXTRA_SPORT_IDS = "EXTRA_SPORT_IDS";
        /// <summary>
        /// Handed unchanged to the championships fragment, and null when the Intent lacks the
        /// extra.
        /// </summary>
        long[] selectedSportIds;
        /// <summary>
        /// Assigned only in OnCreate when the back stack is empty; otherwise it keeps its default
        /// of false.
        /// </summary>
        bool twoColumnMode;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.BetsActivity);
            SetSlidingMenuView(Resource.Layout.BetsActivity_SlidingMenu);
            CreateSlidingMenu(Resource.String.BetsChampionshipsTitle);
            // A non-null bundle means the activity is being recreated, so its saved copy is
            // preferred over the original Intent.
            if (bundle != null)
                selectedSportIds = bundle.GetLongArray(EXTRA_SPORT_IDS);
            else
                selectedSportIds = Intent.GetLongArrayExtra(EXTRA_SPORT_IDS);

            // With back stack entries present, the fragment manager restores the shown fragments
            // itself, so none are added here.
            if (SupportFragmentManager.BackStackEntryCount == 0)
            {
                var leftColumn = FindViewById<View>(Resource.Id.mainFragmentPageHolder);

                // Two-column mode holds only when the layout has a mainFragmentPageHolder view and
                // that view is visible; then nothing is switched in here and ChampionshipSelected
                // later fills the secondary holder.
                twoColumnMode = leftColumn != null && leftColumn.Visibility == ViewStates.Visible;

                if (!twoColumnMode)
                {
                    ChampionshipsFragment fragment = null;
                    // Fragments can be null before any fragment has been added; reusing a found
                    // fragment avoids stacking a second copy.
                    if (SupportFragmentManager.Fragments != null)
                        fragment = SupportFragmentManager.Fragments.FirstOrDefault(a => a is ChampionshipsFragment) as ChampionshipsFragment;
                    if (fragment == null)
                        fragment = ChampionshipsFragment.NewInstance(selectedSportIds);
                    SwitchScreens(fragment, false, true);
                }
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Saves the selection so the bundle branch of OnCreate can read it back after
            // recreation.
            outState.PutLongArray(EXTRA_SPORT_IDS, selectedSportIds);
        }

        void IFilterableByBeginDate.ShowFilterRequested(string[] filterItems, int selectedItem)
        {
            // The filter fragment covers the list, and its outcome returns through OnFilterChanged
            // or OnFilterCanceled.
            var ff = FilterByBeginDateFragment.NewInstance(filterItems, selectedItem);
            SwitchScreens(ff, true, false);
            TriggerAnalyticsEvent(GAService.GAEventCategory.DataFiltering, "Filter Events");
        }

        void IFilterableByBeginDate.OnFilterChanged(int filterCode)
        {
            // Both list screens write the same settings key, so a filter chosen on one also holds
            // on the other; it is committed before the filter fragment is popped.
            SettingsManager.localSettings.PutValue("Events.FilterIndex", filterCode).Commit();
            // Pops the filter fragment and returns to the list below it.
            OnBackPressed();
        }

        void IFilterableByBeginDate.OnFilterCanceled()
        {
            OnBackPressed();
        }

        /// <summary>
        /// In single-column mode a new events-list activity is opened even for an empty selection,
        /// while in two-column mode an empty selection leaves the right pane as it is.
        /// </summary>
        void IChampionshipSelectionListener.ChampionshipSelected(long[] championships_ids)
        {
            if (!twoColumnMode)
            {
                Intent intent = new Intent(this, typeof(BetsEventsListScreen));
                intent.PutExtra(BetsEventsListScreen.EXTRA_CHAMPIONSHIPS, championships_ids);
                StartActivity(intent);

                // The new screen zooms in while the old one gets no exit animation.
                OverridePendingTransition(Resource.Animation.zoomenter, Resource.Animation.noanimation);
            }
            else if (Enumerable.Count(championships_ids) > 0)
            {
                var fragment = BetsEventsListFragment.NewInstance(championships_ids);
                var transaction = SupportFragmentManager.BeginTransaction();
                // The replacement is not added to the back stack, so Back leaves the activity
                // instead of restoring the previous right pane.
                transaction.Replace(Resource.Id.secondaryFragmentPageHolder, fragment);
                transaction.Commit();
            }
        }


        /// <summary>
        /// Clones the event, its championship and that championship's sport type, then links each
        /// clone to its cloned parent, so the serialized payload carries the event with its chain
        /// up to the sport type, apart from the originals.
        /// </summary>
        void IEventSelectionListener.EventSelected(SportEvent sportEvent)
        {
            var newEvent = sportEvent.Clone() as SportEvent;
            var eChamp = (sportEvent.Parent as Championship);

            var etype = (eChamp.Parent as SportType).Clone() as SportType;
            var champ = eChamp.Clone() as Championship;

            etype.Championships.Add(champ.Id, champ);
            champ.Events.Add(newEvent.Id, newEvent);
            // Parent is typed as SportEntity, hence the upcast.
            champ.Parent = (SportEntity)etype;
            newEvent.Parent = (SportEntity)champ;

            Intent intent = new Intent(this, typeof(BetsEventValuesScreen));
            // Intent extras take byte arrays, so the event is sent as bytes that
            // BetsEventValuesScreen.OnCreate deserializes.
            intent.PutExtra(BetsEventValuesScreen.EXTRA_EVENT, Serializer.BinarySerializeObject(newEvent));
            StartActivity(intent);

            OverridePendingTransition(Resource.Animation.zoomenter, Resource.Animation.noanimation);
        }


    }

    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    public class BetsEventsListScreen : CommonFragmentScreen, IFilterableByBeginDate, IEventSelectionListener
    {
        /// <summary>
        /// The key string differs from the constant's name; both the Intent and the saved state use
        /// it.
        /// </summary>
        public const string EXTRA_CHAMPIONSHIPS = "ChampionshipIds";
        long[] selectedChampionshipIds;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.BetsActivity);
            SetSlidingMenuView(Resource.Layout.BetsActivity_SlidingMenu);
            CreateSlidingMenu(Resource.String.BetsEventsListTitle);
            if (bundle != null)
                selectedChampionshipIds = bundle.GetLongArray(EXTRA_CHAMPIONSHIPS);
            else
                selectedChampionshipIds = Intent.GetLongArrayExtra(EXTRA_CHAMPIONSHIPS);

            // Same restore-or-create logic as the championships screen, but with no two-column
            // check, so the events list always goes into the main holder.
            if (SupportFragmentManager.BackStackEntryCount == 0)
            {
                BetsEventsListFragment fragment = null;
                if (SupportFragmentManager.Fragments != null)
                    fragment = SupportFragmentManager.Fragments.FirstOrDefault(a => a is BetsEventsListFragment) as BetsEventsListFragment;
                if (fragment == null)
                    fragment = BetsEventsListFragment.NewInstance(selectedChampionshipIds);
                SwitchScreens(fragment, false, true);
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutLongArray(EXTRA_CHAMPIONSHIPS, selectedChampionshipIds);
        }

        void IFilterableByBeginDate.ShowFilterRequested(string[] filterItems, int selectedItem)
        {
            var ff = FilterByBeginDateFragment.NewInstance(filterItems, selectedItem);
            SwitchScreens(ff, true, false);
            TriggerAnalyticsEvent(GAService.GAEventCategory.DataFiltering, "Filter Events");
        }

        void IFilterableByBeginDate.OnFilterChanged(int filterCode)
        {
            // Writes the same key as the championships screen.
            SettingsManager.localSettings.PutValue("Events.FilterIndex", filterCode).Commit();
            OnBackPressed();
        }

        void IFilterableByBeginDate.OnFilterCanceled()
        {
            OnBackPressed();
        }

        /// <summary>
        /// Same clone-and-relink step as on the championships screen, so the event screen gets the
        /// same payload shape from either path.
        /// </summary>
        void IEventSelectionListener.EventSelected(SportEvent sportEvent)
        {
            var newEvent = sportEvent.Clone() as SportEvent;
            var eChamp = (sportEvent.Parent as Championship);

            var etype = (eChamp.Parent as SportType).Clone() as SportType;
            var champ = eChamp.Clone() as Championship;

            etype.Championships.Add(champ.Id, champ);
            champ.Events.Add(newEvent.Id, newEvent);
            champ.Parent = (SportEntity)etype;
            newEvent.Parent = (SportEntity)champ;

            Intent intent = new Intent(this, typeof(BetsEventValuesScreen));
            intent.PutExtra(BetsEventValuesScreen.EXTRA_EVENT, Serializer.BinarySerializeObject(newEvent));
            StartActivity(intent);

            OverridePendingTransition(Resource.Animation.zoomenter, Resource.Animation.noanimation);
        }
    }

    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    public class BetsEventValuesScreen : CommonFragmentScreen, IFilterableByBetTypes, INavigateToLiveEvent
    {
        /// <summary>
        /// Also used by NavigateTo and by both list screens when they send an event here.
        /// </summary>
        public const string EXTRA_EVENT = "EVENT";
        /// <summary>
        /// A deserialized copy that is independent of the caller's objects.
        /// </summary>
        SportEvent sportEvent;
        /// <summary>
        /// Only OnFilterChanged assigns it here, and it is not written to the saved state.
        /// </summary>
        public long[] selectedVisualGroups;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.SportEventValuesActivity);
            SetSlidingMenuView(Resource.Layout.BetsActivity_SlidingMenu);
            CreateSlidingMenu(Resource.String.BetsEventValuesTitle);

            // Missing or unreadable bytes throw during deserialization; the screen logs the error,
            // finishes, and returns early so no fragment is built around a null event.
            try
            {
                if (bundle != null)
                    sportEvent = Serializer.BinaryDeserializeObject<SportEvent>(bundle.GetByteArray(BetsEventValuesScreen.EXTRA_EVENT));
                else
                    sportEvent = Serializer.BinaryDeserializeObject<SportEvent>(Intent.GetByteArrayExtra(BetsEventValuesScreen.EXTRA_EVENT));
            }
            catch (Exception ex)
            {
                LogAnalyticsException(ex);
                Finish();
                return;
            }

            if (SupportFragmentManager.BackStackEntryCount == 0)
            {
                BetsEventValuesFragment fragment = null;
                if (SupportFragmentManager.Fragments != null)
                    fragment = SupportFragmentManager.Fragments.FirstOrDefault(a => a is BetsEventValuesFragment) as BetsEventValuesFragment;
                if (fragment == null)
                    fragment = BetsEventValuesFragment.NewInstance(sportEvent);
                SwitchScreens(fragment, false, true);
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Only a non-null event is saved, and a failed serialization is logged rather than
            // rethrown, so the saved state may lack the event and the next OnCreate would then
            // finish the screen.
            if (sportEvent != null)
            {
                try
                {
                    outState.PutByteArray(BetsEventValuesScreen.EXTRA_EVENT, Serializer.BinarySerializeObject(sportEvent));
                }
                catch (Exception ex)
                {
                    LogAnalyticsException(ex);
                }
            }
        }

        /// <summary>
        /// vGroups maps each visual group to an id, and selectedItems holds the ids that are
        /// already chosen.
        /// </summary>
        void IFilterableByBetTypes.ShowFilterRequested(Dictionary<VisualGroup, long> vGroups, long[] selectedItems)
        {
            var filter = FilterByBetTypeFragment.NewInstance(vGroups, selectedItems);
            SwitchScreens(filter, true, false);
            TriggerAnalyticsEvent(GAService.GAEventCategory.DataFiltering, "Filter Bet Types");
        }

        void IFilterableByBetTypes.OnFilterChanged(long[] selected)
        {
            // The new selection is stored before the filter fragment is popped.
            selectedVisualGroups = selected;
            OnBackPressed();
        }

        void IFilterableByBetTypes.OnFilterCanceled()
        {
            OnBackPressed();
        }

        /// <summary>
        /// The parameter hides the field, so the event passed in is serialized rather than the one
        /// this screen shows; the live screen reads it under the same EXTRA_EVENT key.
        /// </summary>
        void INavigateToLiveEvent.NavigateTo(SportEvent sportEvent)
        {
            Intent intent = new Intent(this, typeof(LanleZaEventValuesScreen));
            intent.PutExtra(EXTRA_EVENT, Serializer.BinarySerializeObject(sportEvent));
            StartActivity(intent);

            OverridePendingTransition(Resource.Animation.zoomenter, Resource.Animation.noanimation);
        }
    }
}
