/*
 * Shows the receipt for a finished toto bet: the bet's name, the amount with a currency sign, and
 * an expandable list of its bets with every group expanded. OnCreate reads a binary-serialized
 * TotoItem and a double sum, taking them from the saved-state bundle when the activity is
 * recreated and from the launching intent otherwise. OnSaveInstanceState writes both back under
 * the same keys so that a later OnCreate can restore them.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Support.V4.App;
using Android.Widget;
using GUIAndroid.Screens;
using Core;
using Core.BL;
using Android.Content.PM;
using Core.BL.Managers;
using Java.Lang;
using Android.Views;
using Core.DL;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// Because these configuration changes are declared as handled, rotation does not recreate the
    /// activity, so the saved-state path mainly serves process restarts.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class TotoCheckoutCompleted : AuthorizationRequiredActivity
    {
        /// <summary>
        /// The same key is used for intent extras and for saved state, so OnCreate and
        /// OnSaveInstanceState must keep using the same keys.
        /// </summary>
        public const string EXTRA_ITEMS = "ITEMS";
        public const string EXTRA_SUM = "SUM";
        // The names CurrentTotoItems puts them under.
        public const string EXTRA_TOTO_ITEM = EXTRA_ITEMS;
        public const string EXTRA_BET_AMOUNT = EXTRA_SUM;

        private TotoItem totoItem;
        private double sum;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetSupportProgressBarVisibility(false);
            SetContentView(Resource.Layout.toto_checkout_completed_screen);
            SetSlidingMenuView(Resource.Layout.sm_user_menu);

            CreateSlidingMenu(Resource.String.checkout_completed);

            // A non-null bundle means the activity is being restored, so saved state takes
            // precedence over the original intent.
            if (bundle != null)
            {
                totoItem = Core.Utils.Serializer.BinaryDeserializeObject<TotoItem>(bundle.GetByteArray(EXTRA_ITEMS));
                sum = bundle.GetDouble(EXTRA_SUM);
            }
            else
            {
                totoItem = Core.Utils.Serializer.BinaryDeserializeObject<TotoItem>(Intent.GetByteArrayExtra(EXTRA_ITEMS));
                // A missing extra falls back to 0, so the receipt would show 0.
                sum = Intent.GetDoubleExtra(EXTRA_SUM, 0);
            }
            FindViewById<TextView>(Resource.Id.toto_event_score).Text = totoItem.Name;

            // Sum
            TextView textViewSum = FindViewById<TextView>(Resource.Id.toto_receipt_sum);
            string currencySign = "";
            Core.CoreUtils.Utils.TryGetCurrencySymbolByCode(LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out currencySign);
            // The sum uses the default ToString, so for example 12.5 is shown as "12.5" followed
            // by a space and the sign.
            textViewSum.Text = sum.ToString() + " " + currencySign;

            // Receipt
            ExpandableListView listView = FindViewById<ExpandableListView>(Resource.Id.toto_listview);
            TotoCheckoutedAdapter adapter = new TotoCheckoutedAdapter(this, totoItem.BetChampsList);
            listView.SetAdapter(adapter);
            // Every group is expanded so all bets are visible without tapping.
            for (int j = 0; j < adapter.GroupCount; j++)
                listView.ExpandGroup(j);

            // New check
            FindViewById<Button>(Resource.Id.toto_receipt_more).Click += delegate {
                Finish();
            };
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // This serializes the item so that the bundle branch in OnCreate can rebuild it.
            outState.PutByteArray(EXTRA_ITEMS, Core.Utils.Serializer.BinarySerializeObject(totoItem));
            outState.PutDouble(EXTRA_SUM, sum);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The analytics screen is reported on every resume, not just on first creation.
            SetAnalyticsScreen(GetString(Resource.String.ga_screen_toto_checkout_successfully));
        }

        protected override void OnPause()
        {
            base.OnPause();
        }
    }
}
