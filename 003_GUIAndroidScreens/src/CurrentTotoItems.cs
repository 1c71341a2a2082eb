/*
 * An Android screen for one toto: it lists the toto's championships as expandable groups of bets,
 * lets the user pick outcomes, enter a stake and check out. OnCreate attaches an empty adapter and
 * takes the toto id from the intent or the saved state. OnResume loads the bets whenever the user
 * is authorized. LoadTotoBetsAsync hands the server reply to DisplayTotoBets, which stores the
 * matching TotoItem, rebuilds the adapter and hooks PropertyChanged so the checkout button follows
 * the selections. Checkout checks that every bet has a pick, sends the picked ids for each outcome
 * and maps the returned status to a message or to the completion screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using XamDroid.ExpandableRecyclerView;
using GUIAndroid.Screens;
using Core.BL;
using Core.DL;
using Core.BL.Managers;
using Core.CoreUtils;
using Core.Utils;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// Keyboard, orientation and screen-size changes are handled without recreating the activity,
    /// so rotation keeps the loaded item; the saved-state path still covers other recreations.
    /// </summary>
    [Activity (Label = "", ConfigurationChanges=Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]			
    public class CurrentTotoItems : AuthorizationRequiredActivity
    {
        #region Fields

        /// <summary>
        /// Serves as both the intent extra key and the saved-state key for the toto id.
        /// </summary>
        public const string EXTRA_TOTO = "TOTO";

        /// <summary>
        /// Set only in OnCreateOptionsMenu and null before it. The item with this id triggers a
        /// random choice of outcomes.
        /// </summary>
        IMenuItem MenuFilterDrawer;
        /// <summary>
        /// Also null until the menu exists. The item with this id clears the current choice.
        /// </summary>
        IMenuItem MenuTopFilter;
        EditText edtBetSum;
        Button btnCheckout;
        TotoBetsExpandableAdapter adapter;
        /// <summary>
        /// Starts empty and is later replaced by the loaded item's BetChampsList. Its Count decides
        /// the empty hint and whether the two menu items are visible.
        /// </summary>
        Dictionary<long, TotoChampItem> currentTotoItemChampsDict;
        /// <summary>
        /// Null until a load returns an entry for totoId; while it is null the checkout button
        /// stays disabled.
        /// </summary>
        TotoItem totoItem;
        RecyclerView recycler;
        /// <summary>
        /// Is -1 when the intent carries no id.
        /// </summary>
        long totoId;
        LinearLayout siteInfoLine;

        /// <summary>
        /// Filled through the out parameter at the end of OnCreate and appended to the minimum-bet
        /// label.
        /// </summary>
        string CurrentCurrencySymbolString = "";
        #endregion

        #region Methods

        /// <summary>
        /// Wraps each championship in dictionary enumeration order; an empty dictionary gives an
        /// empty list and so an empty recycler.
        /// </summary>
        private List<IParentObject> prepareExpandableListData(Dictionary<long, TotoChampItem> champsDict)
        {
            List<IParentObject> expandableChampsList = new List<IParentObject>();
            foreach (KeyValuePair<long, TotoChampItem> kvp in champsDict)
            {
                expandableChampsList.Add(new TotoChampItemExpandableWrapper(kvp.Value));
            }
            return expandableChampsList;
        }

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);

            SetContentView(Resource.Layout.screen_current_toto_items);

            SetSlidingMenuView(Resource.Layout.screen_current_toto_items_rightpanel);
            CreateSlidingMenu(Resource.String.toto_title);

            // The recycler gets an empty adapter straight away, so it has one before any data
            // arrives.
            currentTotoItemChampsDict = new Dictionary<long, TotoChampItem> ();
            adapter = new TotoBetsExpandableAdapter(this, prepareExpandableListData(currentTotoItemChampsDict));
            // Pairs with adapter.OnSaveInstanceState in OnSaveInstanceState.
            adapter.OnRestoreInstanceState(bundle);
            adapter.ParentAndIconExpandOnClick = true;

            btnCheckout = FindViewById<Button>(Resource.Id.activity_current_toto_items__btn_checkout);

            recycler = FindViewById<RecyclerView> (Resource.Id.activity_current_toto_items__recycler_view);
            recycler.SetLayoutManager (new LinearLayoutManager (this));
            recycler.SetAdapter (adapter);

            totoId = Intent.GetLongExtra (EXTRA_TOTO, -1);

            // On recreation the saved id replaces the intent value, and the serialized item is not
            // read again; the header then waits for the next load.
            if (bundle != null)
                totoId = bundle.GetLong (EXTRA_TOTO);
            else 
            {
                TotoItem toto = null;
                if (Intent.HasExtra (Constants.EXTRA_TOTO_ITEM))
                {
                    // The header can show the passed item's data before the network load
                    // completes.
                    toto = Core.Utils.Serializer.BinaryDeserializeObject<TotoItem> (Intent.GetByteArrayExtra (Constants.EXTRA_TOTO_ITEM));
                    UpdateTotoStatus(toto);
                }
            }

            btnCheckout.Click += HandleCheckoutClick;

            edtBetSum = FindViewById<EditText>(Resource.Id.fragment_checkout_bottom__edit_text);

            edtBetSum.AfterTextChanged += HandleBetSumTextChanged;
            // At this point totoItem is still null, so the button starts disabled with the plain
            // label.
            AdjustCheckoutButtonAvailability ();

            FindViewById<ImageView> (Resource.Id.activity_current_toto_items__bottom_header_icon).SetImageResource (Resource.Drawable.ico_football);

            siteInfoLine = FindViewById<LinearLayout> (Resource.Id.activity_current_bets_items__current_account_info_container);

            // This runs after UpdateTotoStatus at 87, so a min-bet label filled from the intent
            // item gets no currency symbol until the first load redraws it.
            Core.CoreUtils.Utils.TryGetCurrencySymbolByCode (LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out CurrentCurrencySymbolString);
        }

        protected override void OnSaveInstanceState (Bundle outState)
        {
            Core.Logging.Log ("Saving instance state...");
            base.OnSaveInstanceState (outState);
            adapter.OnSaveInstanceState(outState);
            // Read back in the bundle branch of OnCreate.
            outState.PutLong (EXTRA_TOTO, totoId);
        }

        protected override async void HandleRefresh(object sender, EventArgs e)
        {
            // Loads only when refresher.Clickable is false. In every case the refresh spinner is
            // stopped afterwards.
            if (!refresher.Clickable)
                await LoadTotoBetsAsync();

            refresher.Refreshing = false;
        }

        /// <summary>
        /// Runs on every return to the foreground, so an authorized user gets fresh bets each time;
        /// for others the account info line is hidden and nothing loads.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();

            SetAnalyticsScreen (Constants.ANALYTICS_SCREEN_TOTO_ITEM_DETAILS);

            siteInfoLine.Visibility = AuthorizationManager.IsAuthorized ? ViewStates.Visible : ViewStates.Gone;

            if (AuthorizationManager.IsAuthorized)
                await LoadTotoBetsAsync();
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// async Task wrapped in try/catch: every exception goes to LogAnalyticsException, so the
        /// async void callers never see one.
        /// </summary>
        async Task LoadTotoBetsAsync()
        {
            try
            {
                // When ClearAsyncOperations returns true, no request is started.
                if (ClearAsyncOperations ())
                    return;

                var cts = new CancellationTokenSource ();
                // Each request registers its own token source in ctsList; the entry is removed
                // only when it was not cancelled.
                ctsList.Add (cts);
                var token = cts.Token;
                AdjustRefreshMenuItem ();

                try
                {
                    var result = await BetsManager.GetTotoBetsListTaskAsync (token, totoId, AuthorizationManager.authToken.Value, LanguageMapper.CurrentLanguage);

                    if (!token.IsCancellationRequested)
                        ctsList.Remove (cts);
                    AdjustRefreshMenuItem ();

                    // A reply that arrives after the screen is hidden is dropped, and the spinner
                    // is not reset on that path.
                    if (!isVisible)
                        return;

                    if (!token.IsCancellationRequested)
                        DisplayTotoBets (result.Reply, result.Error);

                    refresher.Refreshing = false;

                    // The refresh item stays locked for three seconds after a display. The finally
                    // block unlocks it even if the request throws.
                    LockRefreshItem(true);
                    await Task.Delay (3000);
                }
                finally
                {
                    LockRefreshItem(false);
                }

                cts = null;
                token = new CancellationToken ();
            }
            catch(Exception ex)
            {
                LogAnalyticsException (ex);
            }
        }

        /// <summary>
        /// Fills the header from a TotoItem. The date shows day, month, hour and minute, each
        /// padded by "0#" to two digits, so 5 becomes "05" and 12 stays "12".
        /// </summary>
        protected void UpdateTotoStatus(TotoItem toto)
        {
            FindViewById<TextView> (Resource.Id.activity_current_toto_items__toto_caption).Text = toto.Name;
            FindViewById<TextView> (Resource.Id.activity_current_toto_items__toto_time).Text =  string.Format(GetString(Resource.String.dd_MM_yyyy_template), toto.Date.Day.ToString("0#"), toto.Date.Month.ToString("0#"), toto.Date.Hour.ToString("0#"), toto.Date.Minute.ToString("0#"));
            // A Pool jackpot has no prefix; any other type is prefixed with the
            // total_pot_pool_part text and a space. For example, a jackpot of 1500 becomes
            // "1500.00" followed by the currency name.
            FindViewById<TextView> (Resource.Id.activity_current_toto_items__toto_pot_value).Text = ((toto.JackpotType == TotoItem.JackpotTypeEnum.Pool ? "" : GetString(Resource.String.total_pot_pool_part)+" ")) + toto.Jackpot.ToString("0.00") +" "+ GetString(Resource.String.currency_name);
            FindViewById<TextView> (Resource.Id.activity_current_toto_items__toto_pool_value).Text = toto.Pool.ToString ("0.00") + " " + GetString(Resource.String.currency_name);
            FindViewById<TextView> (Resource.Id.activity_current_toto_items__toto_bets_count_value).Text = toto.BetsCount.ToString ();
            // Unlike the jackpot and pool lines, the minimum bet uses the currency symbol, not the
            // currency_name string.
            FindViewById<TextView> (Resource.Id.activity_current_toto_items__toto_min_bet_value).Text = toto.MinBet.ToString () + " " + CurrentCurrencySymbolString;
        }

        protected void AdjustCheckoutButtonAvailability()
        {
            Button btn = btnCheckout;
            double sum;
            // Enabled only if an item is loaded, at least one variant is selected, the text parses
            // as currency and the sum reaches MinBet. With MinBet 10, "5" disables the button and
            // "10" enables it.
            bool available = totoItem != null && totoItem.SelectedVariantsCount > 0 && Core.Utils.Utils.CurrencyStringToDouble (edtBetSum.Text, out sum) && sum >= totoItem.MinBet;
            // The selection count goes into the label whenever there are selections, even when the
            // sum is invalid and the button is disabled.
            if (totoItem != null && totoItem.SelectedVariantsCount > 0 )
                btnCheckout.Text = GetString(Resource.String.activity_bet_details__button__checkout)+string.Format (" ({0} {1})", totoItem.SelectedVariantsCount, GetString (Resource.String.selections));
            else
                btnCheckout.Text = GetString(Resource.String.activity_bet_details__button__checkout);
            btn.Enabled = available;
        }

        private void DisplayTotoBets(Dictionary<long, TotoItem> result, CallError error)
        {
            // A non-null error leaves the current list and item untouched and shows the error
            // instead.
            if (error == null)
            {
                currentTotoItemChampsDict.Clear ();

                // If the reply lacks totoId, the dictionary stays empty, so the hint appears and
                // both menu items hide; totoItem keeps whatever it held before.
                if (result.ContainsKey (totoId))
                {
                    totoItem = result [totoId];
                    // Each loaded item starts with no picks, whatever the server sent.
                    totoItem.ClearChoice ();
                    // A handler is added to each newly loaded item. Any property change re-checks
                    // the button; a min-bet change also rewrites its label.
                    totoItem.PropertyChanged += (s, e) =>
                    {
                        switch(e.PropertyName)
                        {
                            case TotoItem.PROPNAME_MIN_BET:
                                FindViewById<TextView> (Resource.Id.activity_current_toto_items__toto_min_bet_value).Text = totoItem.MinBet.ToString () + " " + CurrentCurrencySymbolString;
                                break;
                        }
                        AdjustCheckoutButtonAvailability ();
                    };
                    UpdateTotoStatus (totoItem);
                    currentTotoItemChampsDict = result [totoId].BetChampsList;
                }

                HideHint ();
                if(currentTotoItemChampsDict.Count < 1)
                    ShowHint(Resource.String.toto_bets_empty_result);

                // A fresh adapter replaces the old one on every successful load rather than
                // updating it in place.
                adapter = new TotoBetsExpandableAdapter(this, prepareExpandableListData(currentTotoItemChampsDict));
                adapter.ParentAndIconExpandOnClick = true;

                recycler.SetAdapter (adapter);

                // Triggers the parent click handler for each position from 0 upward. ItemCount is
                // read again on every pass.
                int i = 0;
                while(i < adapter.ItemCount)
                {
                    adapter.OnParentItemClickListener(i);
                    i++;
                }

                adapter.NotifyDataSetChanged ();
            }
            else
                ShowErrorDetails(Resource.String.current_toto_items_failed_to_load, error, null);
            // Runs on both the success path and the error path.
            AdjustSortRowVisibility ();
        }

        public override bool OnCreateOptionsMenu (IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_bet_details_activity, menu);
            // refreshMenuItem is a shared field that AdjustRefreshMenuItem works on, so it is
            // assigned first.
            this.refreshMenuItem = menu.FindItem(Resource.Id.menu_bets_activity_refresh);
            MenuFilterDrawer = menu.FindItem (Resource.Id.menu_bets_activity_show_drawer);
            MenuTopFilter = menu.FindItem (Resource.Id.menu_bets_activity_show_filter);
            // Earlier calls found these items null and skipped them, so visibility is applied
            // again now that they exist.
            AdjustSortRowVisibility ();
            AdjustRefreshMenuItem();

            return base.OnCreateOptionsMenu (menu);
        }

        private void AdjustSortRowVisibility()
        {
            // Both items show only for an authorized user with at least one championship loaded.
            if (MenuTopFilter != null)
                MenuTopFilter.SetVisible (AuthorizationManager.IsAuthorized && currentTotoItemChampsDict.Count > 0);

            if (MenuFilterDrawer != null)
                MenuFilterDrawer.SetVisible (AuthorizationManager.IsAuthorized && currentTotoItemChampsDict.Count > 0);
        }

        public override bool OnOptionsItemSelected (IMenuItem item)
        {            
            switch (item.ItemId)
            {
                case Resource.Id.menu_bets_activity_refresh:
                    {
                        // The load runs on the UI thread because its results change views.
                        RunOnUiThread(async () => await LoadTotoBetsAsync ());
                        return true;
                    }
                case Resource.Id.menu_bets_activity_show_drawer:
                    {
                        Core.Logging.Log ("click random choice");
                        // Random picks change the selection count, so the button and the adapter
                        // rows are refreshed together.
                        totoItem.RandomChoice ();
                        AdjustCheckoutButtonAvailability ();
                        adapter.NotifyDataSetChanged ();
                        return true;
                    }
                case Resource.Id.menu_bets_activity_show_filter:
                    {
                        Core.Logging.Log ("click clear choice");
                        // Clearing the picks drops the selection count to zero, which disables
                        // checkout.
                        totoItem.ClearChoice ();
                        AdjustCheckoutButtonAvailability ();
                        adapter.NotifyDataSetChanged ();
                        return true;
                    }
            }

            return base.OnOptionsItemSelected (item);
        }

        protected override void OnDrawerOpened (object sender, ActionBarDrawerEventArgs e)
        {
            base.OnDrawerOpened (sender, e);
            // Both choice actions are hidden while the drawer is open. OnDrawerClosed restores
            // them by the usual rules.
            MenuTopFilter.SetVisible (false);
            MenuFilterDrawer.SetVisible (false);
        }

        protected override void OnDrawerClosed (object sender, ActionBarDrawerEventArgs e)
        {
            base.OnDrawerClosed (sender, e);
            AdjustSortRowVisibility ();
        }

        async void HandleCheckoutClick(object sender, EventArgs e)
        {
            // Flattens every bet from every championship. The check passes only when each bet has
            // first, draw or second checked; for example, 2 picked out of 3 gives 2 != 3 and shows
            // an error.
            var betByType = totoItem.BetChampsList.Values.SelectMany (c => c.BetsList.Values);
            if (betByType.Count (b => b.IsFirstChecked || b.IsSecondChecked || b.IsDrawChecked) != betByType.Count ())
            {
                ShowErrorDetails (Resource.String.current_toto_items_completed_variant_error_message, GetString (Resource.String.current_toto_items_completed_variant_error_thechical_message), null);
                return;
            }

            double sum;
            // If the stake text does not parse, the click does nothing and shows no message.
            if (Core.Utils.Utils.CurrencyStringToDouble (edtBetSum.Text, out sum))
            {
                var progress = ProgressDialog.Show (this, GetString(Resource.String.checing_out), GetString(Resource.String.dialog_wait_text), true);
                // Sends all bet ids and three id arrays, one each for first, draw and second
                // picks, together with the item's Hash.
                var result = await BetsManager.CheckoutTotoTaskAsync (CancellationToken.None, totoId, sum, (from c in totoItem.BetChampsList.Values from b in c.BetsList.Values select b.Id).ToArray (), (from c in totoItem.BetChampsList.Values from b in c.BetsList.Values where b.IsFirstChecked select b.Id).ToArray (), (from c in totoItem.BetChampsList.Values from b in c.BetsList.Values where b.IsDrawChecked select b.Id).ToArray (), (from c in totoItem.BetChampsList.Values from b in c.BetsList.Values where b.IsSecondChecked select b.Id).ToArray (), AuthorizationManager.authToken.Value, totoItem.Hash, LanguageMapper.CurrentLanguage);
                progress.Dismiss ();

                string error_message = null;
                if (result.Error == null)
                {
                    // Success leaves error_message null. Each known failure maps to its own
                    // string, and any other status shows its number, so status 42 gives the
                    // unknown-error text plus ": 42".
                    switch (result.TotoStatus)
                    {
                        case BetsManager.TotoCheckoutCompletedEventArgs.Status.Success:
                            {
                                break;
                            }
                        case BetsManager.TotoCheckoutCompletedEventArgs.Status.NotEnoughPayment:
                            error_message = GetString (Resource.String.betslip_status__NotEnoughPayment);
                            break;
                        case BetsManager.TotoCheckoutCompletedEventArgs.Status.BetsCountError:
                            error_message = GetString (Resource.String.betslip_status__BetsCountError);
                            break;
                        case BetsManager.TotoCheckoutCompletedEventArgs.Status.SelectTypesError:
                            error_message = GetString (Resource.String.betslip_status__SelectTypesError);
                            break;
                        case BetsManager.TotoCheckoutCompletedEventArgs.Status.SetMinMaxSumError:
                            error_message = GetString (Resource.String.betslip_status__SetMinMaxSumError);
                            break;
                        case BetsManager.TotoCheckoutCompletedEventArgs.Status.SetSelectionsError:
                            error_message = GetString (Resource.String.betslip_status__SetSelectionsError);
                            break;
                        case BetsManager.TotoCheckoutCompletedEventArgs.Status.TotoAlreadyHaveThisBet:
                            error_message = GetString (Resource.String.betslip_status__TotoAlreadyHaveThisBet);
                            break;
                        case BetsManager.TotoCheckoutCompletedEventArgs.Status.TotoIsFinished:
                            error_message = GetString (Resource.String.betslip_status__TotoIsFinished);
                            break;
                        default:
                            error_message = GetString (Resource.String.betslip_status__UnknownError) + ": " + (int)result.TotoStatus;
                            break;
                    }

                    if (error_message != null)
                    {
                        ShowErrorDetails(Resource.String.current_toto_items_completed_variant_error_message, error_message, null);
                        error_message = null;
                        return;
                    }

                    Intent intent = new Intent (this, typeof(TotoCheckoutCompleted));
                    // The completion screen gets the item with its current picks in serialized
                    // form, plus the stake.
                    intent.PutExtra (TotoCheckoutCompleted.EXTRA_TOTO_ITEM, Core.Utils.Serializer.BinarySerializeObject (totoItem));
                    intent.PutExtra (TotoCheckoutCompleted.EXTRA_BET_AMOUNT, sum);
                    // ClearTop with ReorderToFront brings an existing completion screen forward
                    // instead of stacking a new one.
                    StartActivity (intent
                        .AddFlags (ActivityFlags.ReorderToFront)
                        .AddFlags (ActivityFlags.ClearTop));
                    OverridePendingTransition (Resource.Anim.stay_alpha_animation, Resource.Anim.slide_up_animation);
                }
                else
                    ShowErrorDetails (Resource.String.current_toto_items_completed_variant_error_message, result.Error, null);
            }
        }

        void HandleBetSumTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // Each edit of the stake re-checks whether checkout is allowed.
            AdjustCheckoutButtonAvailability ();
        }

        #endregion

        /// <summary>
        /// Adapts a TotoChampItem to the expandable list. It copies Id through the base
        /// constructor, then copies name, sport and bets.
        /// </summary>
        private class TotoChampItemExpandableWrapper : TotoChampItem, IParentObject
        {
            private List<object> childObjectList;

            public TotoChampItemExpandableWrapper(TotoChampItem champ) : base(champ.Id)
            {
                BetsList = champ.BetsList;
                Name = champ.Name;
                IdSport = champ.IdSport;
                childObjectList = new List<object>();
                // The child list holds the bet values in dictionary enumeration order and becomes
                // the group's rows.
                foreach (KeyValuePair<long, TotoBetItem> kvp in champ.BetsList)
                {
                    childObjectList.Add(kvp.Value);
                }
            }

            /// <summary>
            /// Implemented explicitly, so the children are reachable only through the IParentObject
            /// interface.
            /// </summary>
            List<object> IParentObject.ChildObjectList
            {
                get { return childObjectList; }
                set { childObjectList = value; }
            }
        }
    }
}
