/*
 * Drives a two-step live event picker. A sport type fragment passes the chosen sport type ids to
 * an event list fragment, and a chosen event id is resolved to its event and opened in a separate
 * activity. The screen swaps fragments itself, replacing the content container and either clearing
 * or extending the back stack.
 */
using System;
using System.Linq;
using Android.Content.PM;
using Android.Views;
using Android.Support.V4.App;
using Android.OS;
using Android.App;

namespace GUIAndroid.Screens
{
    [Activity(
        Label = "",
        ConfigurationChanges =
            ConfigChanges.KeyboardHidden
            | ConfigChanges.Orientation
            | ConfigChanges.ScreenSize
    )]
    public class LanleZaScreen : SlidingMenuActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.LanleZa_Content);
            SetSlidingMenuView(Resource.Layout.Screen_SlidingMenu);
            CreateSlidingMenu(Resource.String.LanleZa);

            if (this.SupportFragmentManager.BackStackEntryCount == 0)
                SwitchScreens(new LiveSportTypeSelectFragment() { SportTypeSelected = DisplayEventSelectFragment }, false, true);
        }

        private void DisplayEventSelectFragment(long[] sportTypes)
        {
            var eventSelectFragment = LiveEventSelectFragment.NewInstance(sportTypes);
            eventSelectFragment.LiveEventSelected = EventSelected;
            // This is not a root, so the transaction goes on the back stack and Back returns to
            // the sport type list.
            SwitchScreens(eventSelectFragment, false, false);
        }

        private void EventSelected (long eventId)
        {
            // The chosen event opens in its screen, as the live events list opens its events.
            Core.BL.SportEvent sportEvent = SupportFragmentManager.Fragments.OfType<LiveEventSelectFragment>().Select(f => f.GetEvent(eventId)).FirstOrDefault(e => e != null);
            // The event comes from the first event list fragment that knows the id; if none does,
            // nothing opens.
            if (sportEvent == null)
                return;
            Android.Content.Intent newIntent = new Android.Content.Intent(this, typeof(LanleZaEventValuesScreen));
            // The event reaches the next activity as a binary-serialized extra.
            newIntent.PutExtra(LanleZaEventValuesScreen.EXRTA_EVENT, Core.Serializer.BinarySerializeObject(sportEvent));
            this.StartActivity(newIntent);
            this.OverridePendingTransition(Resource.Animation.activity_enter, Resource.Animation.activity_exit);
        }

        public int SwitchScreens(Android.Support.V4.App.Fragment fragment, bool animated = true, bool isRoot = false)
        {
            Android.Support.V4.App.FragmentTransaction ft = SupportFragmentManager.BeginTransaction();
            if (animated)
            {
                int enterAnimation;
                int exitAnimation;
                GetAnimations(fragment, out enterAnimation, out exitAnimation);
                ft.SetCustomAnimations(enterAnimation, exitAnimation);
            }
            ft.Replace(Resource.Id.FragmentContent, fragment);
            // For a root fragment, the existing entries are popped before this transaction
            // commits, and the transaction itself is not added, so nothing is left to pop back to.
            if (isRoot)
                ClearBackStack();
            else
                ft.AddToBackStack(null);
            return ft.Commit();
        }

        private void ClearBackStack()
        {
            int cBackStack = SupportFragmentManager.BackStackEntryCount;
            // Pops one entry at a time with the immediate variant and re-reads the count, looping
            // until the stack is empty.
            while (cBackStack > 0)
            {
                bool bRemoved = SupportFragmentManager.PopBackStackImmediate();
                cBackStack = SupportFragmentManager.BackStackEntryCount;
            }
        }

        void GetAnimations(Android.Support.V4.App.Fragment a, out int enter, out int exit)
        {
            // The fragment argument is ignored, so every animated switch uses this same pair of
            // animations.
            enter = Resource.Animation.DefaultAnimation;
            exit = Resource.Animation.slide_out_top;
        }

        public override bool OnCreateOptionsMenu(Android.Views.IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.MenuCheckForUpdates, menu);
            refreshMenuItem = menu.FindItem(Resource.Id.action_refresh);
            AdjustRefreshMenuItem();
            return base.OnCreateOptionsMenu(menu);
        }
    }
}
